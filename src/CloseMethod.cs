
/// <summary>
/// How a yes/no popup was closed.
/// </summary>
public enum CloseMethod
{
	GoYes,
}
