using System;
using System.Collections.Generic;
using GameDefine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The canvases' views, in their plainest working form: built in code as their prefabs (ViewsBuild makes the children).
public static class Views
{
	static readonly Vector2 ScreenSize = new Vector2(720f, 1280f);

	// Sets twUIManager's canvas prefabs, cameras and UI objects (called while the loading scene is built).
	public static void WireUIManager(twUIManager ui)
	{
		// UICanvas (read by the hero's and the shop's floating texts) is the Canvas on the manager's own object
		if (ui.GetComponent<Canvas>() == null) ui.gameObject.AddComponent<Canvas>();
		ui.GetComponent<RectTransform>().sizeDelta = ScreenSize;

		Camera cam = SceneChild<Camera>(ui, "UICamera");	// _gFunction.WorldposToUGUIPos projects through it
		cam.orthographic = true;
		cam.transform.localPosition = new Vector3(0f, 0f, -100f);
		ui.UICamera = cam;
		ui.eventsystem = SceneChild<EventSystem>(ui, "EventSystem");
		ui.ParticuleCanvas = SceneChild<Canvas>(ui, "ParticuleCanvas");	// the lost hearts fly on it
		ui.JaugeExplosion = SceneChild<ParticleSystem>(ui, "JaugeExplosion");	// UIParticalControl("JaugeExplosion") plays it

		ui.CanvasLoadingPrefab = Canvas<twUICanvasLoading>(twUICanvasTag.NULL);
		ui.MainMenuHudPrefab = Canvas<twUICanvasMainHud>(twUICanvasTag.MainMenuHud);
		ui.MainStaticHudPrefab = Canvas<twUICanvasMainStaticHud>(twUICanvasTag.MainMenuStaticHud);
		ui.InGameHudPrefab = Canvas<twUICanvasInGameHud>(twUICanvasTag.InGameHud);
		ui.CanvasFastPurchasPrefab = Canvas<twUICanvasFastPurchas>(twUICanvasTag.Dlg_FastPurchas);
		ui.commonTipsDlgPrefab = Canvas<twUIPopupDlgCommonTips>(twUICanvasTag.NULL);
		ui.prewatchViedioDlgPrefab = Canvas<twUIPopupDlgPreGameWatchViedo>(twUICanvasTag.NULL);
		ui.preTaskCompleteDlgfab = Canvas<twUIPopupDlgTaskComplete>(twUICanvasTag.NULL);
		ui.preTaskDebugDlgfab = Canvas<TaskDebug>(twUICanvasTag.TaskDebug);	// held, never instantiated by the manager
		ui.toutorialPrefab = Canvas<twUICanvasToutorial>(twUICanvasTag.Toutorial);
		ui.tutorialGroupsPrefab = Canvas<twUICanvasTutorialGroups>(twUICanvasTag.ToutorialGroup);
		ui.BackGroundMaskPrefab = ViewsBuild.Root<Canvas>(ScreenSize);

		// the screens that replace the main HUD, then the dialogs over it; the manager builds all four lists alike
		ui.lsFullScreenCanvasPrefab = new List<twUICanvasBase>
		{
			Canvas<twUICanvasPausing>(twUICanvasTag.Pausing),
			Canvas<twUICanvasEndGame>(twUICanvasTag.EndGame),
			Canvas<twUICanvasHighScore>(twUICanvasTag.HighScore),
			Canvas<twUICanvasShowShop>(twUICanvasTag.ShowShop),
			Canvas<twUICanvasShowScarf>(twUICanvasTag.ShowScarf),
			Canvas<twUICanvasGetHero>(twUICanvasTag.GetHero),
			Canvas<twUICanvasUpgradeHero>(twUICanvasTag.HeroUpgrade),
			Canvas<twUICanvasTaskNAchieve>(twUICanvasTag.TaskNAchieve),
		};
		ui.lsPopupDialogPrefab = new List<twUICanvasBase>
		{
			Canvas<twUICanvasSettings>(twUICanvasTag.Dlg_Settings),
			Canvas<twUICanvasUserSign>(twUICanvasTag.Dlg_User_Sign),
			Canvas<twUIPopupDlgTaskReward>(twUICanvasTag.Dlg_Task_Reward),
			Canvas<twUIPopupDlgGetCurrencyEffect>(twUICanvasTag.Dlg_GetCurrencyEffect),
			Canvas<twUIPopupDlgScarfNHeroGetEffect>(twUICanvasTag.Dlg_HeroNScarfGetEffect),
			Canvas<twUIPopupDlgUpgradeEffect>(twUICanvasTag.Dlg_UpgradeEffect),
			Canvas<twUIPopupDlgMainTutorialCompleted>(twUICanvasTag.Dlg_MainTutorialReward),
			Canvas<twUIPopupDlgTutorialLevelCompleted>(twUICanvasTag.Dlg_TutorialLevelCompleted),
			Canvas<twUIPopupWaiting>(twUICanvasTag.Dlg_Waiting),
			Canvas<twUICanvasLibaoXinShou>(twUICanvasTag.Dlg_libaoXinShou),
			Canvas<twUICanvasLibaoChaoZhi>(twUICanvasTag.Dlg_libaoChaoZhi),
			Canvas<twUICanvasLibaoRole>(twUICanvasTag.Dlg_libaoRole),
			Canvas<twUICanvasLibaoScarf>(twUICanvasTag.Dlg_libaoScarf),
			Canvas<twUICanvasLibaoTeHui>(twUICanvasTag.Dlg_libaoTeHui),
			Canvas<twUICanvasLibaoXianShi>(twUICanvasTag.Dlg_libaoXianShi),
			Canvas<twUICanvasLibaoBjVip>(twUICanvasTag.Dlg_libaoBjVip),
		};
		ui.lsStaticWidgtPrefab = new List<twUICanvasBase>();
		ui.lsFloatingWidghtPrefab = new List<twUICanvasBase>();
	}

	// A canvas prefab: the script (with its Canvas and GraphicRaycaster) on a screen-sized root, opened and closed by
	// activation (FadeType iNULL).
	static T Canvas<T>(twUICanvasTag tag) where T : twUICanvasBase
	{
		T c = ViewsBuild.Root<T>(ScreenSize);
		c.CanvasTag = tag;
		return c;
	}

	// An object of the manager's, under it (so it stays with it across scenes).
	static T SceneChild<T>(twUIManager ui, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(ui.transform, false);
		return go.AddComponent<T>();
	}

	// ---- the tables (read from the game's code) ----

	// Children each script looks up by name (InitButtonClick, dictText/dictImage/dictButton keys, transform.Find paths),
	// as "kinds:path" (see ViewsBuild.Entry); a path puts a child in the panel the code shows or hides with it.
	public static readonly Dictionary<Type, string> Names = new Dictionary<Type, string>
	{
		[typeof(twUICanvasLoading)] = "I:ImageProgress I:ImageBar T:TextTipsInfo",
		// the gift buttons sit in panelLibao (shown once the main tutorial is done); Role and XianShi hide their parent;
		// the free video button counts down to the next video
		[typeof(twUICanvasMainHud)] = @"B:btnGetHero B:btnUpgradeHero B:btnToLeft B:btnToRight B:btnDebug B:btnLoginSgin
			B+RemainTime:BtnTimeRemain B:btnGetScarf B+twUIImageRotateEffect:btnTaskNAchievement B:btnStartGame B:btnShowShop
			I:TaskNAchievementAlert I:ImgUpgradeAlert B:panelLibao/btnLibaoTeHui B:panelLibao/btnLibaoBaiJingVip
			B:panelLibao/LibaoRole/btnLibaoRole B:panelLibao/LibaoXianShi/btnLibaoXianShi",
		// the task/achievement and pack/upgrade switches sit in the panels shown with those screens
		[typeof(twUICanvasMainStaticHud)] = @"T:CollectibleCount T:DiamondCount T:SoulStoneCount T:textScore T:Text_Title T:textMainScore
			I:ImgMainScore I:ImgMainScoreBG B:btnBack B:btnSystem B:Pre_Bugy_Button
			B:panelTaskNAchive/btnTask B:panelTaskNAchive/btnAchievement I:panelTaskNAchive/ImageTaskMask
			I:panelTaskNAchive/ImageAchievementMask I:panelTaskNAchive/ImageAhievementAlert
			B:panelShop/btnPurchasPack B:panelShop/btnVirtualUpgrade I:panelShop/ImagePurchasPackMask I:panelShop/ImageVirtualUpgradeMask",
		[typeof(twUICanvasInGameHud)] = "Animator:JaugeImage Animator:JaugeBar Animator:HighScoreExplosion",
		[typeof(twUICanvasFastPurchas)] = "T:TexFPCount T:TextFPPrice T:textFPTitle I:ImageDiamond B:btnFPClose B:btnFPPurchas",
		[typeof(twUICanvasPausing)] = "B:BackButton/btnHome B:SysButton/btnSettings",	// shown once the panels are down
		[typeof(twUICanvasEndGame)] = "T:TimeCounter T:textContinueplayPrice I:ShopDistance_Bright B:btnContinueDiamond B:btnContinueVideo B:btnContinueVideo_android B:btnClose",
		// the task double and speed-up buttons (and the double's texts) sit in the panels the screen shows or hides
		[typeof(twUICanvasHighScore)] = @"twUIEffectTimeLineControl:. B:BtnReturn B:BtnRetry B:btnDoubleCrystal
			T:TextScore T:TextScoreOld T:textScorePlus T:textCrystalGet T:textDiamondGet T:textGameRewardCount1 T:textGameRewardCount2
			T:textGameRewardCount3 T:textRewardCount1 T:textRewardCount2 T:TextTaskUnComplete1 T:TextTaskUnComplete2
			T:taskCountdownTxt T:taskNameTxt1 T:taskNameTxt2
			I:ImgDoubleCrystalActive I:imgGameReward1 I:ImgDoubleCrystalDeActive I:ImageBGPartical I:ImgHero I:ImageNewRecord I:ImageScoreAdd
			I:imgReward1 I:imgReward2 I:ImageTaskFlash1 I:ImageTaskFlash2
			B:TaskDoublePanel/taskRewardDoubleBtn B:TaskDoublePanel/taskRewardDoubleBtn_android B:TaskDoublePanel/taskRewardDoubleBtn_Tutorial
			T:TaskDoublePanel/taskRewardDoubleBtn_Sub_Text T:TaskDoublePanel/textRewardDescribe
			B:TaskQuickenPanel/taskQuickenBtn B:TaskQuickenPanel/taskQuickenBtn_android",
		[typeof(twUICanvasShowScarf)] = @"T:txtScarfName T:txtScarfDesc T:txtScarfInfo_0 T:txtScarfInfo_1 T:txtScarfInfo_2 T:txtScarfInfo_3
			T:txtScarfInfo_4 T:txtScarfInfo_5 B:LibaoScarf/btnLibaoScarf",
		[typeof(twUICanvasGetHero)] = @"T:txtTitleHeroName T:txtHeroname T:txtLevelInfo T:textHeroDesc T:txtskilldes T:textPrice T:TextRmbInfo
			T:textRmbPrice I:ImgCostType I:roleImage I:imgSkill B:btnOK B:btnRmbOK",
		[typeof(twUICanvasUpgradeHero)] = @"T:titleHeroName T:textHeroName T:textLevelInfo T:textSkillDesc T:textScoreAdd_Prev T:textScoreAdd_Cur
			T:textCrystalAdd_Prev T:textCrystalAdd_Cur T:textMagnet_Effect T:txtPrevAddMagnet_Effect T:textCurAddMagnet_Effect T:txtCrystal_Effect
			T:txtPrevAddCrystal_Effect T:txtCurAddCrystal_Effect T:txtWand_Effect T:txtPrevAddWand_Effect T:txtCurWand_Effect T:txtHeart_Effect
			T:txtPrevAddHeart_Effect T:txtCurAddHeart_Effect T:txtWudi_Effect T:txtPrevAddSkillDuratnion T:txtCurAddSkillDuratnion
			T:txtPrevAddSkillCDTime T:txtCurAddSkillCDTime T:upgrade_price T:rmbupgrade_price
			I:imgcost_Dimand I:imgcost_Crystal I:imgNextLvl_Crystal_Effect I:imgCurLvl_Crystal_Effect I:imgNextLvl_Wand_Effect I:imgCurLvl_Wand_Effect
			I:imgNextLvl_Heart_Effect I:imgCurLvl_Heart_Effect I:imgNextLvl_Magnet_Effect I:imgCurLvl_Magnet_Effect I:imgSkill I:ImgHero
			I:PanelSkillTips_Magent I:PanelSkillTips_CrystalBag I:PanelSkillTips_Wand I:PanelSkillTips_HPRecover
			B:PanelMagentEffect B:PanelCrystalBag B:PanelWandEffect B:PanelHeartRecover B:btnUpgrade B:btn_RmbUpgrade",
		// the task list's two scripts live on the canvas itself; the two list panels are switched by path
		[typeof(twUICanvasTaskNAchieve)] = "DailyTasksList+DailyTasksPop:. backgournd/PanelListTask backgournd/PanelListAchieve",
		[typeof(twUICanvasSettings)] = "Animator:. B:btnSound B:btnMusic B:btnAbout B:btnClose B:btnLeaderboard_IOS",
		[typeof(twUICanvasUserSign)] = @"I:Image_Receive1 I:Image_Receive2 I:Image_Receive3 I:Image_Receive4 I:Image_Receive5 I:Image_Receive6
			I:Image_Receive7 B:User_Sign_btnClose B:User_Sign_btnReceive",
		// the title and the buttons sit in the panels ShowTips shows or hides
		[typeof(twUIPopupDlgCommonTips)] = @"T:panelTitle/textTitle T:Textinfo I:ImgShow B:BtnClose
			B:panelButton/btnOK T:panelButton/btnOK/TextbtnOK B:panelButton/btnCancel T:panelButton/btnCancel/textBtnCancel",
		[typeof(twUIPopupDlgPreGameWatchViedo)] = "B:btnClose B:btnWatchViedo B:btnWatchViedo_android",
		[typeof(twUIPopupDlgTaskReward)] = @"T:btnDoubleReceive_Diamond_Text T:Task_Reward_TxtContent T:Task_Reward_Text1 T:Task_Reward_Text2
			I:Task_Reward_Image1 I:Task_Reward_Image2 B:Task_Reward_btnClose B:Task_Reward_btnReceive B:btnDoubleReceive_android B:btnDoubleReceive",
		[typeof(twUIPopupDlgMainTutorialCompleted)] = "B:btnExit",
		[typeof(twUIPopupDlgTutorialLevelCompleted)] = "B:btnReplay B:btnExit",
		[typeof(twUICanvasLibaoXinShou)] = "B:btnPurchas_HB",
		[typeof(twUICanvasLibaoChaoZhi)] = "I:Image_des I:Image_des_HB B:btnClose B:btnClose_HB B:btnPurchas B:btnPurchas_HB",
		[typeof(twUICanvasLibaoRole)] = "I:Image_des I:Image_des_HB B:btnClose B:btnClose_HB B:btnPurchas B:btnPurchas_HB",
		[typeof(twUICanvasLibaoScarf)] = "I:Image_des I:Image_des_HB B:btnClose B:btnClose_HB B:btnPurchas B:btnPurchas_HB",
		[typeof(twUICanvasLibaoTeHui)] = "I:Image_des I:Image_des_HB B:btnClose B:btnClose_HB B:btnPurchas B:btnPurchas_HB",
		[typeof(twUICanvasLibaoXianShi)] = "I:Image_des I:Image_des_HB I:Image_des2 I:Image_des2_HB I:Image_des2_IOS B:btnClose B:btnClose_HB B:btnPurchas B:btnPurchas_HB",
		[typeof(twUICanvasLibaoBjVip)] = "T:TextReceiveInfo I:Image_des I:Image_des_HB B:btnClose B:btnClose_HB B:btnPurchas B:btnPurchas_HB B:btnReceive",
		// widgets
		[typeof(twUIWidgtsScarfItem)] = "T:txtScarfPrice T:txtScarfPriceFree I:imgScarfCheckedbg I:ImgScarfCheckedIcon I:imgPriceType B:btnScarfUsed B:imgScarfIcon B:btnScarfToUse B:btnScarfToBuy",
		[typeof(twUIWidgtVirtualPack)] = "T:Textdesc T:txtPackPrice T:TextTitle T:DiscountText T:DiscountTextbg I:ImgPackIcon I:imgPackPriceType I:DiscountIcon B:btnBuy",
		[typeof(twUIWidgtsAchiveItem)] = @"T:achievementdescription T:ItemName T:txtRewardCount I:Achievement I:Jauge I:ImgReward
			I:Separator3 I:Separator4 I:Separator5 I:Star2 I:Star3 I:Star4 B:BtnDebug B:BtnGetReward",
		[typeof(twUIWidgtsVirtualItem)] = "T:textCostPrice T:TextDescription T:txtCurrentLevelTitle T:txtNextLevelDesc I:imgCostType I:imgItemIcon I:Jauge B:ButtonBuy",
		// tutorial parts: a hint bubble is an Image; its second icon (ToutIngameIcontype.iMove) is the moving arrow
		[typeof(twUIToutorialsShowComp_GRun)] = "I:. twUIImgDynamicArrowEffect:lstoutorialIcons_1",
		[typeof(twUITutorialGroupItem_ProcEffect_FingerAnim)] = "Animator:.",
	};

	// Serialized fields the game's code never reads (or sets itself before reading): not made.
	public static readonly HashSet<string> Skip = new HashSet<string>
	{
		"Item", "HeartPrefab", "UIHeartPrefab", "VirualUpgradeItemOri", "CanvasFastPurchas", "CanvasLibao", "panelTopl", "panelGold",
		"arroweffect", "imggrade1", "txtAward_Crycstal", "txtAward_Diamond", "txtAward_Stone", "selfImg", "selfrect",
	};

	// Lists the code indexes, by field name: how many elements.
	public static readonly Dictionary<string, int> Counts = new Dictionary<string, int>
	{
		["listHearts"] = 10,	// one per heart of the largest MaxHp (twHeartContainer caps it at 10)
		["JaugeSegmentBarres"] = 3,	// indexed by CurrentJaugeLevel - 2, the level stopping at JaugeObjectives.Length - 1 = 4
		["lsShowItem"] = 1,	// the task tracker shows in the first free item
		["lsItems"] = 3,	// crystal, diamond, soul stone (set in Custom)
		["actions"] = 2,	// one hint slot per in-game key tutorial that can be met together
		["lstoutorialIcons"] = 2,	// indexed by ToutIngameIcontype
		["lsobjectPos"] = 8,	// the main-menu pointer's marker for each ToutorialObjectDirection
	};

	// Fields made inside another of the script's objects, by name: the item lists inside the panels the code shows and
	// hides with them.
	public static readonly Dictionary<string, string> Parents = new Dictionary<string, string>
	{
		["PackListParent"] = "PackUIRoot", ["VirualUpgradeListParent"] = "VirualUpgradeUIRoot",
		["AchieveListParent"] = "AchieveUIRoot", ["contentPanel"] = "TaskUIRoot",
	};

	// Lists whose elements the code shows and hides by their parent: each element sits in a holder of its own.
	public static readonly HashSet<string> Held = new HashSet<string> { "actions" };

	// Template fields, by name: made as separate prefab assets (the code instantiates them), with this component
	// (null: the field's own type).
	public static readonly Dictionary<string, Type> Prefabs = new Dictionary<string, Type>
	{
		["ScarfItemPrefab"] = null, ["PackOriItem"] = null, ["AchieveOriItem"] = null, ["ItemSlotPrefab"] = null, ["skillSlotPrefab"] = null,
		["BrokenHeart"] = typeof(Animator), ["RewardPrefab"] = typeof(GameObject),
		["itemGameObject"] = typeof(DailyTasksItem), ["itemDfGameObject"] = typeof(DailyTasksDefaultItem),
	};

	// Values beyond children, by script type.
	public static readonly Dictionary<Type, Action<Component>> Custom = new Dictionary<Type, Action<Component>>
	{
		// the widget tag the canvas files its items under (the code's own fallback when the component is missing)
		[typeof(twUICanvasShowScarf)] = c => ((twUICanvasShowScarf)c).ScarfItemPrefab.WidgtsTag = twUIWidgtsTag.ScarfListItem,
		[typeof(twUICanvasTaskNAchieve)] = c => ((twUICanvasTaskNAchieve)c).AchieveOriItem.WidgtsTag = twUIWidgtsTag.AchiveListItem,
		// UpdateContent checks the three items' currencies in this order
		[typeof(twUIPopupDlgGetCurrencyEffect)] = c =>
		{
			var items = ((twUIPopupDlgGetCurrencyEffect)c).lsItems;
			items[0].type = VirtualCurrency.CurrencyType.Crystal;
			items[1].type = VirtualCurrency.CurrencyType.Diamond;
			items[2].type = VirtualCurrency.CurrencyType.SoulStone;
		},
		// the high score screen's timeline: one item per name the screen switches, on the object it shows
		[typeof(twUIEffectTimeLineControl)] = c =>
		{
			Transform t = c.transform;
			twUICanvasHighScore hs = c.GetComponent<twUICanvasHighScore>();
			var items = new List<TimelineItem>();
			void Item(string name, GameObject go) => items.Add(new TimelineItem { itemname = name, goUIEffect = go });
			Item("ImageNewRecord", ViewsBuild.Node(t, "ImageNewRecord").gameObject);
			Item("ImageScoreAdd", ViewsBuild.Node(t, "ImageScoreAdd").gameObject);
			Item("TaskReward", hs.TaskRewardPanel1);
			Item("TaskReward2", hs.TaskRewardPanel2);
			Item("TaskQuiken", hs.TaskQuickenPanel);
			Item("TaskDouble", hs.TaskDoublePanel);
			((twUIEffectTimeLineControl)c).controlItem = items;
		},
		[typeof(twUICanvasToutorial)] = c => Tutorials.KeyTutorials((twUICanvasToutorial)c),
		[typeof(twUICanvasTutorialGroups)] = c => Tutorials.Groups((twUICanvasTutorialGroups)c),
	};
}
