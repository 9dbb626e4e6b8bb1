using System;
using System.IO;
using GameDefine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 8, 14, 17 and 18: the shop and the fast purchase, free crystals by video (and the "not ready" fallback),
// the revive by video, and the analytics events.
public class PurchaseAndAdTests
{
	static twGameManager Game => twGameManager.GetGameManager();

	static string TipsText => ((Text)Singleton<twUIManager>.instance.commonTipsDlg.FindComponent(typeof(Text), "Textinfo")).text;

	[Fact]
	public void TheShopSellsAPackForDiamondsAndOffersTheFastPurchaseWhenShort() => Isolated.Run(Shop);

	static void Shop()
	{
		Program.Boot();
		Assert.Equal("button BtnTimeRemain is not active", Play.Do("click MainMenuHud BtnTimeRemain").Split(" |")[0]);
		Play.Click("MainMenuHud", "btnShowShop");
		Play.Do("run 1");
		Assert.True(Play.Shown(twUICanvasTag.ShowShop));

		Play.Click("ShowShop", "btnBuy");          // the first pack: COIN_TINY_PACK, 500 crystals for 5 diamonds
		Play.Do("run 1");
		Assert.True(Play.Shown(twUICanvasTag.Dlg_FastPurchas));
		Assert.Equal((0, 0), (Play.Crystals, Play.Diamonds));

		Play.Click("Dlg_FastPurchas", "btnFPClose");
		Play.Do("run 1");
		Assert.False(Play.Shown(twUICanvasTag.Dlg_FastPurchas));
		VirtualCurrency.AddCurrency(VirtualCurrency.CurrencyType.Diamond, 7);
		Play.Click("ShowShop", "btnBuy");
		Assert.Equal((500, 2), (Play.Crystals, Play.Diamonds));
	}

	[Fact]
	public void AWatchedVideoGivesFreeCrystalsAndANotReadyOneGivesNothingAndSaysSo() => Isolated.Run(FreeCrystals);

	static void FreeCrystals()
	{
		_gVariable.PLATFORM_TYPE = 1;
		Program.Boot();
		Assert.True(SoundManager.GetSoundManager().MusicSource.volume > 0);
		Play.Click("MainMenuHud", "BtnTimeRemain");
		Play.Do("run 1");
		int crystals = Play.Crystals;
		Assert.True(crystals > 0);
		Assert.Contains("恭喜您获得", TipsText);
		Assert.Equal(0, SoundManager.GetSoundManager().MusicSource.volume);		// the menu music fades out for the ad

		Play.Click("Tips", "btnOK");
		Play.Do("run 1");
		Services.AdNetworks.NotReady = true;
		Play.Click("MainMenuHud", "BtnTimeRemain");
		Play.Do("run 1");
		Assert.Equal(crystals, Play.Crystals);
		Assert.Contains("视频还未准备好", TipsText);
	}

	[Fact]
	public void AWatchedVideoRevivesTheHeroOnTheEndScreen() => Isolated.Run(ReviveByVideo);

	static void ReviveByVideo()
	{
		_gVariable.PLATFORM_TYPE = 1;
		Play.StartRunAndHoldTheHero(tutorialDone: true);
		Play.Do("run 2");
		Game.Hero.HeroHit(Game.Hero.CurrentHp);
		Play.Do("run 2");
		Assert.True(Play.Shown(twUICanvasTag.EndGame));

		Play.Click("EndGame", "btnContinueVideo");
		Play.Do("run 1");
		Assert.True(Game.Hero.CurrentHp > 0);
		Assert.True(Game.videoSeenThisGame);
		Assert.Equal(0, Play.Diamonds);
	}

	[Fact]
	public void AnalyticsEventsReachTheEngineAnalytics() => Isolated.Run(Analytics);

	static void Analytics()
	{
		Program.Boot();
		TextWriter was = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { Play.Click("MainMenuHud", "btnShowShop"); }
		finally { Console.SetOut(was); }
		Assert.Contains("Analytics: shop {MainMenu_ClickShop=1}", log.ToString());
	}

	[Fact]
	public void APackRefusedByBillingGivesNothingAndAPaidOneIsDeliveredOnce() => Isolated.Run(FastPurchase);

	static void FastPurchase()
	{
		Program.Boot();
		Play.Click("MainMenuHud", "btnShowShop");
		Play.Do("run 1");
		Play.Click("ShowShop", "btnBuy");					// 5 diamonds short: DIAMOND_BIG_PACK (190) is offered
		Play.Do("run 1");
		Play.Click("Dlg_FastPurchas", "btnFPPurchas");		// billing answers unpaid
		Play.Do("run 1.5");
		Assert.Equal(0, Play.Diamonds);
		Assert.True(Play.Shown(twUICanvasTag.Dlg_FastPurchas));

		Services.Billing.Answer = id => "SUCCEED";
		Play.Click("Dlg_FastPurchas", "btnFPPurchas");
		Play.Do("run 3");
		Assert.Equal(190, Play.Diamonds);
		Assert.False(Play.Shown(twUICanvasTag.Dlg_FastPurchas));
	}

	[Fact]
	public void AGiftPackRefusedByBillingGivesNothingAndAPaidOneGivesItsGoods()
	{
		string save = Isolated.NewSaveFolder();
		Isolated.Run(FinishTheTutorial, save);
		Isolated.Run(BuyTheTeHuiPack, save);
	}

	static void FinishTheTutorial()
	{
		Program.Boot();
		GameDefine.twUICanvasTutorialGroups.SetTutorialGroupKeyCompleted(TutorialGroupTriggerKey.iMainGroupTutorialCompleted, true);
		Play.Do("run 0.5");
	}

	static void BuyTheTeHuiPack()
	{
		Program.Boot();
		Play.Click("MainMenuHud", "btnLibaoTeHui");
		Assert.True(Play.Shown(twUICanvasTag.Dlg_libaoTeHui));
		Play.Do("run 1.5");
		Play.Click("Dlg_libaoTeHui", "btnPurchas");
		Play.Do("run 3");
		Assert.Equal(0, Play.Diamonds);
		Assert.False(twGameProgress.GetHeroUnlocked(10003));

		Services.Billing.Answer = id => "SUCCEED";
		Play.Click("Dlg_libaoTeHui", "btnPurchas");
		Play.Do("run 3");
		Assert.Equal(99, Play.Diamonds);
		Assert.True(twGameProgress.GetHeroUnlocked(10003));
	}
}
