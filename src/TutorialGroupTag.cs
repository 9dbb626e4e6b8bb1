// The tutorial groups' save keys: a group is saved done under its tag's name, so the names differ
// from the other tutorial keys.
public enum TutorialGroupTag
{
	iGroupStartGame,
	iGroupTutoReward,
	iGroupShowScarf
}
