// The effect a tutorial group step plays on its target (the effects are found by this value).
public enum TutorialProcEffectType
{
	iNULL,
	iNULLMASK,
	iFingerAnim
}
