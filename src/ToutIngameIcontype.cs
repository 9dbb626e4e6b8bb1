// The icon shown with an in-game tutorial hint; the value indexes twUIToutorialsShowComp_GRun.lstoutorialIcons.
public enum ToutIngameIcontype
{
	iArrow,
	iMove
}
