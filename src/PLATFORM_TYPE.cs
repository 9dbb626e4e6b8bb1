
/// <summary>
/// Platform values compared with _gVariable.PLATFORM_TYPE: EasyMobile is the build with video rewards.
/// </summary>
public enum PLATFORM_TYPE
{
	Android = 0,
	EasyMobile = 1,
}
