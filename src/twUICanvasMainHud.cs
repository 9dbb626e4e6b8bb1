/*
 * Drives the main-menu HUD: it binds its named buttons to click handlers, reacts to global game
 * events and opens other canvases, dialogs, ads and offer screens on click. OnInitComplete fills
 * the button and image fields, and every handler below relies on them. OnEnable and OnDisable add
 * and remove the _gEvent subscriptions as a matched pair. Hero-related buttons follow the unlock
 * state in HeroStateManager through OnShowCurrentHero. Offer buttons are shown or hidden from
 * PlayerPrefs flags and tutorial progress, and a list of canvases serves as a last-in, first-out
 * history for back navigation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class twUICanvasMainHud : twUICanvasBase
{
	/// <summary>
	/// Sprite names for the start button: the first is used when the shown hero is unlocked, the
	/// second when it is locked.
	/// </summary>
	const string ImgStarGameEnable = "bd_UI_Button_kaishiyouxi";
	const string ImgStartGameDisable = "bd_UI_Button_kaishiyouxi002";


	private Button	btnViewHero;
	private Button	btnUpgradeHero;
	private Button	btnToLeft;
	private Button	btnToRight;
	private Button	btnGetScarf;
    private Button btnStartGame;
	private Button btnDebug; //send the data for debug
	private Button btnLoginSgin;
    private Button btnTaskDebug;
    private Button btnLibaoTeHui;
    private Button btnLibaoBaiJingVip;
    private Button btnLibaoRole;
    private Button btnLibaoXianShi;
    private HeroDesData herodes;

	private Button	btnShowShop;

    private Button btnTaskNAchievement;
	private Button btnTimeRemain;
	private Image ImgUpgradeAlert;

    public GameObject panelLibao;

    [HideInInspector]
	public Image TaskNAchievementAlert;

	private twUIImageRotateEffect taskImgRoateAnim;

	/// <summary>
	/// Stays false until the first OnMainMenuSceneLoaded, so the tutorial canvas and the network
	/// offer check run only once for this instance.
	/// </summary>
	private bool bToutorialInited = false;

    /// <summary>
    /// Runs once the base canvas is set up: it looks up each button by its name in the hierarchy,
    /// attaches its handler, and fetches the alert images from dictImage.
    /// </summary>
    protected override void OnInitComplete()
    {
        Debug.Log(">>>>twUICanvasMainHud inited!");

        base.OnInitComplete();

		_titlename="主界面";
        InitButtonClick("btnGetHero", ref btnViewHero, OnGetHero);
        InitButtonClick("btnUpgradeHero", ref btnUpgradeHero, OnUpgradeHero);
        InitButtonClick("btnToLeft", ref btnToLeft, OnToLeftClick);
        InitButtonClick("btnToRight", ref btnToRight, OnToRightClick);
		InitButtonClick("btnDebug", ref btnDebug, OnDebugClick);
		InitButtonClick("btnLoginSgin", ref btnLoginSgin, OnLoginSginClick);
        InitButtonClick("btnLibaoTeHui", ref btnLibaoTeHui, OnLibaoTeHuiClick);
        InitButtonClick("btnLibaoBaiJingVip", ref btnLibaoBaiJingVip, OnLibaoBaiJingVipClick);
        InitButtonClick("BtnTimeRemain", ref btnTimeRemain, OnTimeRemainClick);
        InitButtonClick("btnLibaoRole", ref btnLibaoRole, OnLibaoRoleClick);
		InitButtonClick("btnLibaoXianShi", ref btnLibaoXianShi, OnLibaoXianShiClick);
		InitButtonClick("btnGetScarf", ref btnGetScarf, OnGetScarfClick);
        InitButtonClick("btnTaskNAchievement", ref btnTaskNAchievement, OnTaskNAchieveClick);
        InitButtonClick("btnStartGame", ref btnStartGame, OnStartGameClick);
        InitButtonClick("btnShowShop", ref btnShowShop, OnShowShopClick);
        // Expects the task/achievement button to carry the rotate effect; CheckAchivement toggles
        // it to animate the button while a reward is waiting.
        taskImgRoateAnim = btnTaskNAchievement.gameObject.GetComponent<twUIImageRotateEffect>();

        // Both alert images come from the base class's image lookup by name; the rest of the class
        // uses them without a null check.
        dictImage.TryGetValue("TaskNAchievementAlert", out TaskNAchievementAlert);
        dictImage.TryGetValue("ImgUpgradeAlert", out ImgUpgradeAlert);

		// The free-reward (time remain) button, which leads to the video ad, is visible only when
		// the platform type is 1.
		if (_gVariable.PLATFORM_TYPE == 1)
		{
			btnTimeRemain.gameObject.SetActive (true);
		} 
		else 
		{
			btnTimeRemain.gameObject.SetActive (false);

		}
        CheckLiBaoButtons();
        // The debug button is wired up but hidden straight away, so its reset handler runs only if
        // something reactivates it.
        btnDebug.gameObject.SetActive(false);

        // Starts the back-navigation history empty each time the canvas initialises.
        lsBrowsHistory.Clear();
    }

    /// <summary>
    /// After the fade-in ends, it refreshes the hero buttons for the hero on display, puts
    /// main-menu touch input back in main-menu mode, and updates the achievement alert.
    /// </summary>
    public override void FadeInComplete()
    {
        base.FadeInComplete();
        OnShowCurrentHero();
        _gEvent.ChangeMainMenuTouchMode(MainMenuTouch.eTouchMode.MainMenu);

        CheckAchivement();
    }

    public override void BeforeFadeOut()
    {
        base.BeforeFadeOut();
    }

    public override void FadeOutComplete()
    {
        base.FadeOutComplete();
    }

    private void OnAchievementUpdate()
    {
        CheckAchivement();
    }
    /// <summary>
    /// Swaps the alert sprite and turns the rotation effect on when the achievement manager reports
    /// an unclaimed reward, and turns both back off when there is none.
    /// </summary>
    private void CheckAchivement()
    {
        if (Singleton<twAchieveManager>.Instance.HaveNewAchiementReward())
        {
            TaskNAchievementAlert.sprite = SpriteContainer.GetSprite("bd_alert");

            taskImgRoateAnim.enabled = true;
        }
        else
        {
            TaskNAchievementAlert.sprite = SpriteContainer.GetSprite("bd_lvdian");
            taskImgRoateAnim.enabled = false;
        }
    }
    /// <summary>
    /// The offer panel stays hidden until the main tutorial group is marked completed.
    /// </summary>
    public void CheckLiBaoButtons()
    {
        if (!twUICanvasTutorialGroups.GetTutorialGroupKeyCompleted(TutorialGroupTriggerKey.iMainGroupTutorialCompleted))
        {
            panelLibao.SetActive(false);
        }
        else
        {
            panelLibao.SetActive(true);
        }
    }
    /// <summary>
    /// Back-navigation stack: AddBrowseHistory pushes, BrowseHistoryBack pops from the end.
    /// </summary>
    List<twUICanvasBase> lsBrowsHistory = new List<twUICanvasBase>();
    /// <summary>
    /// 浏览历史清除
    /// </summary>
    public void ClearBrowseHistory()
    {
        lsBrowsHistory.Clear();
    }
    /// <summary>
    /// 添加浏览历史
    /// </summary>
    public void AddBrowseHistory(twUICanvasBase canvas)
    {
        lsBrowsHistory.Add(canvas);
    }
    /// <summary>
    /// 根据浏览历史返回上个浏览主界面
    /// </summary>
    public twUICanvasBase BrowseHistoryBack()
    {
        twUICanvasBase canvas = null;
        if (lsBrowsHistory.Count > 0)
        {
            canvas = lsBrowsHistory[lsBrowsHistory.Count - 1];
            lsBrowsHistory.RemoveAt(lsBrowsHistory.Count - 1);
        }
        else
        {
            canvas = this;
        }
        return canvas;
    }

    /// <summary>
    /// True until the first main-menu scene load, which copies the running hero index into the
    /// shown index.
    /// </summary>
    bool bfirstshow = true;
    /// <summary>
    /// Each subscription here has a matching removal in OnDisable, so re-enabling the canvas
    /// doesn't add handlers twice. updateLibo runs on every enable so that offer buttons reflect
    /// purchases made while the HUD was hidden.
    /// </summary>
    private void OnEnable()
    {
        _gEvent.OnUnlockCurrentShowHero += OnUnLockCurrentHero;
        _gEvent.OnMainMenuSceneLoaded += OnMainMenuSceneLoaded;
        _gEvent.OnHeroChangeStart += OnHeroChangeStart;
        _gEvent.OnHeroChangeEnd += OnHeroChangeEnd;
        _gEvent.OnGameStatsLoaded += OnGameStatsLoaded;
        _gEvent.OnAchievementUpdate += OnAchievementUpdate;
        updateLibo();
    }
    private void OnDisable()
    {
        _gEvent.OnUnlockCurrentShowHero -= OnUnLockCurrentHero;
        _gEvent.OnMainMenuSceneLoaded -= OnMainMenuSceneLoaded;
        _gEvent.OnHeroChangeStart -= OnHeroChangeStart;
        _gEvent.OnHeroChangeEnd -= OnHeroChangeEnd;
        _gEvent.OnGameStatsLoaded -= OnGameStatsLoaded;
        _gEvent.OnAchievementUpdate -= OnAchievementUpdate;
    }

    void testClick(GameObject go)
    {
        int i = 1;
    }

    /// <summary>
    /// Each offer button is shown when its PlayerPrefs flag is 0, which is also the default when
    /// the key is missing, and hidden for any other value. The role and limited-time buttons hide
    /// their parent object, while the TeHui button hides only itself.
    /// </summary>
    public void updateLibo()
    {
        var a = PlayerPrefs.GetInt("IsBuyRole", 0);
        if (a == 0)//0显示按钮，1不显示按钮
        {
            btnLibaoRole.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            btnLibaoRole.transform.parent.gameObject.SetActive(false);

        }
        //  特惠礼包
        int Tehui = PlayerPrefs.GetInt("IsBuyTeHui", 0);
        //0显示按钮，1不显示按钮
        if (Tehui == 0)
        {
            btnLibaoTeHui.transform.gameObject.SetActive(true);
        }
        else
        {
            btnLibaoTeHui.transform.gameObject.SetActive(false);

        }
        //限时特惠
        int xianShi = PlayerPrefs.GetInt("IsBuyXianShi", 0);
        //0显示按钮，1不显示按钮
        if (xianShi == 0)
        {
            btnLibaoXianShi.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            btnLibaoXianShi.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// When game stats finish loading, it asks the static HUD to return to the main HUD and
    /// requests the daily-task record.
    /// </summary>
    private void OnGameStatsLoaded()
    {
        Singleton<twUIManager>.instance.MainStaticHud.OnUICommand(null, twUICmd.iBackToMainHud);

        twDailyTasksManager.Instance.getDailyTasksRecord();

    }

    /// <summary>
    /// On the first load only, the displayed hero is reset to the running hero and the achievement
    /// alert is refreshed. The hero buttons are then refreshed on every load.
    /// </summary>
    void OnMainMenuSceneLoaded()

    {
        if (bfirstshow)
        {
            Singleton<HeroStateManager>.instance.CurrentShowHeroIndex = Singleton<HeroStateManager>.instance.CurrentRunHeroIndex;
            CheckAchivement();
            bfirstshow = false;
        }

        OnShowCurrentHero();

        if (!bToutorialInited)
        {
            // Tells the tutorial canvas that this HUD is showing, once per instance, and then
            // checks whether the network offer popup is due.
            _gEvent.ToutorialCanvasShowChanged(this, true);
            bToutorialInited = true;
            updataNetWork();
        }
    }

    /// <summary>
    /// Shows the main-screen offer only when the network load flag is set and the main-menu HUD
    /// canvas is active, so it doesn't pop over other screens.
    /// </summary>
    public void updataNetWork()
    {
        //同样在主界面(主界面时singleton)，网络请求成功，弹出礼包界面
        if (BwsManager.Instance.isNetworkLoad &&
            twUICanvasBase.GetCanvasByTag(twUICanvasTag.MainMenuHud).gameObject.activeSelf)
        {
            Libao.show(Libao.LibaoByScreenName.MainScreenByIn);
        }
    } 

    /// <summary>
    /// Locks navigation, scarf and start while the hero switch animation runs. Handlers check
    /// Button.enabled themselves, so disabled buttons ignore clicks. The view and upgrade buttons
    /// are touched only when visible.
    /// </summary>
    private void OnHeroChangeStart()
    {
        btnToLeft.enabled = false;
        btnToRight.enabled = false;
		btnGetScarf.enabled = false;
        btnStartGame.enabled = false;
        if (btnViewHero.gameObject.activeSelf)
        {
            btnViewHero.enabled = false;
        }

        if (btnUpgradeHero.gameObject.activeSelf)
        {
            btnUpgradeHero.enabled = false;
        }
    }

    /// <summary>
    /// Start isn't re-enabled directly here: OnShowCurrentHero decides it from the unlock state of
    /// the new hero. It runs before the activeSelf checks, so those checks see which of the view
    /// and upgrade buttons it has just made visible.
    /// </summary>
    private void OnHeroChangeEnd()
    {
        btnToLeft.enabled = true;
        btnToRight.enabled = true;
		btnGetScarf.enabled = true;

        OnShowCurrentHero();

        if (btnViewHero.gameObject.activeSelf)
        {
            btnViewHero.enabled = true;
        }

        if (btnUpgradeHero.gameObject.activeSelf)
        {
            btnUpgradeHero.enabled = true;
        }
    }

    /// <summary>
    /// Runs when the displayed hero is unlocked. It switches from the view-hero button to the
    /// upgrade button, enables start with the enabled sprite, and makes the shown hero the one that
    /// will run. The upgrade alert isn't updated here.
    /// </summary>
    private void OnUnLockCurrentHero()
    {
        btnViewHero.gameObject.SetActive(false);
        btnViewHero.enabled = false;

        btnUpgradeHero.gameObject.SetActive(true);
        btnUpgradeHero.enabled = true;

        btnStartGame.enabled = true;

        btnStartGame.image.sprite = SpriteContainer.GetSprite(ImgStarGameEnable);

        Singleton<HeroStateManager>.Instance.CurrentRunHeroIndex = Singleton<HeroStateManager>.Instance.CurrentShowHeroIndex;

    }

    /// <summary>
    /// Sets up the buttons for the displayed hero. Unlocked: upgrade visible, start enabled, the
    /// run index follows the shown index, and the upgrade alert reflects HeroCanUpgrade. Locked:
    /// view-hero visible, start disabled with the disabled sprite, and the run index is left
    /// unchanged.
    /// </summary>
    private void OnShowCurrentHero()
    {
        bool bUnlocked = Singleton<HeroStateManager>.Instance.CurrentShowHeroUnlocked;
        if (bUnlocked)
        {
            btnViewHero.gameObject.SetActive(false);

            btnUpgradeHero.gameObject.SetActive(true);
            btnUpgradeHero.enabled = true;

            btnStartGame.enabled = true;

            btnStartGame.image.sprite = SpriteContainer.GetSprite(ImgStarGameEnable);

            Singleton<HeroStateManager>.Instance.CurrentRunHeroIndex = Singleton<HeroStateManager>.Instance.CurrentShowHeroIndex;

            ImgUpgradeAlert.gameObject.SetActive(Singleton<HeroStateManager>.Instance.HeroCanUpgrade(Singleton<HeroStateManager>.Instance.CurrentShowHeroIndex));
        }
        else
        {
            btnViewHero.gameObject.SetActive(true);

            btnUpgradeHero.gameObject.SetActive(false);
            

            btnViewHero.enabled = true;

            btnStartGame.enabled = false;

            btnStartGame.image.sprite = SpriteContainer.GetSprite(ImgStartGameDisable);
        }
    }

    /// <summary>
    /// Every handler compares the sender with its own button and checks that button's enabled flag,
    /// so clicks during a hero change or from another object do nothing. Here the shop offer popup
    /// is requested before the shop canvas opens and the interstitial ad is shown.
    /// </summary>
    private void OnShowShopClick(GameObject go)
    {
        if (go == btnShowShop.gameObject
            && btnShowShop.enabled)
        {
            Libao.show(Libao.LibaoByScreenName.ShopScreen);

            twAnalyticsManager.AnalyticsEvent(twAnalyticsTag.shop, new Dictionary<string, object>()
            {
                {"MainMenu_ClickShop","1"}
            });

            Singleton<twUIManager>.Instance.OnCanvasCmd(this, twUICmd.iShowShop);

            SoundManager.GetSoundManager().PlayMenuTransition();

            AdsManager.Instance.ShowGeneralInterstitial(showWithCp: cpAdsMode.ShopScreen);
        }
    }

    /// <summary>
    /// A click that fails the check, for example on a locked hero whose start button was disabled
    /// by OnShowCurrentHero, goes to the else branch and shows a tip dialog instead of starting.
    /// </summary>
    private void OnStartGameClick(GameObject go)
    {
        if (go == btnStartGame.gameObject
    && btnStartGame.enabled)
        {
            Singleton<twUIManager>.Instance.toutorialCanvas.UpdateProgress(ToutorialTriggerKey.iPlaybtn);

            Singleton<twUIManager>.Instance.OnCanvasCmd(this, twUICmd.iMainMenuStartGame);
            _gEvent.StartGame();

            // Calls StartGameProc by name after 1.5 seconds, so renaming that method breaks the
            // start without any compile error.
            Invoke("StartGameProc", 1.5f);

            twAnalyticsManager.AnalyticsEvent(twAnalyticsTag.BdPlayer, new Dictionary<string, object>()
                    {
                        { "MainMenu_StartGame","1"}
                    });

            twAnalyticsManager.AnalyticsEvent(twAnalyticsTag.BdLevel, new Dictionary<string, object>()
                    {
                        { "MainMenu_StartGame","1"}
                    });

            // This extra event is logged only in the window after the tutorial level is completed
            // and before the first-task double reward is completed.
            if (twUICanvasTutorialGroups.GetTutorialGroupKeyCompleted(TutorialGroupTriggerKey.iTutorialLevelCompleted) &&
                !twUICanvasTutorialGroups.GetTutorialGroupKeyCompleted(TutorialGroupTriggerKey.iFirstTaskDoubleReward))
            {
                twAnalyticsManager.AnalyticsEvent(twAnalyticsTag.BdLevel, new Dictionary<string, object>()
                {
                    { "TutorailTask_StartGame","1"}
                });
            }

            twAnalyticsManager.AnalyticsEvent(twAnalyticsTag.BdLevel, new Dictionary<string, object>()
                {
                    { "MainMenu_StartGame","1"}
                });

            //开始游戏的时候播放游戏背景音乐
            SoundManager.GetSoundManager().BdPlayStartGame();

        }
        else
        {
            twAnalyticsManager.AnalyticsEvent(twAnalyticsTag.BdPlayer, new Dictionary<string, object>()
                    {
                        { "MainMenu_StartGame_Void","1"}
                    });

            Singleton<twUIManager>.Instance.ShowTips(null, bSubMsg: true,
                 title: "提 示", subMsg: "请先获得该角色",
                 bShowTombstone: false, tombstonePath: string.Empty,
                 bShowOkBtn: true, textOkInfo: "确定",
                 okFunc: null,
                 infoAnchor: TextAnchor.MiddleCenter);
            SoundManager.GetSoundManager().PlayClics();
        }
    }

    /// <summary>
    /// Runs after the delay: it fades in the in-game HUD and asks the game manager to move from the
    /// title to gameplay.
    /// </summary>
    void StartGameProc()
    {
        twUITweener.CanvasFadeIn(Singleton<twUIManager>.Instance.InGameHud, null);

        twGameManager.GetGameManager().FromTitleToGame();
    }

    private void OnTaskNAchieveClick(GameObject go)
    {
        if (go == btnTaskNAchievement.gameObject
            && btnTaskNAchievement.enabled)
        {
            Singleton<twUIManager>.Instance.OnCanvasCmd(this, twUICmd.iShowTaskNAhievement);
            SoundManager.GetSoundManager().PlayMenuTransition();

            AdsManager.Instance.ShowGeneralInterstitial(showWithCp: cpAdsMode.TaskScreen);
            twAnalyticsManager.AnalyticsEvent(twAnalyticsTag.BdLevel, new Dictionary<string, object>()
                {
                    { "Task_Click","1"}
                });
            // The tutorial task click is logged only after the first-task double reward is
            // completed and before the first-task refresh is completed.
            if (twUICanvasTutorialGroups.GetTutorialGroupKeyCompleted(TutorialGroupTriggerKey.iFirstTaskDoubleReward) &&
                !twUICanvasTutorialGroups.GetTutorialGroupKeyCompleted(TutorialGroupTriggerKey.iFirstTaskRefresh))
            {
                twAnalyticsManager.AnalyticsEvent(twAnalyticsTag.BdLevel, new Dictionary<string, object>()
                {
                    { "TutorailTask_Click","1"}
                });
            }
        }
    }

    private void OnToLeftClick(GameObject go)
    {
        if (go == btnToLeft.gameObject
            && btnToLeft.enabled)
        {

            twAnalyticsManager.AnalyticsEvent(twAnalyticsTag.BdLevel, new Dictionary<string, object>()
                    {
                        { "MainMenu_LeftClick","1"}
                    });
            
            // Passing true moves the shown hero to the left. The hero change events then lock and
            // unlock the buttons around the switch.
            Singleton<twUIManager>.instance.OnHeroShowChange(true);

            // Until the main tutorial reward is completed, a left click also schedules the
            // tutorial reward popup.
            if (!twUICanvasTutorialGroups.GetTutorialGroupKeyCompleted(TutorialGroupTriggerKey.iMainTutoRewardCompleted))
            {
                StartCoroutine(PopTutorialRewardProc());
            }

            SoundManager.GetSoundManager().PlayClics();
        }
    }

    /// <summary>
    /// 获取主界面新手礼包
    /// </summary>
    /// <returns></returns>
    IEnumerator PopTutorialRewardProc()
    {
        yield return new WaitForSeconds(1.5f);

        Singleton<twUIManager>.Instance.ShowPopupDlg(null,  twUICanvasTag.Dlg_MainTutorialReward);

        yield return null;
    }

    private void OnToRightClick(GameObject go)
    {
        if (go == btnToRight.gameObject
            && btnToRight.enabled)
        {
            twAnalyticsManager.AnalyticsEvent(twAnalyticsTag.BdLevel, new Dictionary<string, object>()
                    {
                        { "MainMenu_RightClick","1"}
                    });

            // Passing false moves the shown hero to the right.
            Singleton<twUIManager>.instance.OnHeroShowChange(false);
            SoundManager.GetSoundManager().PlayClics();
        }
    }

	/// <summary>
	/// Resets local progress: all PlayerPrefs keys are deleted, then game progress and the save
	/// file are cleared, and finally the main tutorial group is marked completed, which
	/// CheckLiBaoButtons uses to show the offer panel.
	/// </summary>
	void OnDebugClick(GameObject go)
	{
		if (go == btnDebug.gameObject
			&& btnDebug.enabled) {

            PlayerPrefs.SetInt("IsBuyRole", 0);
            PlayerPrefs.SetInt("IsBuyScarf", 0);
            PlayerPrefs.SetInt("IsBuyXianShi", 0);
            PlayerPrefs.SetInt("BuyXinShouCount", 0);

            PlayerPrefs.SetInt("SignRewardCount", 0);

            PlayerPrefs.SetString("UserRewardPriceHalveDateTime", "0");
            PlayerPrefs.SetString("UserSignSuccessDateTime", "0");

            PlayerPrefs.SetInt("IsBuyBjVip", 0);
            PlayerPrefs.SetString("UserBuyBjVipDateTime", "0");
            PlayerPrefs.SetString("UserRewardBjVipDateTime", "0");

            PlayerPrefs.DeleteAll();
            twGameProgress.DeleteAll();

            twGameManager.GetGameManager().GameStats.ResetSaveFile();

            //新手礼包重置
            twUICanvasTutorialGroups.SetTutorialGroupKeyCompleted(TutorialGroupTriggerKey.iMainGroupTutorialCompleted, true);
        };
	}
    /// <summary>
    /// Unlike most handlers, this one and the TeHui, BaiJingVip and XianShi handlers don't check
    /// the sender or the enabled flag before opening their dialog.
    /// </summary>
    void OnLoginSginClick(GameObject go)
    {
        //显示用户签到界面
        Singleton<twUIManager>.Instance.CallCavasAction(twUICanvasTag.Dlg_User_Sign, string.Empty, string.Empty, null);
        SoundManager.GetSoundManager().PlayMenuTransition();

    }
    void OnLibaoTeHuiClick(GameObject go)
    {
        //显示特惠页面
        Singleton<twUIManager>.Instance.CallCavasAction(twUICanvasTag.Dlg_libaoTeHui, string.Empty, string.Empty, null);
        SoundManager.GetSoundManager().PlayMenuTransition();
        twAnalyticsManager.AnalyticsEvent(twAnalyticsTag.BdPlayer, new Dictionary<string, object>()
                    {
                        { "Libao_Tehui_Click","1"}
                    });
    }
    void OnLibaoBaiJingVipClick(GameObject go)
    {
        //显示白金界面
        Singleton<twUIManager>.Instance.CallCavasAction(twUICanvasTag.Dlg_libaoBjVip, string.Empty, string.Empty, null);
        SoundManager.GetSoundManager().PlayMenuTransition();
        twAnalyticsManager.AnalyticsEvent(twAnalyticsTag.BdPlayer, new Dictionary<string, object>()
                    {
                        { "Libao_VIP_Click","1"}
                    });
    }
    void OnTaskDebugClick(GameObject go)
    {
        if (go == btnTaskDebug.gameObject
            && btnTaskDebug.enabled)
        {
            Singleton<twUIManager>.Instance.OnCanvasCmd(this, twUICmd.iTaskDebug);
        }
    }

    /// <summary>
    /// Logs the click. The second event is logged only once the main tutorial group is completed.
    /// It then plays a video ad, and the reward is handled in HandleShowResult.
    /// </summary>
    void OnTimeRemainClick(GameObject go)
    {
        if(go==btnTimeRemain.gameObject&&btnTimeRemain.enabled)
        {
            twAnalyticsManager.AnalyticsEvent(twAnalyticsTag.ads, new Dictionary<string, object>()
                    {
                        { "MainMenu_FreeCrystal","1"}
                    });
            if (twUICanvasTutorialGroups.GetTutorialGroupKeyCompleted(TutorialGroupTriggerKey.iMainGroupTutorialCompleted))
            {
                twAnalyticsManager.AnalyticsEvent(twAnalyticsTag.BdLevel, new Dictionary<string, object>()
                    {
                        { "MainMenu_FreeCrystal_2","1"}
                    });

            }
            AdsManager.Instance.ShowVideoAd(HandleShowResult);
            SoundManager.GetSoundManager().PlayMenuTransition();
        }
    }
    /// <summary>
    /// Opens the role offer dialog with the LibaoRole argument. Its button's visibility comes from
    /// the IsBuyRole flag in updateLibo.
    /// </summary>
    void OnLibaoRoleClick(GameObject go)
    {
        if (go == btnLibaoRole.gameObject&&btnLibaoRole.enabled)
        {
            Singleton<twUIManager>.Instance.CallCavasAction(twUICanvasTag.Dlg_libaoRole, "LibaoRole", string.Empty, null);
            SoundManager.GetSoundManager().PlayMenuTransition();
            twAnalyticsManager.AnalyticsEvent(twAnalyticsTag.BdPlayer, new Dictionary<string, object>()
                    {
                        { "Libao_Juese_Click","1"}
                    });
        }
    }
	void OnLibaoXianShiClick(GameObject go)
	{
		//显示限时页面
		Singleton<twUIManager>.Instance.CallCavasAction(twUICanvasTag.Dlg_libaoXianShi, "LibaoXianShi", string.Empty, null);
		SoundManager.GetSoundManager().PlayMenuTransition();
		twAnalyticsManager.AnalyticsEvent(twAnalyticsTag.BdPlayer, new Dictionary<string, object>()
			{
				{ "Libao_Xianshi_Click","1"}
			});
	}
	/// <summary>
	/// Only a successful result grants anything. The reward's value and name come from AdsManager
	/// and are shown in a tip dialog; then the amount is added to the currency mapped by
	/// ChangeCurrencyType.
	/// </summary>
	void HandleShowResult(bool result)
    {
        Debug.Log("视频播放的结果.result=" + result);
        if (result == true)
        {
            AdLibao libao = AdsManager.Instance.GetLibaoInfo();

            Singleton<twUIManager>.Instance.ShowTips(null, bSubMsg: true,
                        title: "提 示", subMsg: "恭喜您获得" + libao.value + libao.name,
                        bShowTombstone: false, tombstonePath: string.Empty,
                        bShowOkBtn: true, textOkInfo: "确定",
                        okFunc: null,
                        infoAnchor: TextAnchor.MiddleCenter);
            VirtualCurrency.AddCurrency(ChangeCurrencyType(libao.type),libao.value);
            SoundManager.GetSoundManager().PlayCoinPicked();
        }


    }
    /// <summary>
    /// Maps the ad reward type to the matching virtual currency. Any type other than Crystal,
    /// Diamond or SoulStone maps to Unkown.
    /// </summary>
    VirtualCurrency.CurrencyType ChangeCurrencyType(AdCurrencyType type)
    {
        if (type == AdCurrencyType.Crystal)
        {
            return VirtualCurrency.CurrencyType.Crystal;
        }
        else if (type == AdCurrencyType.Diamond)
        {
            return VirtualCurrency.CurrencyType.Diamond;
        }
        else if (type == AdCurrencyType.SoulStone)
        {
            return VirtualCurrency.CurrencyType.SoulStone;
        }
        else
        {
            return VirtualCurrency.CurrencyType.Unkown;
        }
       
    }

    /// <summary>
    /// The view-hero button is visible only for locked heroes, and it opens the get-hero canvas.
    /// </summary>
    private void OnGetHero(GameObject go)
	{
        if (go == btnViewHero.gameObject
            && btnViewHero.enabled)
        {
            Singleton<twUIManager>.Instance.OnCanvasCmd(this, twUICmd.iShowGetHero);
            SoundManager.GetSoundManager().PlayMenuTransition();
        }
	}

	/// <summary>
	/// Upgrade is visible only for unlocked heroes. It advances the upgrade tutorial step before
	/// opening the upgrade canvas.
	/// </summary>
	private void OnUpgradeHero(GameObject go)
	{
		if (go == btnUpgradeHero.gameObject
			&& btnUpgradeHero.enabled) {
            twAnalyticsManager.AnalyticsEvent(twAnalyticsTag.BdLevel, new Dictionary<string, object>()
                    {
                        { "MainMenu_UpgradeClick","1"}
                    });

            Singleton<twUIManager>.Instance.toutorialCanvas.UpdateProgress(ToutorialTriggerKey.iUpgradeHeroBtn);
            Singleton<twUIManager>.Instance.OnCanvasCmd(this, twUICmd.iUpgradeHero);
            SoundManager.GetSoundManager().PlayMenuTransition();
        };
	}

	/// <summary>
	/// Advances the scarf tutorial step, opens the scarf canvas, shows the scarf interstitial, and
	/// logs the click.
	/// </summary>
	private void OnGetScarfClick(GameObject go)
	{
		if (go == btnGetScarf.gameObject
			&& btnGetScarf.enabled)
        {

             Singleton<twUIManager>.Instance.toutorialCanvas.UpdateProgress(ToutorialTriggerKey.iScarfBtn);

            Singleton<twUIManager>.Instance.OnCanvasCmd(this, twUICmd.iGetScarf);

            SoundManager.GetSoundManager().PlayMenuTransition();

            AdsManager.Instance.ShowGeneralInterstitial(showWithCp: cpAdsMode.ScarfScreen);



            twAnalyticsManager.AnalyticsEvent(twAnalyticsTag.BdPlayer, new Dictionary<string, object>()
                    {
                        { "MainMenu_Scarf","1"}
                    });
		};
	}

    /// <summary>
    /// Base back handling runs first. On Android it calls CallAppExit on the current Unity player
    /// activity. Elsewhere it asks for confirmation and calls Application.Quit only when OK is
    /// pressed. Any exception is logged and not rethrown, so a failed Java call doesn't escape
    /// OnBack.
    /// </summary>
    protected override void OnBack()
    {
        base.OnBack();
        try
        {

            //android返回键强制系统退出应用
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass jc1 = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject jo1 = jc1.GetStatic<AndroidJavaObject>("currentActivity");
                jo1.Call("CallAppExit");
            }
            else
            {
                Singleton<twUIManager>.Instance.ShowTips(this, bSubMsg: true,
            title: "退出游戏？", subMsg: "您确认要退出游戏吗？",
            bShowTombstone: true, tombstonePath: "Tomb__0006_tombstone",
              textOkInfo: "确认退出",
              textCancelInfo: "取消返回",
              okFunc: (bool bOK) =>
              {
                  if (bOK)
                  {
                      Application.Quit();
                  }
              });
                
            }
            
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.Message + ";" + e.StackTrace);
        }
    }
}
