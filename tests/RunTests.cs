/*
 * Plays runs through the same command path and checks game status, the camera, the shown canvases,
 * the gauge and the score. Each test boots inside Isolated.Run and holds the hero through Play
 * before it steps time forward.
 */
using UnityEngine;
using Xunit;

// A run, pause and resume, the gauge, death and revive, the end of a run.
public class RunTests
{
	static twGameManager Game => twGameManager.GetGameManager();

	static Vector3 HeroOnScreen => Camera.main.WorldToScreenPoint(Game.Hero.transform.position);

	[Fact]
	public void DraggingTheHeroClimbsAndReleasingPausesUntilTouchedAgain() => Isolated.Run(ClimbAndPause);

	static void ClimbAndPause()
	{
		// The tutorial is not done, so the start button opens the tutorial run, which is expected
		// in LevelForest.
		Play.StartRunAndHoldTheHero(tutorialDone: false);
		Assert.Equal("LevelForest", Application.loadedLevelName);
		float cameraStart = Camera.main.transform.position.y;
		Play.Do("run 3");
		Assert.Equal(twGameManager.GameStatus.Playing, Game.CurrentGameStatus);
		Assert.True(Camera.main.transform.position.y > cameraStart);

		Vector3 hero = HeroOnScreen;
		// Lifting the finger where the hero is shown should pause the game and show the Pausing
		// canvas.
		Play.Do($"touch {hero.x:0} {hero.y:0} Ended");
		Play.Do("run 1");
		Assert.Equal(twGameManager.GameStatus.Paused, Game.CurrentGameStatus);
		Assert.True(Play.Shown(twUICanvasTag.Pausing));

		hero = HeroOnScreen;
		Play.Do($"touch {hero.x:0} {hero.y:0} Began");
		Play.Do($"touch {hero.x:0} {hero.y + 10:0} Moved");
		// This is checked without a "run" step, so the resume must happen during the touch
		// commands themselves.
		Assert.Equal(twGameManager.GameStatus.Playing, Game.CurrentGameStatus);
	}

	[Fact]
	public void DeathShowsTheEndScreenAndDiamondsBuyARevive() => Isolated.Run(DeathAndRevive);

	static void DeathAndRevive()
	{
		Play.StartRunAndHoldTheHero(tutorialDone: true);
		Play.Do("run 1");
		// The diamonds are added during the run so that the end screen can offer a revive the
		// player can afford.
		VirtualCurrency.AddCurrency(VirtualCurrency.CurrencyType.Diamond, 50);
		Play.Do("run 3");
		Game.Hero.HeroHit(Game.Hero.CurrentHp);
		Play.Do("run 2");
		Assert.True(Play.Shown(twUICanvasTag.EndGame));

		int diamonds = Play.Diamonds;
		Play.Click("EndGame", "btnContinueDiamond");
		Play.Do("run 1");
		Assert.True(Play.Diamonds < diamonds);
		Assert.True(Game.Hero.CurrentHp > 0);
	}

	[Fact]
	public void AGaugeResetRightAfterItFillsLeavesTheMultiplierAtOne() => Isolated.Run(FilledGaugeThenReset);

	static void FilledGaugeThenReset()
	{
		Play.StartRunAndHoldTheHero(tutorialDone: true);
		// Collecting exactly the first objective's number of coins fills gauge level 0. Reset is
		// then called before any frame runs, and "run 1" lets any pending level-up take effect
		// before the checks.
		for (int i = 0; i < Game.Jauge.JaugeObjectives[0]; i++)
			Game.Jauge.CoinCollected();
		Game.Jauge.Reset();
		Play.Do("run 1");
		Assert.Equal(0, Game.Jauge.CurrentJaugeLevel);
		Assert.Equal(1, ScoreManager.GetScoreManager().CurrentMultiplicator);
	}
}
