
/// <summary>
/// The kind of a widget (twUIWidgtsBase.WidgtsTag) under which its canvas keeps it.
/// </summary>
public enum twUIWidgtsTag
{
	NULL = 0,
	ScarfListItem,
	AchiveListItem,
}
