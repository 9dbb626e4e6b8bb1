using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 测试用 广告全屏界面
/// </summary>
public class twUICanvasFullScreen : twUICanvasBase {

    
}
