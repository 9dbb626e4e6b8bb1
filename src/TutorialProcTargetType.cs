// What a tutorial group step points at; 0 (a button of the step's canvas) is also the handler picked by value.
public enum TutorialProcTargetType
{
	iNULL = -1,
	iButton = 0,
	iStaticHudButton,
	iControls,
	iDynamicControls,
	iDynamicControls_Burst
}
