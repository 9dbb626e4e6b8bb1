
/// <summary>
/// Build platform values compared with _gVariable.PLATFORM_TYPE.
/// </summary>
public enum eBuildPlatform
{
	iGoogle = 0,
	iIos = 1,
}
