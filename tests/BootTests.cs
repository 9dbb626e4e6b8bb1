/*
 * Each test body runs through Isolated.Run as a fresh start of the game. The Play helper's
 * commands and clicks drive it, and the game's singletons are read to check it. The save test runs
 * FirstStart and SecondStart on one folder, so whatever the first start stores must come back at
 * the second boot.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The start, the settings, the heroes' data read on any device, what is kept between starts (the quit time too), and a
// dialog that fades in and out.
public class BootTests
{
	[Fact]
	public void TheStartReachesTheMainMenuShowingTheWallet() => Isolated.Run(Boot);

	static void Boot()
	{
		Program.Boot();
		Assert.Equal("UGUITEST", Application.loadedLevelName);
		Assert.True(Play.Shown(twUICanvasTag.MainMenuHud));
		Assert.True(Play.Shown(twUICanvasTag.MainMenuStaticHud));
		// The crystals are added after the boot, so the HUD's CollectibleCount text only reads 123
		// once the game has run.
		VirtualCurrency.AddCurrency(VirtualCurrency.CurrencyType.Crystal, 123);
		Play.Do("run 3");
		Text count = (Text)twUICanvasBase.GetCanvasByTag(twUICanvasTag.MainMenuStaticHud).FindComponent(typeof(Text), "CollectibleCount");
		Assert.Equal("123", count.text);
	}

	[Fact]
	public void TheHeroesDataReadsTheSameOnADeviceWithCommaDecimals() => Isolated.Run(CommaDecimals);

	static void CommaDecimals()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// CurrentCulture belongs to the thread, not to the isolated load context, so the finally
		// must restore it for the tests that follow.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			Program.Boot();
			// Under de-DE, a culture-sensitive float parse would take the point in 19.5 as a group
			// separator; the data must still read as 19.5.
			Assert.Equal(19.5f, Singleton<HeroInfoSet>.Instance.GetHeroData(10001).GetLevelSingleData(1).SkillCDTime);
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void ADialogThatFadesOpensAndStaysShownUntilItHasFadedOut() => Isolated.Run(FadingDialog);

	static void FadingDialog()
	{
		Play.BootPastTheTutorial();
		twUIManager ui = Singleton<twUIManager>.Instance;
		// With this fade type, CloseTips does not hide the dialog at once: it stays active until
		// the game has run and the fade has ended.
		ui.commonTipsDlg.FadeType = UIFadeType.iTransparent;
		ui.ShowTips(null, false, "tip");
		Play.Do("run 1");
		Assert.True(ui.commonTipsDlg.gameObject.activeSelf);
		Assert.True(ui.commonTipsDlg.GraphicRaycast);
		ui.CloseTips();
		Assert.True(ui.commonTipsDlg.gameObject.activeSelf);
		Play.Do("run 1");
		Assert.False(ui.commonTipsDlg.gameObject.activeSelf);
		Assert.False(ui.commonTipsDlg.GraphicRaycast);
	}

	[Fact]
	public void ProgressAndSettingsAreReadBackAtTheNextStart()
	{
		string save = Isolated.NewSaveFolder();
		Isolated.Run(FirstStart, save);
		Isolated.Run(SecondStart, save);
	}

	static void FirstStart()
	{
		Play.BootPastTheTutorial();
		VirtualCurrency.AddCurrency(VirtualCurrency.CurrencyType.Diamond, 7);
		Play.Do("run 3");
		// The later, lower 200 must not replace 500, which SecondStart reads back as the global
		// best.
		twGameManager.GetGameManager().GameStats.SubmitMaxScore(500);
		twGameManager.GetGameManager().GameStats.SubmitMaxScore(200);
		twGameManager.GetGameManager().GameStats.SaveGameStat();
		Play.Click("MainMenuStaticHud", "btnSystem");
		Assert.True(Play.Shown(twUICanvasTag.Dlg_Settings));
		Play.Click("Dlg_Settings", "btnMusic");
		Assert.False(SoundManager.GetSoundManager().MusicOn);
		// SecondStart reads UserQuitDateTime and expects it to differ from its "0" default.
		Play.Do("quit");
	}

	static void SecondStart()
	{
		Program.Boot();
		Assert.Equal(7, Play.Diamonds);
		Assert.Equal(500, twGameManager.GetGameManager().GameStats.GlobalMaxScore);
		Assert.False(SoundManager.GetSoundManager().MusicOn);
		Assert.NotEqual("0", PlayerPrefs.GetString("UserQuitDateTime", "0"));		// the quit time the gift packs' day rules read
	}
}
