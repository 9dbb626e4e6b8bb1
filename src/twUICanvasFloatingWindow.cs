using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 用作子工程显示LOGO 使用 如启动画面
/// </summary>
public class twUICanvasFloatingWindow : twUICanvasBase {

    
}
