using UnityEngine;
using Xunit;

// What the tests do as the player, through the start's own commands (host/Program.cs).
public static class Play
{
	public static string Do(string command) => Program.Command(command);

	// Clicks a button and checks the start found it.
	public static string Click(string canvas, string button)
	{
		string state = Program.Command("click " + canvas + " " + button);
		Assert.DoesNotContain("button", state.Split('|')[0]);
		return state;
	}

	public static bool Shown(twUICanvasTag tag)
	{
		twUICanvasBase canvas = twUICanvasBase.GetCanvasByTag(tag);
		return canvas != null && canvas.gameObject.activeInHierarchy;
	}

	public static int Crystals => VirtualCurrency.GetCrystalNum();
	public static int Diamonds => VirtualCurrency.GetDiamondNum();
}
