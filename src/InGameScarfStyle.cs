// How a scarf trails behind the hero in a run: one trail, or two.
public enum InGameScarfStyle
{
	iSingle,
	iTwoScarf
}
