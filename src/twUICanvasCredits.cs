using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 声明界面可以介绍特效制作幕后等官方消息
/// </summary>
public class twUICanvasCredits : twUICanvasBase {
}
