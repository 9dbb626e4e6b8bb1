/*
 * Drives the shop, video and billing flows through the start's commands. Each test boots its own
 * game inside Isolated.Run, clicks menus, advances time with "run" steps and then checks the
 * currencies, the unlocks or which canvas is shown. The video tests set an environment variable
 * before the boot and clear it afterwards. The billing tests change Services.Billing.Answer so
 * that a second click is paid. The analytics test captures Console output around a single click.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The shop and the fast purchase, free crystals by video (and the "not ready" fallback),
// the revives by video and paid (refused), and the analytics events.
public class PurchaseAndAdTests
{
	/// <summary>
	/// Fetched again on each use, so it refers to whichever game the current Isolated.Run has
	/// booted.
	/// </summary>
	static twGameManager Game => twGameManager.GetGameManager();

	/// <summary>
	/// The message of the shared tips dialog, read from its Text named Textinfo.
	/// </summary>
	static string TipsText => ((Text)Singleton<twUIManager>.instance.commonTipsDlg.FindComponent(typeof(Text), "Textinfo")).text;

	[Fact]
	public void TheShopSellsAPackForDiamonds() => Isolated.Run(Shop);

	static void Shop()
	{
		Play.BootPastTheTutorial();
		// The command's reply is split at " |" to keep only its message. On this build the
		// free-video button is inactive, so a plain Play.Click would fail its check.
		Assert.Equal("button BtnTimeRemain is not active", Play.Do("click MainMenuHud BtnTimeRemain").Split(" |")[0]);
		// A fresh save starts with 0 diamonds. Adding 7 and paying 5 for the pack leaves the 2
		// asserted below.
		VirtualCurrency.AddCurrency(VirtualCurrency.CurrencyType.Diamond, 7);
		Play.Click("MainMenuHud", "btnShowShop");
		Play.Do("run 1");
		Play.Click("ShowShop", "btnBuy");          // the first pack: COIN_TINY_PACK, 500 crystals for 5 diamonds
		Assert.Equal((500, 2), (Play.Crystals, Play.Diamonds));
	}

	// the video build, chosen as the start chooses it
	static void OnTheVideoBuild(Action body)
	{
		// This is set before the boot so that the start reads it. The finally clears it so that
		// later tests boot the default build.
		Environment.SetEnvironmentVariable("GAME_PLATFORM_TYPE", "1");
		try { Isolated.Run(body); }
		finally { Environment.SetEnvironmentVariable("GAME_PLATFORM_TYPE", null); }
	}

	[Fact]
	public void AWatchedVideoGivesFreeCrystalsAndANotReadyOneGivesNothingAndSaysSo() => OnTheVideoBuild(FreeCrystals);

	static void FreeCrystals()
	{
		Play.BootPastTheTutorial();
		// The volume is checked here, before the click, so that the 0 asserted after the ad shows
		// a fade and not a silent start.
		Assert.True(SoundManager.GetSoundManager().MusicSource.volume > 0);
		Play.Click("MainMenuHud", "BtnTimeRemain");
		Play.Do("run 1");
		int crystals = Play.Crystals;
		// The game starts with no crystals, so any positive count means the reward arrived.
		Assert.True(crystals > 0);
		Assert.Contains("恭喜您获得", TipsText);
		Assert.Equal(0, SoundManager.GetSoundManager().MusicSource.volume);		// the menu music fades out for the ad

		Play.Click("Tips", "btnOK");
		Play.Do("run 1");
		Text[] label = twUICanvasBase.GetCanvasByTag(twUICanvasTag.MainMenuHud).FindComponent(typeof(Button), "BtnTimeRemain").GetComponentsInChildren<Text>();
		Assert.Matches("^[0-9]+秒$", string.Concat(label.Select(t => t.text)));	// the wait for the next free video
		// The ad network refuses only from this point, so the first video above still paid. The
		// second click must leave the crystal count unchanged and show the fallback tip.
		Services.AdNetworks.NotReady = true;
		Play.Click("MainMenuHud", "BtnTimeRemain");
		Play.Do("run 1");
		Assert.Equal(crystals, Play.Crystals);
		Assert.Contains("视频还未准备好", TipsText);
	}

	[Fact]
	public void AWatchedVideoRevivesTheHeroOnTheEndScreen() => OnTheVideoBuild(ReviveByVideo);

	static void ReviveByVideo()
	{
		Play.StartRunAndHoldTheHero(tutorialDone: true);
		Play.Do("run 2");
		// A hit equal to the remaining HP kills the hero. The "run 2" after it gives the end
		// screen time to appear.
		Game.Hero.HeroHit(Game.Hero.CurrentHp);
		Play.Do("run 2");
		Assert.True(Play.Shown(twUICanvasTag.EndGame));

		Play.Click("EndGame", "btnContinueVideo");
		Play.Do("run 1");
		Assert.True(Game.Hero.CurrentHp > 0);
		Assert.True(Game.videoSeenThisGame);
		// No diamonds were added in this test, so 0 shows that the video revive cost nothing.
		Assert.Equal(0, Play.Diamonds);
	}

	[Fact]
	public void ARefusedPaidReviveLetsTheDeathCountdownRunOnToTheHighScore() => Isolated.Run(RefusedRevive);

	static void RefusedRevive()
	{
		Play.StartRunAndHoldTheHero(tutorialDone: true);
		Play.Do("run 2");
		Game.Hero.HeroHit(Game.Hero.CurrentHp);
		Play.Do("run 2");
		Play.Click("EndGame", "btnContinueVideo_android");	// billing answers unpaid, on a later frame
		// Ten seconds lets the death countdown run out once billing has refused, so the high-score
		// screen follows.
		Play.Do("run 10");
		Assert.True(Play.Shown(twUICanvasTag.HighScore));
	}

	[Fact]
	public void AnalyticsEventsReachTheEngineAnalytics() => Isolated.Run(Analytics);

	static void Analytics()
	{
		Play.BootPastTheTutorial();
		TextWriter was = Console.Out;
		StringWriter log = new StringWriter();
		// Console is redirected only for the click. The finally restores it even if the click's
		// assertion throws.
		Console.SetOut(log);
		try { Play.Click("MainMenuHud", "btnShowShop"); }
		finally { Console.SetOut(was); }
		Assert.Contains("Analytics: shop {MainMenu_ClickShop=1}", log.ToString());
	}

	[Fact]
	public void APackRefusedByBillingGivesNothingAndAPaidOneIsDeliveredOnce() => Isolated.Run(FastPurchase);

	static void FastPurchase()
	{
		Play.BootPastTheTutorial();
		Play.Click("MainMenuHud", "btnShowShop");
		Play.Do("run 1");
		Play.Click("ShowShop", "btnBuy");					// 5 diamonds short: DIAMOND_BIG_PACK (190) is offered
		Play.Do("run 1");
		Play.Click("Dlg_FastPurchas", "btnFPPurchas");		// billing answers unpaid
		// This waits for billing's answer. The dialog stays open and no diamonds arrive.
		Play.Do("run 1.5");
		Assert.Equal(0, Play.Diamonds);
		Assert.True(Play.Shown(twUICanvasTag.Dlg_FastPurchas));

		// From here billing answers every product id as paid.
		Services.Billing.Answer = id => "SUCCEED";
		Play.Click("Dlg_FastPurchas", "btnFPPurchas");
		Play.Do("run 3");
		// Exactly 190 shows the pack was added once, not once per click.
		Assert.Equal(190, Play.Diamonds);
		Assert.False(Play.Shown(twUICanvasTag.Dlg_FastPurchas));
	}

	[Fact]
	public void AGiftPackRefusedByBillingGivesNothingAndAPaidOneGivesItsGoods() => Isolated.Run(BuyTheTeHuiPack);

	static void BuyTheTeHuiPack()
	{
		Play.BootPastTheTutorial();
		Play.Click("MainMenuHud", "btnLibaoTeHui");
		Assert.True(Play.Shown(twUICanvasTag.Dlg_libaoTeHui));
		Play.Do("run 1.5");
		Play.Click("Dlg_libaoTeHui", "btnPurchas");
		Play.Do("run 3");
		Assert.Equal(0, Play.Diamonds);
		// This hero is checked before and after, so the unlock can only come from the paid click.
		Assert.False(twGameProgress.GetHeroUnlocked(10003));

		Services.Billing.Answer = id => "SUCCEED";
		Play.Click("Dlg_libaoTeHui", "btnPurchas");
		Play.Do("run 3");
		Assert.Equal(99, Play.Diamonds);
		Assert.True(twGameProgress.GetHeroUnlocked(10003));
	}
}
