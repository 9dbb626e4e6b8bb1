
/// <summary>
/// Platform values compared with _gVariable.PLATFORM_TYPE.
/// </summary>
public enum twPlateformType
{
	PLATFORM_ANDROID = 0,
	PLATFORM_IOS = 1,
}
