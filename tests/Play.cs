using GameDefine;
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

	// Puts a finger on the hero of the run started, and climbs a little.
	public static void HoldTheHero()
	{
		Vector3 hero = Camera.main.WorldToScreenPoint(twGameManager.GetGameManager().Hero.transform.position);
		Do($"touch {hero.x:0} {hero.y:0} Began");
		Do($"touch {hero.x:0} {hero.y + 40:0} Moved");
	}

	// Starts on a save that has done the main tutorial, whose mask would take the menus' clicks.
	public static void BootPastTheTutorial()
	{
		twUICanvasTutorialGroups.SetTutorialGroupKeyCompleted(TutorialGroupTriggerKey.iMainGroupTutorialCompleted, true);
		Program.Boot();
	}

	// Starts a run from the main menu (the tutorial level until it is completed) and puts a finger on the hero.
	public static void StartRunAndHoldTheHero(bool tutorialDone)
	{
		if (tutorialDone) BootPastTheTutorial();
		else Program.Boot();
		Click("MainMenuHud", "btnStartGame");
		Do("run 2");
		HoldTheHero();
	}

	public static bool Shown(twUICanvasTag tag)
	{
		twUICanvasBase canvas = twUICanvasBase.GetCanvasByTag(tag);
		return canvas != null && canvas.gameObject.activeInHierarchy;
	}

	public static int Crystals => VirtualCurrency.GetCrystalNum();
	public static int Diamonds => VirtualCurrency.GetDiamondNum();
}
