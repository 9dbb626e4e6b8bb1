// The events that make trigger tutorial groups playable, each saved under its name once raised.
public enum TutorialGroupTriggerActiveKey
{
	iNULL,
	iTriggerShowScarf
}
