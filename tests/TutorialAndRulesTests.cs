/*
 * Checks the daily sign-in, the tutorial mask, the tutorial level and its exit, the main-menu key
 * pointer, a weak-point hit and the daily-task rules. Most tests boot inside Isolated.Run and
 * drive the menus through Play. DailyTaskRules instead calls the task manager and GameStats
 * directly, changing counters and times to move through rounds and days without waiting.
 */
using System;
using System.Collections.Generic;
using GameDefine;
using UnityEngine;
using Xunit;

// The daily tasks' rules, the daily sign-in, the tutorial's mask, level and its exit, the main menu's key tutorial, a weak point's hit,
// the rounds of daily tasks and how a task's progress is fed.
public class TutorialAndRulesTests
{
	static twGameManager Game => twGameManager.GetGameManager();

	[Fact]
	public void TheSignInRewardIsClaimedOnceACalendarDay() => Isolated.Run(SignIn);

	static void SignIn()
	{
		Play.BootPastTheTutorial();
		int crystals = Play.Crystals;
		Play.Click("MainMenuHud", "btnLoginSgin");
		Play.Do("run 1");
		Assert.True(Play.Shown(twUICanvasTag.Dlg_User_Sign));
		Play.Click("Dlg_User_Sign", "User_Sign_btnReceive");
		Play.Do("run 1");
		// The first claim adds 600 crystals, and the counter below records one claim.
		Assert.Equal(crystals + 600, Play.Crystals);
		Assert.Equal(1, PlayerPrefs.GetInt("SignRewardCount", 0));

		// the same day: the dialog opens without the claim button
		Play.Click("MainMenuHud", "btnLoginSgin");
		Play.Do("run 1");
		// Play.Do is used here instead of Play.Click, because Click would fail its check on the
		// expected "is not active" reply.
		Assert.Contains("is not active", Play.Do("click Dlg_User_Sign User_Sign_btnReceive"));
		Assert.Equal(crystals + 600, Play.Crystals);
		Play.Click("Dlg_User_Sign", "User_Sign_btnClose");
		Play.Do("run 1");

		// the last claim was yesterday: the second day's reward (scarf 10006)
		PlayerPrefs.SetString("UserSignSuccessDateTime", DateTime.Now.AddDays(-1).Ticks.ToString());
		Play.Click("MainMenuHud", "btnLoginSgin");
		Play.Do("run 1");
		Play.Click("Dlg_User_Sign", "User_Sign_btnReceive");
		Play.Do("run 1");
		Assert.Equal(2, PlayerPrefs.GetInt("SignRewardCount", 0));
		// Setting the last claim's ticks back one day unlocks the second claim, so the counter
		// reaches 2 and scarf 10006 unlocks.
		Assert.True(Singleton<ScarfManager>.Instance.IsScarfUnlocked(10006));
	}

	[Fact]
	public void TheTutorialMaskTakesTheClicksButTheStepsOwnButtonTakesItsOwn() => Isolated.Run(Mask);

	static void Mask()
	{
		Program.Boot();
		// The tutorial is not completed, so its mask covers this button and the upgrade canvas
		// never opens.
		Assert.StartsWith("button btnUpgradeHero is covered", Play.Do("click MainMenuHud btnUpgradeHero"));
		Assert.False(Play.Shown(twUICanvasTag.HeroUpgrade));
		// The start button is the current tutorial step's own button, so it still takes the click
		// through the mask.
		Play.Click("MainMenuHud", "btnStartGame");
		Play.Do("run 2");
		Assert.IsType<twScrollingLevelTuto>(Game.ScrollingLevel);
	}

	[Fact]
	public void TheMainMenusKeyTutorialPointsAtItsButtonUntilItIsClicked() => Isolated.Run(MainMenuKeyTutorial);

	static void MainMenuKeyTutorial()
	{
		Play.BootPastTheTutorial();
		Play.Do("run 1");
		twUIToutorialsShowComp_MRun pointer = Singleton<twUIManager>.Instance.toutorialCanvas.showcomp_mRun;
		Assert.True(pointer.gameObject.activeSelf);
		Assert.Equal(ToutorialTriggerKey.iPlaybtn, pointer.curkey);
		Play.Click("MainMenuHud", "btnStartGame");
		// The pointer hides during the click itself, with no time step in between.
		Assert.False(pointer.gameObject.activeSelf);
		Assert.True(twGameProgress.GetToutorialKeyComplete(ToutorialTriggerKey.iPlaybtn));
	}

	[Fact]
	public void TheTutorialLevelMovesToTheNextPatternOnceOneIsClimbedUnhit() => Isolated.Run(TutorialLevel);

	static void TutorialLevel()
	{
		Play.StartRunAndHoldTheHero(tutorialDone: false);
		twScrollingLevelTuto level = Assert.IsType<twScrollingLevelTuto>(Game.ScrollingLevel);
		TutoInstruction box = Singleton<twUIManager>.Instance.InGameTutoInstruction;
		// This polls for up to 40 half-second steps, 20 seconds in all, until the first pattern's
		// validate mark shows.
		for (int i = 0; i < 40 && !box.ValidateMark.activeSelf; i++)
			Play.Do("run 0.5");
		Assert.True(box.ValidateMark.activeSelf, "the first tutorial pattern was not validated");
		Assert.True(Game.Hero.CurrentHp > 0);
		Play.Do("run 3");
		// Once the first pattern is validated, the instruction box shows the info text of the
		// second tutorial prefab.
		Assert.Equal(level.PatternTutoPrefab[1].twTutoInfo, box.InstructionText.text);
		Assert.Contains(level.Patterns, p => p != null && p.name.StartsWith("Tuto_Avoid"));
	}

	[Fact]
	public void TheTutorialLevelsExitPaysItsCrystalsOnceHoweverOftenItIsTapped() => Isolated.Run(TutorialLevelExit);

	static void TutorialLevelExit()
	{
		Play.StartRunAndHoldTheHero(tutorialDone: false);
		// The completion dialog is opened directly, without playing the tutorial level to its end.
		Singleton<twUIManager>.Instance.ShowPopupDlg(null, twUICanvasTag.Dlg_TutorialLevelCompleted);
		Play.Do("run 1");
		int crystals = Play.Crystals;
		for (int i = 0; i < 3; i++)
			Play.Click("Dlg_TutorialLevelCompleted", "btnExit");
		Play.Do("run 3");
		// Three taps still add 400 only once, and the game returns to the menu.
		Assert.Equal(crystals + 400, Play.Crystals);
		Assert.Equal(twGameManager.GameStatus.Menu, Game.CurrentGameStatus);
	}

	[Fact]
	public void TheHeroTouchingAWeakpointHitsItsEnemy() => Isolated.Run(WeakpointHit);

	static void WeakpointHit()
	{
		Play.StartRunAndHoldTheHero(tutorialDone: true);
		Play.Do("run 1");
		Assert.Equal(twGameManager.GameStatus.Playing, Game.CurrentGameStatus);
		// an alternating enemy from the level's pool, put with its weak point on the hero while its spikes are in
		AlterningEnnemy enemy = PoolManager.GetPoolManager().PoolEnnemy[2].CallObject(Vector3.one * -100).GetComponentInChildren<AlterningEnnemy>();
		// This waits up to 200 steps of 0.02 s, 4 seconds in all, for the enemy to become
		// vulnerable.
		for (int i = 0; i < 200 && enemy.CurrentStateAlternatingEnnemy != AlterningEnnemy.StateAlternatingEnnemy.Vulnerable; i++)
			Play.Do("run 0.02");
		int killed = ScoreManager.GetScoreManager().killedEnemies;
		// Shifting the enemy by the distance from its weak point to the hero puts the weak point
		// exactly on the hero.
		enemy.transform.position += Game.Hero.transform.position - enemy.WeakPoint.transform.position;
		Play.Do("run 0.1");
		Assert.Equal(killed + 1, ScoreManager.GetScoreManager().killedEnemies);
		Assert.False(enemy.gameObject.activeInHierarchy);
		Assert.True(Game.Hero.CurrentHp > 0);
	}

	[Fact]
	public void DailyTaskRoundsAndProgressFollowTheirRules() => Isolated.Run(DailyTaskRules);

	static void DailyTaskRules()
	{
		Program.Boot();
		twDailyTasksManager tasks = twDailyTasksManager.Instance;
		GameStats stats = Game.GameStats;
		// A fresh boot offers a round of two tasks.
		Assert.Equal(2, tasks.getDailyTasksRecord().Count);

		// setProgress: INCREMENTATION adds, EVENEMENT sets, true once the target is reached; other groups are ignored
		DailyTasksRecord task = tasks.trackedDailyTask[0];
		// A group name that does not match is ignored and returns false.
		Assert.False(task.setProgress(task.TaskGroup + "_other", task.Count, TaskType.EVENEMENT));
		Assert.False(task.setProgress(task.TaskGroup, task.Count - 1, TaskType.EVENEMENT));
		Assert.Equal(task.Count - 1, task.progress);
		// Repeating the same EVENEMENT value returns false because it sets rather than adds. With
		// Count 3, progress stays at 2, where adding would give 4 and reach the target.
		Assert.False(task.setProgress(task.TaskGroup, task.Count - 1, TaskType.EVENEMENT));
		// Adding 1 by INCREMENTATION then reaches Count and returns true.
		Assert.True(task.setProgress(task.TaskGroup, 1, TaskType.INCREMENTATION));
		Assert.Equal(task.Count, task.progress);

		var done = new List<string>();
		for (int round = 1; round <= 5; round++)
		{
			List<DailyTasksRecord> shown = tasks.getDailyTasksRecord();
			Assert.Equal(2, shown.Count);
			Assert.DoesNotContain(shown, t => done.Contains(t.ID));
			// The loop runs over a copy, because completing tasks can change the list the manager
			// returned.
			foreach (DailyTasksRecord t in new List<DailyTasksRecord>(shown))
			{
				done.Add(t.ID);
				tasks.setProgress(t.TaskGroup, t.Count, TaskType.INCREMENTATION);
			}
			// TaskCount counts finished rounds, so after round n it is n.
			Assert.Equal(round, stats.TaskCount);
			Assert.Empty(tasks.getDailyTasksRecord());		// the next round waits 2 hours
			stats.TaskAdTimeCount++;						// an ad watched brings it 2 hours closer
		}
		Assert.Empty(tasks.getDailyTasksRecord());			// no sixth round today

		stats.createTaskTime = DateTime.Now.AddDays(-1).Ticks;	// a new day starts over
		Assert.Equal(2, tasks.getDailyTasksRecord().Count);
		// The new day clears the round counter and offers two tasks again.
		Assert.Equal(0, stats.TaskCount);
	}
}
