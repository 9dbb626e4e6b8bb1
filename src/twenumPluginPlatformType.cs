
/// <summary>
/// Plug-in platform values compared with _gVariable.PLATFORM_TYPE. ANDROID takes the end screen's video revive,
/// the branch the other screens take on PLATFORM_TYPE 1 (video rewards), so it is 1.
/// </summary>
public enum twenumPluginPlatformType
{
	ANDROID = 1,
}
