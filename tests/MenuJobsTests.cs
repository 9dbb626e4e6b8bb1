/*
 * Drives the menus through Play as a player would. Every [Fact] runs its body as a fresh start
 * through Isolated.Run. StartRun, DieAndClose and ClickIn set up a run, end it on the high score
 * screen and pick one button out of a list. The static shortcuts are properties, so each read
 * finds the managers of the current start. ClaimAchievement is internal so that AchievementTests
 * can run it before a restart on the same save folder.
 */
using System.Collections.Generic;
using GameDefine;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using Xunit;

// The end of a run, heroes, scarves, daily tasks and achievements; the high score's task double
// and the castle shop's key tutorial hints.
public class MenuJobsTests
{
	static twGameManager Game => twGameManager.GetGameManager();
	static HeroStateManager Heroes => Singleton<HeroStateManager>.instance;
	static ScarfManager Scarves => Singleton<ScarfManager>.instance;
	static twDailyTasksManager Tasks => twDailyTasksManager.Instance;

	// A run from the main menu, the tutorial level already done.
	static void StartRun()
	{
		Play.StartRunAndHoldTheHero(tutorialDone: true);
		Play.Do("run 3");
	}

	// The hero dies and the player closes the end screen: the high score screen.
	static void DieAndClose()
	{
		// A hit equal to the hero's current hit points, which DieAndClose expects to end the run.
		Game.Hero.HeroHit(Game.Hero.CurrentHp);
		Play.Do("run 2");
		Play.Click("EndGame", "btnClose");
		Play.Do("run 2");
		Assert.True(Play.Shown(twUICanvasTag.HighScore));
	}

	// Clicks the named button of the list item of the canvas that matches, by its place among the shown buttons of that name,
	// as the player picks one in a list.
	static void ClickIn<T>(twUICanvasTag canvas, System.Func<T, bool> match, string button) where T : Component
	{
		List<Component> shown = twUICanvasBase.GetCanvasByTag(canvas).FindComponents(typeof(Button), button, false);
		// FindIndex gives -1 when no shown button matches, so place becomes 0 and the assert
		// fails, as it does for a null list. A match at index 1 gives place 2, and the click names
		// "btnScarfToBuy 2".
		int place = shown == null ? 0 : shown.FindIndex(b => b.GetComponentInParent<T>() is T item && match(item)) + 1;
		Assert.True(place > 0, "no shown " + button + " on " + canvas);
		Play.Click(canvas.ToString(), button + " " + place);
	}

	[Fact]
	public void TheEndOfARunKeepsTheBestScorePaysTheCrystalsAndReturnsToTheMenu() => Isolated.Run(EndOfRun);

	static void EndOfRun()
	{
		StartRun();
		Game.GameStats.SubmitMaxScore(1000000);
		Game.Hero.twCrystalCollected += 40;
		// The wallet is read before the end. The end must add the hero's whole take: the 40 added
		// here plus any crystals picked up, so the take is at least 40.
		int crystals = Play.Crystals;
		DieAndClose();
		Assert.Equal(1000000, Game.GameStats.GlobalMaxScore);
		Assert.True(Game.Hero.twCrystalCollected >= 40);
		Assert.Equal(crystals + Game.Hero.twCrystalCollected, Play.Crystals);

		Play.Click("HighScore", "BtnReturn");
		Play.Do("run 3");
		Assert.Equal(twGameManager.GameStatus.Menu, Game.CurrentGameStatus);
		Assert.True(Play.Shown(twUICanvasTag.MainMenuHud));
		Assert.False(Play.Shown(twUICanvasTag.HighScore));
	}

	[Fact]
	public void TheWatchedVideosBonusDoublesTheRunsScore() => Isolated.Run(VideoScoreBonus);

	static void VideoScoreBonus()
	{
		StartRun();
		ScoreManager.GetScoreManager().AddScore(100f);
		Game.Hero.WatchViedioPlusEffect = true;
		DieAndClose();
		int score = (int)ScoreManager.GetScoreManager().CurrentScore;
		Assert.True(score > 0);
		// The expected value reduces to score plus GetScorePlus(score). For example, a score of
		// 120 and a plus of 12 give 2*120+12-120 = 132.
		Assert.Equal(2 * score + Game.Hero.GetScorePlus(score) - score, Game.Hero.twScore);
	}

	[Fact]
	public void AHeroBoughtWithCrystalsStaysUnlockedAfterARestartAndLevelsUp()
	{
		string save = Isolated.NewSaveFolder();
		Isolated.Run(BuyAndUpgradeHero, save);
		Isolated.Run(BoughtHeroKept, save);
	}

	static void BuyAndUpgradeHero()
	{
		Play.BootPastTheTutorial();
		// The next hero shown is 10002, still locked.
		Play.Click("MainMenuHud", "btnToRight");
		Play.Do("run 2");
		Assert.Equal(HeroStateIndex.Hero10002, Heroes.CurrentShowHeroIndex);
		Assert.False(Heroes.CurrentShowHeroUnlocked);

		VirtualCurrency.AddCurrency(VirtualCurrency.CurrencyType.Crystal, 5000);
		Play.Click("MainMenuHud", "btnGetHero");
		Play.Do("run 1");
		Play.Click("GetHero", "btnOK");
		Play.Do("run 1");
		Assert.True(Heroes.GetHeroUnlocked(HeroStateIndex.Hero10002));
		// 5000 added and 2000 left means the hero cost 3000 from a wallet with no crystals before.
		Assert.Equal(2000, Play.Crystals);
		Play.Click("Tips", "btnOK");
		Play.Do("run 1");

		Play.Click("MainMenuHud", "btnUpgradeHero");
		Play.Do("run 1");
		Play.Click("HeroUpgrade", "btnUpgrade");
		Play.Do("run 1");
		Assert.Equal(1, Heroes.GetHeroLevel(HeroStateIndex.Hero10002));
		// The level-up costs 300 (2000 down to 1700).
		Assert.Equal(1700, Play.Crystals);
	}

	static void BoughtHeroKept()
	{
		Program.Boot();
		Assert.True(Heroes.GetHeroUnlocked(HeroStateIndex.Hero10002));
		Assert.Equal(1, Heroes.GetHeroLevel(HeroStateIndex.Hero10002));
		// The same unlock, level and 1700 crystals are read back from the save folder by the
		// second start.
		Assert.Equal(1700, Play.Crystals);
	}

	[Fact]
	public void AScarfIsBoughtWithCrystalsAndPutOnButNotWithoutTheDiamonds() => Isolated.Run(BuyScarf);

	static void BuyScarf()
	{
		Play.BootPastTheTutorial();
		// Buying scarf 10002 leaves 1000, so it cost 5000 from a wallet with no crystals before.
		VirtualCurrency.AddCurrency(VirtualCurrency.CurrencyType.Crystal, 6000);
		Play.Click("MainMenuHud", "btnGetScarf");
		Play.Do("run 1");
		Assert.True(Play.Shown(twUICanvasTag.ShowScarf));

		// 150 diamonds, none in the wallet: the fast purchase, the scarf stays locked
		ClickIn<twUIWidgtsScarfItem>(twUICanvasTag.ShowScarf, s => s.ScarfID == 10003, "btnScarfToBuy");
		Play.Do("run 1");
		Assert.False(Scarves.IsScarfUnlocked(10003));
		// The price cannot be paid, so the fast purchase dialog opens instead of a purchase.
		Assert.True(Play.Shown(twUICanvasTag.Dlg_FastPurchas));
		Play.Click("Dlg_FastPurchas", "btnFPClose");
		Play.Do("run 1");

		ClickIn<twUIWidgtsScarfItem>(twUICanvasTag.ShowScarf, s => s.ScarfID == 10002, "btnScarfToBuy");
		Play.Do("run 1");
		Assert.True(Scarves.IsScarfUnlocked(10002));
		Assert.Equal(1000, Play.Crystals);
		ClickIn<twUIWidgtsScarfItem>(twUICanvasTag.ShowScarf, s => s.ScarfID == 10002, "btnScarfToUse");
		Play.Do("run 1");
		Assert.Equal(10002, Scarves.GetCurrentActiveScarf());
	}

	// What the end of the run should add of a currency: the hero's take and the rewards of the tasks completed in the run.
	static int Owed(VirtualCurrency.CurrencyType type, int heroTake)
	{
		// The hero's take plus each task done in this run's reward of that currency; a task with
		// no reward in it adds 0. For example, a take of 30 crystals and one task paying 50
		// crystals give 80.
		int owed = heroTake;
		foreach (DailyTasksRecord done in Tasks.currentGameTaskCompletes)
			owed += done.rewardes.TryGetValue(type, out int n) ? n : 0;
		return owed;
	}

	[Fact]
	public void ADailyTaskCompletedInARunIsPaidAtItsEndOnce() => Isolated.Run(DailyTaskPaidOnce);

	static void DailyTaskPaidOnce()
	{
		StartRun();
		DailyTasksRecord task = Tasks.trackedDailyTask[0];
		// Progress equal to the task's Count completes it, which drops it from the tracked list.
		Tasks.setProgress(task.TaskGroup, task.Count, TaskType.INCREMENTATION, Singleton<twUIManager>.Instance.InGameHud._showTaskTrack);
		Assert.DoesNotContain(task, Tasks.trackedDailyTask);
		int crystals = Play.Crystals, diamonds = Play.Diamonds;
		DieAndClose();
		Assert.Contains(task, Tasks.currentGameTaskCompletes);
		// Owed is computed after the end, from currentGameTaskCompletes, so it counts the task
		// done in this run.
		Assert.Equal(crystals + Owed(VirtualCurrency.CurrencyType.Crystal, Game.Hero.twCrystalCollected), Play.Crystals);
		Assert.Equal(diamonds + Owed(VirtualCurrency.CurrencyType.Diamond, Game.Hero.DiamondCollected), Play.Diamonds);

		// the next run does not pay it again
		Play.Click("HighScore", "BtnRetry");
		// The retry starts a second run. Its completed list no longer holds the task, so Owed
		// gives only the hero's take.
		Play.Do("run 3");
		Play.HoldTheHero();
		Play.Do("run 3");
		crystals = Play.Crystals; diamonds = Play.Diamonds;
		DieAndClose();
		Assert.DoesNotContain(task, Tasks.currentGameTaskCompletes);
		Assert.Equal(crystals + Owed(VirtualCurrency.CurrencyType.Crystal, Game.Hero.twCrystalCollected), Play.Crystals);
		Assert.Equal(diamonds + Owed(VirtualCurrency.CurrencyType.Diamond, Game.Hero.DiamondCollected), Play.Diamonds);

		// the task list of the TaskNAchieve canvas shows the tasks still tracked, not the one done
		Play.Click("HighScore", "BtnReturn");
		Play.Do("run 3");
		Play.Click("MainMenuHud", "btnTaskNAchievement");
		Play.Do("run 1");
		Play.Click("MainMenuStaticHud", "btnTask");
		Play.Do("run 1");
		DailyTasksItem[] rows = twUICanvasBase.GetCanvasByTag(twUICanvasTag.TaskNAchieve).GetComponentsInChildren<DailyTasksItem>();
		// One row per task still tracked. The completed task's name must not appear among them.
		Assert.Equal(Tasks.trackedDailyTask.Count, rows.Length);
		Assert.DoesNotContain(rows, r => r.txtName.text == task.Name);
	}

	[Fact]
	public void HighScoresDoubleNeedsAFinishedTask() => Isolated.Run(DoubleNeedsATask);

	static void DoubleNeedsATask()
	{
		StartRun();
		DieAndClose();
		Assert.Empty(Tasks.currentGameTaskCompletes);
		VirtualCurrency.AddCurrency(VirtualCurrency.CurrencyType.Diamond, 20);
		// Play.Do returns a message string. Each of the three double buttons is refused as not
		// active, since no task was completed in this run.
		foreach (string button in new[] { "taskRewardDoubleBtn", "taskRewardDoubleBtn_android", "taskRewardDoubleBtn_Tutorial" })
			Assert.StartsWith("button " + button + " is not active", Play.Do("click HighScore " + button));
		Play.Do("run 1");
		// The 20 diamonds stay, so nothing was charged for a double.
		Assert.Equal(20, Play.Diamonds);
		Assert.False(Singleton<twUIManager>.instance.commonTipsDlg.gameObject.activeInHierarchy);	// no "claimed" tips
	}

	// The hints the key tutorials show in a run.
	static int Hints => twUICanvasBase.GetCanvasByTag(twUICanvasTag.Toutorial).GetComponentsInChildren<twUIToutorialsShowComp_GRun>().Length;

	[Fact]
	public void TheFirstCastleShopPausesTheRunForTheHintsOfItsRewardAndItsItem() => Isolated.Run(ShopHints);

	static void ShopHints()
	{
		StartRun();
		// the climb to the first castle shop, the hero kept alive on the way
		for (int i = 0; i < 80 && !Game.Hero.IsInShop; i++)
		{
			// Hit points are refilled at each step so the run is not ended on the way. The loop
			// stops at 80 steps or as soon as the hero is in the shop.
			Game.Hero.CurrentHp = Game.Hero.MaxHp;
			Play.Do("run 1");
		}
		Assert.True(Game.Hero.IsInShop);
		// At most 50 steps of 0.1 are run, waiting for the hints to appear.
		for (int i = 0; i < 50 && Hints == 0; i++)
			Play.Do("run 0.1");
		Assert.Equal(2, Hints);
		// The run is paused for the hints, but without the pause menu's canvas.
		Assert.Equal(twGameManager.GameStatus.Paused, Game.CurrentGameStatus);
		Assert.False(Play.Shown(twUICanvasTag.Pausing));

		// the finger still on the screen ends them once they have shown a second, for good
		Play.Do("run 1.5");
		// 1.5 is past the one second the hints must have shown, so they are gone and the run plays
		// again.
		Assert.Equal(0, Hints);
		Assert.Equal(twGameManager.GameStatus.Playing, Game.CurrentGameStatus);
		// Both key tutorials are recorded as done, so they do not show again.
		Assert.True(twGameProgress.GetToutorialKeyComplete(ToutorialTriggerKey.iFirstMeetCurrencyChest));
		Assert.True(twGameProgress.GetToutorialKeyComplete(ToutorialTriggerKey.iFirstMeetItemChest));
	}

	[Fact]
	public void AnAchievementRewardIsClaimedOnceForDiamonds() => Isolated.Run(ClaimAchievement);

	// The enemies-killed achievement reaches its first level; the player opens the achievements.
	static void OpenTheAchievementsWithOneToClaim()
	{
		Play.BootPastTheTutorial();
		// 20 enemies killed is enough to reach the first level of this achievement.
		Singleton<twAchieveManager>.Instance.setProgress("EnemiesKilled", 20);
		Play.Click("MainMenuHud", "btnTaskNAchievement");
		Play.Do("run 1");
		Play.Click("MainMenuStaticHud", "btnAchievement");
		Play.Do("run 1");
	}

	internal static void ClaimAchievement()
	{
		OpenTheAchievementsWithOneToClaim();
		Achievement ach = Singleton<twAchieveManager>.Instance.trackedAch.Find(a => a.conditionID == "EnemiesKilled");
		// The list rows show titles, not achievements: the item matches a row whose ItemName text
		// is one of the titles recorded for this achievement.
		string[] titles = Singleton<twAchieveManager>.Instance.twAchieveRecord.Find(r => r._achieve == ach)._titles;
		System.Func<twUIWidgtsAchiveItem, bool> item = i => titles.Contains(i.GetComponentsInChildren<Text>().First(t => t.gameObject.name == "ItemName").text);

		ClickIn(twUICanvasTag.TaskNAchieve, item, "BtnGetReward");
		Play.Do("run 3");
		Assert.Equal(1, ach.currentLevel);
		int diamonds = Play.Diamonds;
		// The wallet held no diamonds before, so the diamonds after the claim equal the reward
		// pack's value.
		Assert.Equal(Singleton<twIAPManager>.Instance.GetIAPItemInfo("DIAMOND_MEDIUM_REWARD_PACK").rewardvalue, diamonds);
		ClickIn(twUICanvasTag.TaskNAchieve, item, "BtnGetReward");
		Play.Do("run 3");
		// A second click on the same row pays nothing and leaves the level at 1.
		Assert.Equal(diamonds, Play.Diamonds);
		Assert.Equal(1, ach.currentLevel);
	}

	[Fact]
	public void AnAchievementRewardClaimedJustBeforeThePanelClosesIsStillPaid() => Isolated.Run(ClaimAndLeave);

	static void ClaimAndLeave()
	{
		OpenTheAchievementsWithOneToClaim();
		// The claim and the back click come with no run between them, so the payment must still
		// land after the panel has closed.
		Play.Click("TaskNAchieve", "BtnGetReward");
		Play.Click("MainMenuStaticHud", "btnBack");
		Play.Do("run 3");
		Assert.False(Play.Shown(twUICanvasTag.TaskNAchieve));
		Assert.Equal(Singleton<twIAPManager>.Instance.GetIAPItemInfo("DIAMOND_MEDIUM_REWARD_PACK").rewardvalue, Play.Diamonds);
	}
}
