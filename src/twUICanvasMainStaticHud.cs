/*
 * Main-menu HUD: it keeps the crystal, diamond and soul-stone counters matched to the virtual
 * currency, and it rearranges its panels, title and back/system buttons according to which canvas
 * sends it a command. OnInitComplete binds the text, image and button references by name from the
 * base class dictionaries. The event handlers that OnEnable subscribes use those references with
 * no null checks. Bottom-bar tab clicks send a command to the UI manager and switch a pair of mask
 * images. OnUICommand shows or hides panels according to the command and the sender's tag, and
 * ShowTitle switches the top bar between the best-score display and a plain text title.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class twUICanvasMainStaticHud : twUICanvasBase
{
	#region node

	/// <summary>
	/// Made visible by iShowTaskNAhievement and hidden again when a TaskNAchieve canvas sends a
	/// back-to-main command.
	/// </summary>
	public GameObject panelTaskNAchive;
	/// <summary>
	/// Made visible by iShowShop and hidden again when a ShowShop canvas sends a back-to-main
	/// command.
	/// </summary>
	public GameObject panelShop;

    public GameObject panelTopl;//顶部栏
    public GameObject panelBottom;//底部栏
    public GameObject panelFlag;//分数条
    public GameObject panelScore;//成绩条
    public GameObject panelGold;//金币
    public RectTransform TransDiamond;//钻石位置

    /// <summary>
    /// Bound by name in OnInitComplete; every click handler also checks that the clicked object is
    /// its own button and that the Button component is enabled, so disabling a button blocks its
    /// handler.
    /// </summary>
    Button btnViewTask;
    Button btnViewAchieve;
    Button btnPurchasPack;
    Button btnVirtualUpgrade;
    Button Pre_Bugy_Button;//购买钻石
    Button btnBack;//退出按钮
    Button btnSystem;//系统按钮

    Text textMainScore;//最高分
    Text CollectibleCount;//金币数
    Text DiamondCount;//钻石数
    Text SoulStoneCount;//灵魂石数
    Text textScore;//分数
    Text Text_Title;//排行榜，商店文字。
    Image ImgMainScore;//分图片
    Image ImgMainScoreBG;//分图片
    /// <summary>
    /// Each pair (task/achievement, pack/upgrade) works as a selected-tab highlight: a tab click
    /// turns its own mask on and the other mask of the pair off.
    /// </summary>
    Image ImageTaskMask;
    Image ImageAchievementMask;
    Image ImagePurchasPackMask;
    Image ImageVirtualUpgradeMask;
    /// <summary>
    /// Visible only when the achievement manager reports an unclaimed achievement reward.
    /// </summary>
    Image ImageAhievementAlert;

	#endregion 

    /// <summary>
    /// TryGetValue leaves a field null when its key is absent, and the code below dereferences
    /// these fields without checks, so every key named here must exist in the canvas.
    /// </summary>
    protected override void OnInitComplete()
    {
        base.OnInitComplete();
        dictText.TryGetValue("CollectibleCount", out CollectibleCount);
        dictText.TryGetValue("DiamondCount", out DiamondCount);
        dictText.TryGetValue("SoulStoneCount", out SoulStoneCount);
        dictText.TryGetValue("textScore", out textScore);
        InitButtonClick("btnBack", ref btnBack, OnBackClick);
        InitButtonClick("btnSystem", ref btnSystem, OnSystemClick);
        InitButtonClick("btnTask", ref btnViewTask, OnViewTaskClick);
        InitButtonClick("btnAchievement", ref btnViewAchieve, OnViewAchieveClick);
        InitButtonClick("btnPurchasPack", ref btnPurchasPack, OnViewPackClick);
        InitButtonClick("btnVirtualUpgrade", ref btnVirtualUpgrade, OnViewVGClick);
        InitButtonClick("Pre_Bugy_Button", ref Pre_Bugy_Button, OnBuyButtonClick);

		dictText.TryGetValue("Text_Title", out Text_Title);
        dictText.TryGetValue("textMainScore", out textMainScore);
        dictImage.TryGetValue("ImgMainScore", out ImgMainScore);
        dictImage.TryGetValue("ImgMainScoreBG", out ImgMainScoreBG);

        dictImage.TryGetValue("ImageTaskMask", out ImageTaskMask);
        dictImage.TryGetValue("ImageAchievementMask", out ImageAchievementMask);
        dictImage.TryGetValue("ImagePurchasPackMask", out ImagePurchasPackMask);
        dictImage.TryGetValue("ImageVirtualUpgradeMask", out ImageVirtualUpgradeMask);
        dictImage.TryGetValue("ImageAhievementAlert", out ImageAhievementAlert);




        // All three panels start hidden and are revealed only by OnUICommand.
        panelTaskNAchive.SetActive(false);
        panelShop.SetActive(false);
        panelBottom.SetActive(false);
    }

    /// <summary>
    /// Counters are refreshed here as well as on CurrencyChanged, because changes made while this
    /// HUD was disabled raise no handler here.
    /// </summary>
    void OnEnable()
	{
		// 订阅事件
		_gEvent.OnHeroChangeStart += OnHeroChangeStart;
		_gEvent.OnHeroChangeEnd += OnHeroChangeEnd;
        VirtualCurrency.CurrencyChanged += OnCurrencyChanged;
		_gEvent.OnMainMenuSceneLoaded += OnMainMenuSceneLoaded;
		_gEvent.OnAchievementUpdate += OnAchievementUpdate;
        CollectibleCount.text = VirtualCurrency.GetCrystalNum().ToString();
        DiamondCount.text = VirtualCurrency.GetDiamondNum().ToString();
        SoulStoneCount.text = VirtualCurrency.GetSoulStoneNum().ToString();
    }

    /// <summary>
    /// Mirrors every subscription in OnEnable; a missing -= would make a handler run twice after
    /// the HUD is re-enabled.
    /// </summary>
    void OnDisable()
	{
		// 取消订阅事件
		_gEvent.OnHeroChangeStart -= OnHeroChangeStart;
		_gEvent.OnHeroChangeEnd -= OnHeroChangeEnd;
        _gEvent.OnMainMenuSceneLoaded -= OnMainMenuSceneLoaded;
		VirtualCurrency.CurrencyChanged -=OnCurrencyChanged;
		_gEvent.OnAchievementUpdate -= OnAchievementUpdate;
	}

	/// <summary>
	/// Re-reads all three balances, whichever one changed.
	/// </summary>
	void OnCurrencyChanged()
	{
        CollectibleCount.text = VirtualCurrency.GetCrystalNum().ToString();
        DiamondCount.text = VirtualCurrency.GetDiamondNum().ToString();
        SoulStoneCount.text = VirtualCurrency.GetSoulStoneNum().ToString();
    }

	//设置不可点击提示
	void OnHeroChangeStart()
	{
		// Turning off the Button components makes OnBackClick and OnSystemClick ignore clicks
		// until OnHeroChangeEnd re-enables them.
		btnBack.enabled = false;
		btnSystem.enabled = false;
	}

	/// <summary>
	/// The alert is refreshed only while the task/achievement canvas is current; otherwise it is
	/// refreshed when iShowTaskNAhievement opens that canvas.
	/// </summary>
	void OnAchievementUpdate(){
		if(Singleton<twUIManager>.Instance.CurrentCanvas != null)
		{
			if(Singleton<twUIManager>.Instance.CurrentCanvas.CanvasTag == twUICanvasTag.TaskNAchieve)
			{
				ImageAhievementAlert.gameObject.SetActive(Singleton<twAchieveManager>.Instance.HaveNewAchiementReward());
			}
		}
	}
		
	//设置回复显示
	void OnHeroChangeEnd()
	{
		btnBack.enabled = true;
		btnSystem.enabled = true;
	}

	/// <summary>
	/// With bShowScore true and bBackToMain false, this shows the best score, hides the back button
	/// and shows the system button.
	/// </summary>
	void OnMainMenuSceneLoaded()
	{
		ShowTitle(true, string.Empty, false);
        CollectibleCount.text = VirtualCurrency.GetCrystalNum().ToString();
        DiamondCount.text = VirtualCurrency.GetDiamondNum().ToString();
        SoulStoneCount.text = VirtualCurrency.GetSoulStoneNum().ToString();
    }
    
	/// <summary>
	/// Any open canvas is closed first: the HUD is reset as if that canvas had gone back to main,
	/// the canvas fades out and CurrentCanvas is cleared. Only then is the shop requested, with a
	/// null sender.
	/// </summary>
	void OnBuyButtonClick(GameObject go)
	{
		if(go == Pre_Bugy_Button.gameObject && Pre_Bugy_Button.enabled)
		{
            if (Singleton<twUIManager>.instance.CurrentCanvas != null)
            {
				OnUICommand (Singleton<twUIManager>.instance.CurrentCanvas, twUICmd.iBackToMainHud);
                twUITweener.CanvasFadeOut(Singleton<twUIManager>.instance.CurrentCanvas, null);
                Singleton<twUIManager>.instance.CurrentCanvas = null;
            }

            Singleton<twUIManager>.Instance.OnCanvasCmd(null, twUICmd.iShowShop);
            SoundManager.GetSoundManager().PlayMenuTransition();
        }
	}
	/// <summary>
	/// Asks the manager for the pack sub-panel and highlights the pack tab.
	/// </summary>
	void OnViewPackClick(GameObject go)
	{
		if(go == btnPurchasPack.gameObject && btnPurchasPack.enabled)
		{
			Singleton<twUIManager>.Instance.OnCanvasCmd(this, twUICmd.iSubVirtualPackPanel);
            SoundManager.GetSoundManager().PlayClics();

            ImagePurchasPackMask.gameObject.SetActive(true);
            ImageVirtualUpgradeMask.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Asks the manager for the upgrade sub-panel and highlights the upgrade tab.
	/// </summary>
	void OnViewVGClick(GameObject go)
	{
		if(go == btnVirtualUpgrade.gameObject && btnVirtualUpgrade.enabled)
		{
			Singleton<twUIManager>.Instance.OnCanvasCmd(this, twUICmd.iSubVirtualUpgradePanel);
            SoundManager.GetSoundManager().PlayClics();

            ImagePurchasPackMask.gameObject.SetActive(false);
            ImageVirtualUpgradeMask.gameObject.SetActive(true);
		}
	}

    /// <summary>
    /// Asks the manager for the task list and highlights the task tab. iShowTaskNAhievement also
    /// calls it to open that list by default.
    /// </summary>
    void OnViewTaskClick(GameObject go)
	{
		if(go == btnViewTask.gameObject && btnViewTask.enabled)
		{
			Singleton<twUIManager>.Instance.OnCanvasCmd(this, twUICmd.iSubTaskPanle);
            SoundManager.GetSoundManager().PlayClics();
            ImageTaskMask.gameObject.SetActive(true);
            ImageAchievementMask.gameObject.SetActive(false);
        }
	}

    /// <summary>
    /// Asks the manager for the achievement list and highlights the achievement tab.
    /// </summary>
    void OnViewAchieveClick(GameObject go)
	{
		if(go == btnViewAchieve.gameObject && btnViewAchieve.enabled)
		{
			Singleton<twUIManager>.Instance.OnCanvasCmd(this, twUICmd.iSubAhievementPanle);
            SoundManager.GetSoundManager().PlayClics();

			ImageTaskMask.gameObject.SetActive(false);
            ImageAchievementMask.gameObject.SetActive(true);
		}
	}

    /// <summary>
    /// Returns to the main HUD, then passes the back-from-main screen name to Libao.show.
    /// </summary>
    void OnBackClick(GameObject go)
	{
		if(go == btnBack.gameObject && btnBack.enabled)
		{
            Singleton<twUIManager>.Instance.OnCanvasCmd(this, twUICmd.iBackToMainHud);
		    SoundManager.GetSoundManager().PlayClics();

		    //判断是否开启礼包
		    Libao.show(Libao.LibaoByScreenName.MainScreenByBack);

        }
	}


    /// <summary>
    /// Opens the settings dialog through the manager by tag, action name and argument 0.
    /// </summary>
    void OnSystemClick(GameObject go)
	{
		if(go == btnSystem.gameObject && btnSystem.enabled)
		{
            Singleton<twUIManager>.Instance.CallCavasAction(twUICanvasTag.Dlg_Settings, "UISetting", 0);
            SoundManager.GetSoundManager().PlayMenuTransition();
        }
	}

    /// <summary>
    /// Shows the all-time best score from the game manager's stats; ShowTitle calls it whenever the
    /// score title is shown.
    /// </summary>
    public void UpdateCurrentScore()
    {
		textMainScore.text = twGameManager.GetGameManager().GameStats.GlobalMaxScore.ToString();
    }

    public void OnMainMenuHudPartChange(twUICanvasTag tag, bool bFadeIn)
    {
        switch(tag)
        {
            case twUICanvasTag.MainMenuHud:
				break;
            case twUICanvasTag.ShowShop:
				break;
            case twUICanvasTag.GetHero:
				break;
            case twUICanvasTag.TaskNAchieve:
                break;
            case twUICanvasTag.HeroUpgrade:
				break;
			default:
                break;
        }
    }


    /// <summary>
    /// Rearranges the HUD for a command sent by canvasSend. Only the back-to-main branch checks
    /// canvasSend for null; the other branches that read canvasSend (Title, transform,
    /// GetComponent) need it to be non-null.
    /// </summary>
    public void OnUICommand(twUICanvasBase canvasSend, twUICmd cmd)
	{
		switch(cmd)
		{
		case twUICmd.iBackToMainHud:
		case twUICmd.iScarfBackToMainHud:
			{
				// Resets the top bar to the score view, which hides back and shows system, before
				// the sender-specific changes below.
				ShowTitle(true, " 主界面", false);

				if(canvasSend == null)
					return;
				
				if(canvasSend.CanvasTag == twUICanvasTag.TaskNAchieve)
				{
					panelTaskNAchive.SetActive(false);

                    // Logs that the player left the daily-task screen. A second event is logged
                    // only when the first-task-refresh tutorial step is done and the main tutorial
                    // group is not.
                    twAnalyticsManager.AnalyticsEvent (twAnalyticsTag.iDailytask, new System.Collections.Generic.Dictionary<string, object> (){
                        { "Task_BackClick","1"}
                        });

                    if(twUICanvasTutorialGroups.GetTutorialGroupKeyCompleted(TutorialGroupTriggerKey.iFirstTaskRefresh) &&
                        twUICanvasTutorialGroups.GetTutorialGroupKeyCompleted(TutorialGroupTriggerKey.iMainGroupTutorialCompleted) == false)
                    {
                        twAnalyticsManager.AnalyticsEvent (twAnalyticsTag.iDailytask, new System.Collections.Generic.Dictionary<string, object> (){
                            { "TutorialTask_BackClick","1"}
                            });
                    }
				}

				if(canvasSend.CanvasTag == twUICanvasTag.ShowShop)
				{
					panelShop.SetActive(false);
				}

				// EndGame and HighScore senders restore the in-game layout: bottom bar and flag
				// shown, score panel hidden, buy button visible.
				if(canvasSend.CanvasTag == twUICanvasTag.EndGame)
				{
                    panelBottom.SetActive(true);
                    panelFlag.SetActive(true);
                    panelScore.SetActive(false);
                    Pre_Bugy_Button.gameObject.SetActive(true);
                    btnBack.gameObject.SetActive(false);
                    btnSystem.gameObject.SetActive(true);
				}

				if(canvasSend.CanvasTag == twUICanvasTag.HighScore)
				{
                    panelBottom.SetActive(true);
                    panelFlag.SetActive(true);
                    panelScore.SetActive(false);
                    btnBack.gameObject.SetActive(false);
                    btnSystem.gameObject.SetActive(true);
                    Pre_Bugy_Button.gameObject.SetActive(true);
				}
				// This if/else runs after the checks above. For every tag except TaskDebug the
				// else hides panelBottom, so an EndGame or HighScore sender ends with panelBottom
				// hidden.
				if(canvasSend.CanvasTag == twUICanvasTag.TaskDebug)
				{
					btnBack.gameObject.SetActive(false);
					btnSystem.gameObject.SetActive(true);
				}
				else
				{
					btnBack.gameObject.SetActive(false);
                    panelBottom.SetActive(false);
				}
			}
			break;


				
		// Title comes from the sending canvas; passing bBackToMain true shows back and hides
		// system.
		case twUICmd.iShowGetHero:
			{
				ShowTitle(false, canvasSend.Title, true);   

                panelBottom.SetActive(true);
            }
			break;
		case twUICmd.iUpgradeHero:
			{
                // Logs the upgrade event, then shows the sender's title with the back button.
                twAnalyticsManager.AnalyticsEvent (twAnalyticsTag.iDailytask, new System.Collections.Generic.Dictionary<string, object> (){ { "UpgradeHero_BackClick", "1"}});
				ShowTitle(false, canvasSend.Title, true);  

                panelBottom.SetActive(true);
			}
			break;
		// Passing btnViewTask's own object passes the sender check in OnViewTaskClick, so the task
		// tab opens selected as long as the button is enabled.
		case twUICmd.iShowTaskNAhievement:
			{
				panelBottom.SetActive(true);

				ShowTitle(false, canvasSend.Title, true);
				panelTaskNAchive.SetActive(true);
				ImageAhievementAlert.gameObject.SetActive(Singleton<twAchieveManager>.Instance.HaveNewAchiementReward());

                OnViewTaskClick(btnViewTask.gameObject);
            }
			break;
		// Opens with the pack tab selected, through the same sender-check path.
		case twUICmd.iShowShop:
			{
                panelBottom.SetActive(true);

				ShowTitle(false, canvasSend.Title, true);
				panelShop.SetActive(true);

                OnViewPackClick(btnPurchasPack.gameObject);
            }
			break;

		// Swaps the flag bar for the score panel and hides the buy button. textScore shows the
		// global best score.
		case twUICmd.iShowDeathScreen:
			{
				panelBottom.SetActive(false);
                panelFlag.SetActive(false);
                panelScore.SetActive(true);
                Pre_Bugy_Button.gameObject.SetActive(false);
				textScore.text = twGameManager.GetGameManager().GameStats.GlobalMaxScore.ToString();
			}
			break;

		// Restores the in-game layout, the same panel state the EndGame and HighScore back
		// branches set.
		case twUICmd.iBackToGameHud:
			{
                panelBottom.SetActive(true);
                panelFlag.SetActive(true);
                panelScore.SetActive(false);
                btnBack.gameObject.SetActive(false);
                btnSystem.gameObject.SetActive(true);
            }
			break;
		// The sender needs the children "backgournd/PanelListTask" and
		// "backgournd/PanelListAchieve" and a twUICanvasTaskNAchieve component; Transform.Find
		// returns null when a path is missing, which would throw here.
		case twUICmd.iSubAhievementPanle:
			{
				canvasSend.transform.Find("backgournd/PanelListTask").gameObject.SetActive(false);
				canvasSend.transform.Find("backgournd/PanelListAchieve").gameObject.SetActive(true);
				twUICanvasTaskNAchieve canvas = canvasSend.GetComponent<twUICanvasTaskNAchieve>();
				canvas.showType = twUICanvasTaskNAchieve.ShowTag.ShowAchievement;
			}
			break;
		case twUICmd.iSubTaskPanle:
			{
				canvasSend.transform.Find("backgournd/PanelListTask").gameObject.SetActive(true);
				canvasSend.transform.Find("backgournd/PanelListAchieve").gameObject.SetActive(false);
				twUICanvasTaskNAchieve canvas = canvasSend.GetComponent<twUICanvasTaskNAchieve>();
				canvas.showType = twUICanvasTaskNAchieve.ShowTag.ShowTask;
			}
			break;
		// The sender must carry a twUICanvasShowShop component; otherwise GetComponent returns
		// null and the next line throws.
		case twUICmd.iSubVirtualPackPanel:
			{
				twUICanvasShowShop canvas = canvasSend.GetComponent<twUICanvasShowShop>();
				canvas.showType = twUICanvasShowShop.ShowTag.ShowVirtualPack;
			}
			break;
		case twUICmd.iSubVirtualUpgradePanel:
			{
				twUICanvasShowShop canvas = canvasSend.GetComponent<twUICanvasShowShop>();
				canvas.showType = twUICanvasShowShop.ShowTag.ShowVIrtualUpgrade;
			}
			break;
		// Debug view shows back and hides system, the reverse of the main-menu state.
		case twUICmd.iTaskDebug:
			{
				btnBack.gameObject.SetActive(true);
				btnSystem.gameObject.SetActive(false);
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Both branches set back and system to opposite states, so exactly one is visible. sTitle is
	/// ignored when bShowScore is true. Example: ShowTitle(false, "Shop", true) hides the score
	/// widgets, shows "Shop", shows back and hides system.
	/// </summary>
	void ShowTitle(bool bShowScore, string sTitle, bool bBackToMain = false)
	{
		if(bShowScore)
		{
			ImgMainScore.gameObject.SetActive(true);
            ImgMainScoreBG.gameObject.SetActive(true);
            textMainScore.gameObject.SetActive(true);
            Text_Title.gameObject.SetActive(false);
			UpdateCurrentScore();

			btnBack.gameObject.SetActive(bBackToMain);
			btnSystem.gameObject.SetActive(!bBackToMain);
		}
		else
		{
			ImgMainScore.gameObject.SetActive(false);
            ImgMainScoreBG.gameObject.SetActive(false);
            textMainScore.gameObject.SetActive(false);
            Text_Title.gameObject.SetActive(true);
			Text_Title.text = sTitle;

			btnBack.gameObject.SetActive(bBackToMain);
			btnSystem.gameObject.SetActive(!bBackToMain);
		}
	}

	/// <summary>
	/// Changes only the title text; unlike the three-argument overload it does not switch which
	/// top-bar widgets are visible.
	/// </summary>
	public void ShowTitle(string sTitle)
	{
		Text_Title.text = sTitle;
	}
	/// <summary>
	/// Empty override with no base.Update() call, so the base class's per-frame body does not run
	/// for this HUD.
	/// </summary>
	protected override void Update ()
	{
	}
}
