
/// <summary>
/// How a canvas fades in and out (twUITweener).
/// </summary>
public enum UIFadeType
{
	iNULL = 0,
	iTransparent,
	iScale,
}
