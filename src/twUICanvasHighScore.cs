/*
 * Drives the end-of-run results screen. On fade-in it turns the run's raw score into a final
 * score, pays crystals, diamonds, soul stones and completed-task rewards into the virtual currency
 * store, saves stats, and fills two task slots and an offer panel. OnInitComplete caches widgets
 * from the base class's name-keyed dictionaries and clears them. FadeInComplete then calls
 * UpdateView, UpdateTaskView and UnLockPattern in that order, between the timeline's
 * InitTimeLineData and StartTimeLine. oriscore and finalscore, set in UpdateView, feed the score
 * count-up coroutine, and isHalfPrice, set in UpdateTaskView, sets the diamond price in the
 * task-double handler. Extra payouts come from ad or purchase callbacks, and Update redraws the
 * task refresh countdown each frame.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// 结算画面
/// </summary>
public partial class twUICanvasHighScore : twUICanvasBase
{
    #region "property"
    #endregion

    #region "fields"

    /// <summary>
    /// Total length in seconds of the score count-up. It is split into istepcount waits, so each
    /// step lasts 0.6 / 50 = 0.012 s.
    /// </summary>
    const float scoreanimtimelong = 0.6f;

    /// <summary>
    /// Number of steps in the score count-up. DoubleCrystalBufProc also uses it as its upper bound
    /// on steps.
    /// </summary>
    int istepcount = 50;

    #endregion

    public twUICanvasHighScore() { }

    #region "level A"

    #region "private function"

#region  view define
    
    Button BtnReturn;
    Button BtnRetry;

    // new
    Image ImageBGPartical;
    Image ImgHero;
    Image ImageNewRecord;
    Text TextScore;
    Text TextScoreOld;
    Text textScorePlus;
    Text textCrystalGet;
    Text textDiamondGet;

    //new2
    Button btnDoubleCrystal;
    Image ImgDoubleCrystalActive;
    Image imgGameReward1;
    Image ImgDoubleCrystalDeActive;
    /// <summary>
    /// Unlike the other widgets, the four task panel objects are public and are not looked up in
    /// OnInitComplete, so they have to be assigned before UpdateTaskView runs.
    /// </summary>
    public GameObject TaskRewardPanel1;
    public GameObject TaskRewardPanel2;
    Image imgReward1;
    Text textRewardCount1;
    Image imgReward2;
    Text textRewardCount2;
    Text textRewardDescribe;
    Image ImageTaskFlash1;
    Image ImageTaskFlash2;
    Text TextTaskUnComplete1;
    Text TextTaskUnComplete2;
    Button taskRewardDoubleBtn;
    Button taskRewardDoubleBtn_android;
    Button taskRewardDoubleBtn_Tutorial;
    Image ImageScoreAdd;
    public GameObject TaskQuickenPanel;
    public GameObject TaskDoublePanel;
    Text taskNameTxt1;
    Text taskNameTxt2;
    Text taskCountdownTxt;
    Text taskRewardDoubleBtn_Sub_Text;
    /// <summary>
    /// Set only by UpdateTaskView on the Android platform. When true, the task-double purchase
    /// costs 5 diamonds instead of 10 and the purchase time is stored.
    /// </summary>
    bool isHalfPrice;
    Button taskQuickenBtn;
    Button taskQuickenBtn_android;
    Text textGameRewardCount1;
    Text textGameRewardCount2;
    Text textGameRewardCount3;
    #endregion  
    
    #region "timeline"

    /// <summary>
    /// Its named entries (ImageScoreAdd, ImageNewRecord, TaskReward, TaskReward2, TaskDouble,
    /// TaskQuiken) are switched on or off by name throughout this class.
    /// </summary>
    twUIEffectTimeLineControl timelinecontrl;

    #endregion

    /// <summary>
    /// 引擎初始
    /// </summary>
    override protected void OnInitComplete()
    {
        base.OnInitComplete();

        // GetComponent returns null when the control is absent, and ClearView at the end of this
        // method uses it at once, so the component is required on this object.
        timelinecontrl = GetComponent<twUIEffectTimeLineControl>();

        // 按钮

        InitButtonClick("BtnReturn",ref  BtnReturn, OnBtnReturnClick);
        InitButtonClick("BtnRetry",ref  BtnRetry, OnBtnRetryClick);  

        //new
        InitButtonClick("btnDoubleCrystal", ref btnDoubleCrystal, OndoubleCrystalClick);
        // TryGetValue leaves a field null when the name is missing from dictImage or dictText.
        // Later code uses these fields without null checks, so each name must exist in the canvas.
        dictImage.TryGetValue("ImgDoubleCrystalActive", out ImgDoubleCrystalActive);
        dictImage.TryGetValue("imgGameReward1", out imgGameReward1);
        dictImage.TryGetValue("ImgDoubleCrystalDeActive", out ImgDoubleCrystalDeActive);
        dictImage.TryGetValue("ImageBGPartical", out ImageBGPartical);
        dictImage.TryGetValue("ImgHero", out ImgHero);
        dictImage.TryGetValue("ImageNewRecord", out ImageNewRecord);
        dictImage.TryGetValue("ImageScoreAdd", out ImageScoreAdd);

        dictText.TryGetValue("TextScore", out TextScore);
        dictText.TryGetValue("TextScoreOld", out TextScoreOld);
        dictText.TryGetValue("textScorePlus", out textScorePlus);
        dictText.TryGetValue("textCrystalGet", out textCrystalGet);
        dictText.TryGetValue("textDiamondGet", out textDiamondGet);
        dictText.TryGetValue("textGameRewardCount1", out textGameRewardCount1);
        dictText.TryGetValue("textGameRewardCount2", out textGameRewardCount2);
        dictText.TryGetValue("textGameRewardCount3", out textGameRewardCount3);
        
        // Task widgets are looked up in a separate helper. ClearView runs last because it writes
        // to the fields cached above.
        InitTaskControl();

        ClearView();
    }

    /// <summary>
    /// Caches the task-slot widgets and wires the task buttons. Both double-reward buttons and the
    /// tutorial variant share one handler, and both quicken buttons share another, so
    /// UpdateTaskView alone decides which button the player sees.
    /// </summary>
    private void InitTaskControl()
    {
        dictImage.TryGetValue("imgReward1", out imgReward1);
        dictImage.TryGetValue("imgReward2", out imgReward2);
        dictText.TryGetValue("textRewardCount1", out textRewardCount1);
        dictText.TryGetValue("textRewardCount2", out textRewardCount2);
        dictText.TryGetValue("textRewardDescribe", out textRewardDescribe);
        dictImage.TryGetValue("ImageTaskFlash1", out ImageTaskFlash1);
        dictImage.TryGetValue("ImageTaskFlash2", out ImageTaskFlash2);
        dictText.TryGetValue("TextTaskUnComplete1", out TextTaskUnComplete1);
        dictText.TryGetValue("TextTaskUnComplete2", out TextTaskUnComplete2);
        dictText.TryGetValue("taskCountdownTxt", out taskCountdownTxt);
        dictText.TryGetValue("taskRewardDoubleBtn_Sub_Text", out taskRewardDoubleBtn_Sub_Text);
        dictText.TryGetValue("taskNameTxt1", out taskNameTxt1);
        dictText.TryGetValue("taskNameTxt2", out taskNameTxt2);
        

        InitButtonClick("taskRewardDoubleBtn", ref taskRewardDoubleBtn, OnBtnTaskRewardDoubleClick);
        InitButtonClick("taskQuickenBtn", ref taskQuickenBtn, OnBtnTaskQuickenClick);

        InitButtonClick("taskRewardDoubleBtn_android", ref taskRewardDoubleBtn_android, OnBtnTaskRewardDoubleClick);
        InitButtonClick("taskRewardDoubleBtn_Tutorial", ref taskRewardDoubleBtn_Tutorial, OnBtnTaskRewardDoubleClick);
        InitButtonClick("taskQuickenBtn_android", ref taskQuickenBtn_android, OnBtnTaskQuickenClick);
    }

    /// <summary>
    /// Grants completed-task rewards a second time. Until the iFirstTaskDoubleReward tutorial group
    /// is completed the grant is free. After that, the EasyMobile platform asks for a rewarded
    /// video and every other platform charges diamonds through PurchasDynamicItem.
    /// </summary>
    private void OnBtnTaskRewardDoubleClick(GameObject go)
    {
        //Analytics-双倍领取
        int aCurrentTag = (int)twAnalyticsTag.Click_Highscore;
        Dictionary<string, object> parameters = new Dictionary<string, object>() { { "HighScore", "1" } };
        twAnalyticsManager.AnalyticsEvent((twAnalyticsTag)aCurrentTag, parameters);

        bool firstTaskDoubleReward = twUICanvasTutorialGroups.GetTutorialGroupKeyCompleted(TutorialGroupTriggerKey.iFirstTaskDoubleReward);

        if (!firstTaskDoubleReward)
        {
            // Free path: skips both the ad and the purchase and calls the result handler directly
            // with success.
            this.HandleShowVideoTaskRewardDoubleResult(true);
            return;
        }


        if (_gVariable.PLATFORM_TYPE == (int)PLATFORM_TYPE.EasyMobile)
        {
            // The ads manager calls the handler with the video outcome, and only a true result
            // pays out.
            AdsManager.Instance.ShowVideoAd(HandleShowVideoTaskRewardDoubleResult);
        }
        else
        {
            // The price comes from isHalfPrice, which UpdateTaskView set during fade-in: 5
            // diamonds when half price, otherwise 10.
            int costDiamondCount = 0;
            if (isHalfPrice)
            {
                costDiamondCount = 5;
            }
            else
            {
                costDiamondCount = 10;
            }
            // Only iSuccess grants the reward. Any other return code leaves the buttons visible
            // and changes nothing.
            Singleton<twIAPManager>.Instance.PurchasDynamicItem("FastPurchas", VirtualCurrency.CurrencyType.Diamond, costDiamondCount, this, ret =>
            {
                if (ret == PurchasRetCode.iSuccess)
                {
                    //Main Android Source Need This ，iPhone Not Need
                    if (isHalfPrice)
                    {
                        // Stores the purchase time as DateTime ticks. UpdateTaskView compares its
                        // calendar day with today, so after a half-price purchase the full price
                        // applies for the rest of that day.
                        var time = DateTime.Now.Ticks;
                        PlayerPrefs.SetString("UserRewardPriceHalveDateTime", time.ToString());
                    }
                   
                    this.HandleShowVideoTaskRewardDoubleResult(true);
                }
            });
        }
    }

    /// <summary>
    /// Shortens the wait for the next task refresh, through a rewarded video on EasyMobile or a
    /// flat 10 diamonds elsewhere. Unlike the double reward, there is no tutorial bypass or half
    /// price.
    /// </summary>
    private void OnBtnTaskQuickenClick(GameObject go)
    {
        int aCurrentTag = (int)twAnalyticsTag.Click_MainScreenByTaskQuiken;
        Dictionary<string, object> parameters = new Dictionary<string, object>() { { "Task_FreeClick", "1" } };
        twAnalyticsManager.AnalyticsEvent((twAnalyticsTag)aCurrentTag, parameters);

        if (_gVariable.PLATFORM_TYPE == (int)PLATFORM_TYPE.EasyMobile)
        {
            AdsManager.Instance.ShowVideoAd(HandleShowVideoTaskQuickenResult);
        }
        else
        {
            Singleton<twIAPManager>.Instance.PurchasDynamicItem("FastPurchas", VirtualCurrency.CurrencyType.Diamond, 10, this, ret =>
            {
                if (ret == PurchasRetCode.iSuccess)
                {
                    this.HandleShowVideoTaskQuickenResult(true);
                }
            });
        }
    }

    /// <summary>
    /// On success, hides all three double buttons so the bonus cannot be claimed again from this
    /// screen, then adds every reward of every task completed this run once more. UpdateView
    /// already paid them once, so a task rewarding 50 crystals pays 50 there and 50 here. A false
    /// result does nothing.
    /// </summary>
    void HandleShowVideoTaskRewardDoubleResult(bool result)
    {
        Debug.Log("视频播放的结果.result=" + result);
        if (result)
        {
            // 领取奖励双倍成功隐藏按钮
            taskRewardDoubleBtn.gameObject.SetActive(false);
            taskRewardDoubleBtn_android.gameObject.SetActive(false);
            taskRewardDoubleBtn_Tutorial.gameObject.SetActive(false);
            foreach (var item in twDailyTasksManager.Instance.currentGameTaskCompletes)
            {
                foreach (var item2 in item.rewardes)
                {
                    VirtualCurrency.AddCurrency(item2.Key, item2.Value);
                }
            }

            //奖励
            Singleton<twUIManager>.Instance.ShowTips(null, true, "提 示", "领取成功!", false, string.Empty, true, "确定",
                () => { });
        }
    }

    /// <summary>
    /// On success, hides both quicken buttons, adds one to TaskAdTimeCount and saves stats right
    /// away. Update treats each count as two extra hours already elapsed on the refresh countdown.
    /// </summary>
    void HandleShowVideoTaskQuickenResult(bool result)
    {
        Debug.Log("视频播放的结果.result=" + result);
        if (result)
        {
            taskQuickenBtn.gameObject.SetActive(false);
            taskQuickenBtn_android.gameObject.SetActive(false);
            twGameManager.GetGameManager().GameStats.TaskAdTimeCount++;
            twGameManager.GetGameManager().GameStats.SaveGameStat();

        }
    }

    /// <summary>
    /// Runs the whole results flow once the canvas has faded in. Order matters: InitTimeLineData
    /// precedes the SetTimeLineDataActive calls in the update methods, and UpdateView precedes
    /// SaveGameStat so the submitted max score, max coins and unlocked patterns are saved together.
    /// </summary>
    public override void FadeInComplete()
    {
        base.FadeInComplete();
        _gEvent.ChangeTouchModeEnabled(false);

        //Analytics-进入结算场景
        int aCurrentTag = (int)twAnalyticsTag.Impression_Highscore;
        Dictionary<string, object> parameters = new Dictionary<string, object>() { { "HighScore_Enter", "1" } };
        twAnalyticsManager.AnalyticsEvent((twAnalyticsTag)aCurrentTag, parameters);

        // unbind inventory
        if (twGameManager.GetGameManager().Hero.twBindInventory)
            twGameManager.GetGameManager().Hero.twBindInventory.enabled = false;

        Singleton<twUIManager>.Instance.InGameHud.StopJauge85();

        timelinecontrl.InitTimeLineData();

        // ads
        AdsManager.Instance.ShowGeneralInterstitial(null, cpAdsMode.EndScreen);

        // 记录
        AdsManager.Instance.SaveAdsGameStartCout();

        // sound
        SoundManager.GetSoundManager().TransitionNormal();
        SoundManager.GetSoundManager().StopMusic();
        SoundManager.GetSoundManager().PlayHighScore();
        SoundManager.GetSoundManager().PlayMenuSettingsDown();

        // 显示
        UpdateView();

        //更改文字
        UpdateTaskView();

        // UnLock
        UnLockPattern();

        // Started last, after every entry has been switched on or off for this run, so the
        // timeline plays with the final set.
        timelinecontrl.StartTimeLine(true);

        // 储存数据
        twGameManager.GetGameManager().GameStats.SaveGameStat();

        Libao.show(Libao.LibaoByScreenName.HighScore);
    }
    /// <summary>
    /// 分数动画
    /// </summary>
    void StartScoreAnim()
    {
        // Handed to the timeline as the callback for the ImageScoreAdd entry in UpdateView, so the
        // count-up is started by the timeline rather than called directly.
        StartCoroutine(showScoreAnimProc());
    }

    /// <summary>
    /// 分数
    /// </summary>
    /// <returns></returns>
    IEnumerator showScoreAnimProc()
    {
        // Counts TextScore up from oriscore to finalscore in istepcount + 1 displayed values,
        // 0.012 s apart. scorestep uses integer division, so the last step can fall short and the
        // final assignment corrects it. Example: 1000 to 1120 gives step 2 and shows 1000, 1002 …
        // 1100, then 1120. A gap under 50 gives step 0, and the text holds 1000 until the jump.
        float fstep = scoreanimtimelong / istepcount;

        int scorestep = (finalscore - oriscore) / istepcount;

        int icurrentscore = 0;

        int icount = 0;

        while (true)
        {
            icurrentscore = oriscore + icount * scorestep;

            TextScore.text = icurrentscore.ToString();

            icount++;

            yield return new WaitForSeconds(fstep);

            // icount is already incremented here, so the exit happens only after the values for
            // icount 0 through 50 have each been shown and waited on.
            if (icount > istepcount)
            {
                TextScore.text = finalscore.ToString();
                break;
            }

        }

        yield return null;
    }

    /// <summary>
    /// Raw and final scores from the latest UpdateView. The count-up coroutine reads both, so it
    /// must start after UpdateView has set them.
    /// </summary>
    int oriscore;
    int finalscore;

    #region  private func    

    /// <summary>
    /// Puts the score area into its empty state right after initialisation: the new-record and
    /// score-bonus entries are hidden and the score and currency labels are blanked.
    /// </summary>
    void ClearView()
    {
        timelinecontrl.SetTimeLineDataActive("ImageNewRecord", false);

        TextScoreOld.gameObject.SetActive(false);

        TextScore.text = string.Empty;

        textCrystalGet.text = string.Empty;

        textDiamondGet.text = string.Empty;

        timelinecontrl.SetTimeLineDataActive("ImageScoreAdd", false);
    }

    /// <summary>
    /// Computes the final score, records maxima and achievements, and pays out every currency
    /// collected in the run plus the rewards of tasks completed in it.
    /// </summary>
    private void UpdateView()
    {

       
        var hero = twGameManager.GetGameManager().Hero;

        // 分数
        float orifscore = ScoreManager.GetScoreManager().CurrentScore;
        // The float score is truncated, so 1234.9 becomes 1234.
        oriscore = (int)orifscore;

        // GetScorePlus returns the boosted total, so subtracting the raw score leaves only the
        // bonus part.
        var scoreplus = hero.GetScorePlus(oriscore);
        scoreplus -= oriscore;
        int scoreviedioplus = 0;
        // 2倍
        if (hero.WatchViedioPlusEffect)
        {
            // With the video effect, the raw score is added a second time on top of any bonus, and
            // the shown rate is one higher. Example: raw 1000 with GetScorePlus 1200 gives a bonus
            // of 200 and a final of 1000 + 200 + 1000 = 2200.
            timelinecontrl.SetTimeLineDataActive("ImageScoreAdd", true,StartScoreAnim);
            scoreviedioplus = oriscore;
            textScorePlus.text = "得分加成\n+" + (hero.GetSorePlusRate() + 1) * 100 + "%";

        }
        // plus
        else if (scoreplus > 0)
        {
            timelinecontrl.SetTimeLineDataActive("ImageScoreAdd", true, StartScoreAnim);
            textScorePlus.text = "得分加成\n+" + hero.GetSorePlusRate() * 100 + "%";
        }
        else
        {
            // Here scoreplus is not above zero, yet it is still added to finalscore below.
            timelinecontrl.SetTimeLineDataActive("ImageScoreAdd", false, StartScoreAnim);
        }

        finalscore = oriscore + scoreplus + scoreviedioplus;

        hero.twScore = finalscore;

        // Compared before SubmitMaxScore below, so GlobalMaxScore still holds the stored best
        // here. A tie also counts as a new record.
        var isnew = (finalscore >= twGameManager.GetGameManager().GameStats.GlobalMaxScore);

        timelinecontrl.SetTimeLineDataActive("ImageNewRecord", isnew);

        TextScoreOld.gameObject.SetActive(isnew);

        TextScoreOld.text = "历史最高:" + twGameManager.GetGameManager().GameStats.GlobalMaxScore;

        // Starts at the raw score. The count-up started from the timeline later moves it to
        // finalscore.
        TextScore.text = oriscore.ToString();

        twGameManager.GetGameManager().GameStats.SubmitMaxScore(hero.twScore);

        int theScore = hero.twScore;

        // The crystal bonus is derived from the final score, including any video doubling, and is
        // added to the run's collected crystals before anything else reads twCrystalCollected.
        int theLastCollectedCrystal = hero.GetCrystalPlus(theScore);
        // Deduce Bonus GameCrystal

        hero.twCrystalCollected += theLastCollectedCrystal;

        twDailyTasksManager.Instance.setProgress("_crystalcollected", hero.twCrystalCollected, TaskType.EVENEMENT);

        textGameRewardCount1.text = "+" + hero.twCrystalCollected;

        twGameManager.GetGameManager().GameStats.SubmitMaxCoin(hero.twCrystalCollected);

        textGameRewardCount2.text = "+" + hero.DiamondCollected;
        textGameRewardCount3.text = "+" + hero.SoulStoneCollected;

        // achieve

        Singleton<twAchieveManager>.Instance.setProgress("CollectedCoins", hero.twCrystalCollected);
        Singleton<twAchieveManager>.Instance.setProgress("CollectedDiamonds", hero.DiamondCollected);
        Singleton<twAchieveManager>.Instance.setProgress("TotalCollectedCoins", hero.twCrystalCollected);
        Singleton<twAchieveManager>.Instance.setProgress("TotalCollectedDiamonds", hero.DiamondCollected);

        // Pays the run's currencies into the store. When the double-coin pack is owned,
        // UpdateDoubleCrystalBuf pays the crystals a second time.
        VirtualCurrency.AddCurrency(VirtualCurrency.CurrencyType.Crystal, hero.twCrystalCollected);
        VirtualCurrency.AddCurrency(VirtualCurrency.CurrencyType.Diamond, hero.DiamondCollected);
        VirtualCurrency.AddCurrency(VirtualCurrency.CurrencyType.SoulStone, hero.SoulStoneCollected);

        // Called without the animation flag, so an owned pack adds its extra crystals immediately
        // and the coroutine only animates the label.
        UpdateDoubleCrystalBuf(hero.twCrystalCollected);
        twGameManager.GetGameManager().SaveGameProgression();


        // Every reward of every task completed this run is paid once here. The double-reward
        // handler pays the same set again.
        foreach (var item in twDailyTasksManager.Instance.currentGameTaskCompletes)
        {
            foreach (var item2 in item.rewardes)
            {
                VirtualCurrency.AddCurrency(item2.Key, item2.Value);
            }
        }
        
    }

    /// <summary>
    /// Opens the fast-purchase dialog for the double-coin pack, but only while the button is
    /// enabled; UpdateDoubleCrystalBuf disables it once the pack is owned. The dialog callback
    /// reruns UpdateDoubleCrystalBuf with the animation flag, which pays only if the pack flag is
    /// now set, and only after the label animation ends.
    /// </summary>
    private void OndoubleCrystalClick(GameObject go)
    {
        //Analytics- 双倍领取
        int aCurrentTag = (int)twAnalyticsTag.Click_Highscore;
        Dictionary<string, object> parameters = new Dictionary<string, object>() { { "Highscore_DoubleCrystal", "1" } };
        twAnalyticsManager.AnalyticsEvent((twAnalyticsTag) aCurrentTag, parameters);

        if (go == btnDoubleCrystal.gameObject)
        {
            if (btnDoubleCrystal.enabled)
            {
                // The item info supplies the cost type string that is passed to the dialog
                // together with the pack tag.
                var purchase_pack = Singleton<twIAPManager>.instance.GetIAPItemInfo(ConstPurcahsUnit_Pack.PackTag.DOUBLE_CION_PACK.ToString());
                Singleton<twUIManager>.Instance.CallCavasAction(twUICanvasTag.Dlg_FastPurchas, purchase_pack.costtype.ToString(), ConstPurcahsUnit_Pack.PackTag.DOUBLE_CION_PACK.ToString(), delegate (twUICanvasBase canvasBase) {
                    var hero = twGameManager.GetGameManager().Hero;
                    UpdateDoubleCrystalBuf(hero.twCrystalCollected, true);
                });
            }
        }
    }

    /// <summary>
    /// Reflects ownership of the double-coin pack, read from twGameProgress. When owned, it
    /// disables the buy button, shows the active image and pays iCrystalCount extra crystals,
    /// either at once or, with bAddCurrencyAnim, after DoubleCrystalBufProc finishes. When not
    /// owned, it only re-enables the button and shows the inactive image.
    /// </summary>
    void UpdateDoubleCrystalBuf(int iCrystalCount, bool bAddCurrencyAnim = false)
    {
        if (twGameProgress.GetBool(ConstPurcahsUnit_Pack.PackTag.DOUBLE_CION_PACK.ToString()))
        {
       

            btnDoubleCrystal.enabled = false;

            ImgDoubleCrystalActive.gameObject.SetActive(true);
            ImgDoubleCrystalDeActive.gameObject.SetActive(false);

            if (!bAddCurrencyAnim)
            {
                VirtualCurrency.AddCurrency(VirtualCurrency.CurrencyType.Crystal, iCrystalCount);
            }
           

           StartCoroutine(DoubleCrystalBufProc(iCrystalCount, bAddCurrencyAnim));
        }
        else
        {
            btnDoubleCrystal.enabled = true;
            ImgDoubleCrystalActive.gameObject.SetActive(false);
            ImgDoubleCrystalDeActive.gameObject.SetActive(true);  
        }
    }

    IEnumerator DoubleCrystalBufProc(int iCrystalCount, bool bAddCurrencyAnim = false)
    {
        // Counts textGameRewardCount1 up from iCrystalCount to twice that in tenths, 0.03 s apart.
        // Example: 200 gives step 20 and shows +200, +220 … +400; then 420 exceeds 400 and +400 is
        // written. Below 10 crystals the step is 0, so the label holds until the istepcount cap
        // ends the loop after 51 waits, about 1.5 s.
        float fstep = 0.03f;

        int scorestep = (iCrystalCount) / 10;

        int icurrentscore = iCrystalCount;

        int icount = 0;
        while (true)
        {
            icurrentscore = iCrystalCount + icount * scorestep;
            string sdisplaytext;
            if (icurrentscore > iCrystalCount * 2)
            {
                sdisplaytext = string.Format("+{0}", iCrystalCount*2);
                textGameRewardCount1.text = sdisplaytext;
                break;
            }
            sdisplaytext = string.Format("+{0}", icurrentscore);
            textGameRewardCount1.text = sdisplaytext;

            icount++;

            yield return new WaitForSeconds(fstep);

            if (icount > istepcount)
            {
                sdisplaytext = string.Format("+{0}", iCrystalCount * 2);
                textGameRewardCount1.text = sdisplaytext;
                break;
            }

        }

        // Deferred payout for the purchase path. The fade-in path already paid before the
        // animation started.
        if (bAddCurrencyAnim)
        {
            VirtualCurrency.AddCurrency(VirtualCurrency.CurrencyType.Crystal, iCrystalCount);
        }
        

        yield return null;
    }

    /// <summary>
    /// Chooses which task buttons to show, fills the two task slots from completed and tracked
    /// tasks, and opens either the double-reward panel or the quicken panel.
    /// </summary>
    private void UpdateTaskView()
    {
        bool firstTaskDoubleReward =
          twUICanvasTutorialGroups.GetTutorialGroupKeyCompleted(TutorialGroupTriggerKey.iFirstTaskDoubleReward);

        // Before the first-double tutorial is done, only the tutorial double button is offered.
        // Afterward the regular double button is chosen by platform.
        if (!firstTaskDoubleReward)
        {
            taskRewardDoubleBtn_android.gameObject.SetActive(false);
            taskQuickenBtn_android.gameObject.SetActive(false);
            taskRewardDoubleBtn_Tutorial.gameObject.SetActive(true);
        }

        else
        {
            taskRewardDoubleBtn_Tutorial.gameObject.SetActive(false);
            if (_gVariable.PLATFORM_TYPE == (int)PLATFORM_TYPE.EasyMobile)
            {
                taskRewardDoubleBtn.gameObject.SetActive(true);
                taskRewardDoubleBtn_android.gameObject.SetActive(false);
            }
            else
            {
                taskRewardDoubleBtn.gameObject.SetActive(false);
                taskRewardDoubleBtn_android.gameObject.SetActive(true);
            }
        }

        
        // Quicken buttons are chosen by platform regardless of the tutorial branch above.
        if (_gVariable.PLATFORM_TYPE == (int)PLATFORM_TYPE.EasyMobile)
        {
            taskQuickenBtn.gameObject.SetActive(true);
            taskQuickenBtn_android.gameObject.SetActive(false);
        }
        else
        {
            taskQuickenBtn.gameObject.SetActive(false);
            taskQuickenBtn_android.gameObject.SetActive(true);
        }
        
        // Every task panel and timeline entry starts hidden and is switched on below only when it
        // gets content.
        TaskDoublePanel.gameObject.SetActive(false);
        TaskQuickenPanel.gameObject.SetActive(false);
        timelinecontrl.SetTimeLineDataActive("TaskQuiken", false);
        timelinecontrl.SetTimeLineDataActive("TaskDouble", false);

        TaskRewardPanel1.gameObject.SetActive(false);
        TaskRewardPanel2.gameObject.SetActive(false);
        timelinecontrl.SetTimeLineDataActive("TaskReward", false);
        timelinecontrl.SetTimeLineDataActive("TaskReward2", false);

        // With TaskCount above 5 the method stops here with every task panel hidden. At exactly 5
        // the slots are still filled.
        if (5 < twGameManager.GetGameManager().GameStats.TaskCount)
        {
            return;
        }

        // taskIndex 0 fills slot 1 and every later index fills slot 2, so with more than two
        // entries the last one written to slot 2 remains. Completed tasks come first, and tracked
        // tasks continue the same count.
        int taskIndex = 0;
        foreach (var item in twDailyTasksManager.Instance.currentGameTaskCompletes)
        {
            foreach (var item2 in item.rewardes)
            {
                // Only the first reward of each completed task is shown, because of the break
                // below. taskIndex still advances for a task with no rewards, leaving its slot
                // untouched.
                if (taskIndex == 0)
                {
                    taskNameTxt1.text = item.Description;
                    textRewardCount1.text = "+" + item2.Value;
                    imgReward1.gameObject.SetActive(true);
                    imgReward1.sprite = SpriteContainer.GetSprite(VirtualCurrency.GetVirtualCurrencyIcon(item2.Key));
                    ImageTaskFlash1.gameObject.SetActive(true);
                    TextTaskUnComplete1.gameObject.SetActive(false);

                    TaskRewardPanel1.gameObject.SetActive(true);
                    timelinecontrl.SetTimeLineDataActive("TaskReward", true);
                }
                else
                {
                    taskNameTxt2.text = item.Description;
                    textRewardCount2.text = "+" + item2.Value;
                    imgReward2.gameObject.SetActive(true);
                    imgReward2.sprite = SpriteContainer.GetSprite(VirtualCurrency.GetVirtualCurrencyIcon(item2.Key));
                    ImageTaskFlash2.gameObject.SetActive(true);
                    TextTaskUnComplete2.gameObject.SetActive(false);

                    TaskRewardPanel2.gameObject.SetActive(true);
                    timelinecontrl.SetTimeLineDataActive("TaskReward2", true);
                }
                break;
            }
            taskIndex++;
        }

        foreach (var item in twDailyTasksManager.Instance.trackedDailyTask)
        {
            if (taskIndex == 0)
            {
                taskNameTxt1.text = item.Description;
                // Tracked tasks show progress/Count with the progress inside a rich-text color
                // tag, and they hide the reward icon and flash.
                TextTaskUnComplete1.text = "(<color=#F5F522FF>" + item.progress + "</color>/" + item.Count + ")";
                TextTaskUnComplete1.gameObject.SetActive(true);

                ImageTaskFlash1.gameObject.SetActive(false);
                imgReward1.gameObject.SetActive(false);
                TaskRewardPanel1.gameObject.SetActive(true);
                timelinecontrl.SetTimeLineDataActive("TaskReward", true);
            }
            else
            {
                taskNameTxt2.text = item.Description;
                TextTaskUnComplete2.text = "(<color=#F5F522FF>" + item.progress + "</color>/" + item.Count + ")";
                TextTaskUnComplete2.gameObject.SetActive(true);

                ImageTaskFlash2.gameObject.SetActive(false);
                imgReward2.gameObject.SetActive(false);
                TaskRewardPanel2.gameObject.SetActive(true);
                timelinecontrl.SetTimeLineDataActive("TaskReward2", true);
            }

            taskIndex++;
        }
        // Any completed task opens the double panel. Otherwise the quicken panel appears only when
        // no task is tracked either and TaskCount is below 5.
        if (twDailyTasksManager.Instance.currentGameTaskCompletes.Count > 0)
        {
            TaskDoublePanel.gameObject.SetActive(true);            
            
            if (_gVariable.PLATFORM_TYPE == (int)PLATFORM_TYPE.Android)
            {
                //获取本地保存的时间
                var currentDateTime = System.DateTime.Now;

                // Reads the ticks stored after a half-price purchase. The default "0" becomes 1
                // January of year 1, never today, so a player who has never bought gets the half
                // price.
                long getStringDate = long.Parse(PlayerPrefs.GetString("UserRewardPriceHalveDateTime", "0"));

                DateTime current = new DateTime(getStringDate);

                var result = isSameDay(currentDateTime, current);
                // Half price applies unless the stored purchase falls on today's calendar date.
                // Only the Android platform sets isHalfPrice here; elsewhere it keeps its earlier
                // value.
                if (!result)
                {
                    taskRewardDoubleBtn_Sub_Text.text = "5 翻倍";
                    textRewardDescribe.text = "获得双倍任务奖励(首次消耗减半)";
                    isHalfPrice = true;
                }
                else
                {
                    taskRewardDoubleBtn_Sub_Text.text = "10 翻倍";
                    textRewardDescribe.text = "获得双倍任务奖励";
                    isHalfPrice = false;
                }
            }
            timelinecontrl.SetTimeLineDataActive("TaskDouble", true);
        }
        else if (twDailyTasksManager.Instance.trackedDailyTask.Count == 0 && 5 > twGameManager.GetGameManager().GameStats.TaskCount)
        {
            TaskQuickenPanel.gameObject.SetActive(true);   
            timelinecontrl.SetTimeLineDataActive("TaskQuiken", true); 
        }
    }

    /// <summary>
    /// True when both dates share year, month and day. Time of day is ignored.
    /// </summary>
    bool isSameDay(DateTime dateBegin, DateTime dateEnd)
    {
        bool result = false;
        if (dateEnd.Year == dateBegin.Year && dateEnd.Month == dateBegin.Month &&
            dateEnd.Day == dateBegin.Day)
        {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Refreshes the task countdown every frame while fewer than 5 tasks are counted and none was
    /// completed this run. The next refresh is TaskCompleteTime plus two hours, and each
    /// TaskAdTimeCount moves "now" forward another two hours. Example: completed at 10:00 and now
    /// 10:30 with no ads gives 1:30:0, since fields are not zero-padded. One ad puts now at 12:30,
    /// past 12:00, so the refreshed text shows.
    /// </summary>
    protected override  void Update()
    {
        base.Update();
       
        if (taskCountdownTxt !=null && twDailyTasksManager.Instance != null && twGameManager.GetGameManager() != null&& twGameManager.GetGameManager().GameStats != null  )
        {
            // Any exception inside is caught and logged, so the countdown never stops the frame's
            // update.
            try
            {
                  
                if (5 > twGameManager.GetGameManager().GameStats.TaskCount)
                {
                    if (twDailyTasksManager.Instance.currentGameTaskCompletes.Count == 0)
                    {

                        var taskCompleteTime = twGameManager.GetGameManager().GameStats.TaskCompleteTime;                      
                        DateTime startTime = new DateTime(taskCompleteTime);  
                        
                        
                        DateTime gameLeaveTime = startTime.AddHours(2);
                        //Adjusted  （2 *60 * 60） S
                        var adTaskCount = twGameManager.GetGameManager().GameStats.TaskAdTimeCount;

                        var adjuseTime = adTaskCount * (2 * 60 * 60);

                        //adjuse Time
                        DateTime currntSystemTime = System.DateTime.Now;
                        currntSystemTime = currntSystemTime.AddSeconds(adjuseTime);

                        TimeSpan currentTimeSpan = new TimeSpan(currntSystemTime.Ticks);
                        TimeSpan lastTimeSpan = new TimeSpan(gameLeaveTime.Ticks);
                        // Duration makes the gap positive. It is shown only while the refresh time
                        // is still ahead.
                        TimeSpan sucTimeSpn= lastTimeSpan.Subtract(currentTimeSpan).Duration();
                        
                        if (gameLeaveTime.Ticks > currntSystemTime.Ticks)
                        {
                            taskCountdownTxt.text = "距离下次任务刷新还有" + sucTimeSpn.Hours + ":" + sucTimeSpn.Minutes + ":" + sucTimeSpn.Seconds;
                        }
                        else
                        {
                            taskCountdownTxt.text = "任务刷新成功";
                        }
                    }
                }

            }
            catch(System.Exception ex)
            {
                Debug.LogError("倒计时功能有bug" + ex.Message);
            }


        }

    }
    
    /// <summary>
    /// Unlocks every locked pattern pack whose distance and finished-game conditions are met by the
    /// stored stats. The count check skips the scan once as many packs are unlocked as exist. Pack
    /// indices serve as the unlocked IDs, and each unlocked pack's patterns are appended to
    /// UnlockedPatterns.
    /// </summary>
    void UnLockPattern()
    {
        // unlock Pattern?
        if (PatternManager.instance.patternPacks.Count >
            twGameManager.GetGameManager().GameStats.PPackUnlocked.Count)
        {
            for (int i = 0; i < PatternManager.instance.patternPacks.Count; i++)
            {
                if (!twGameManager.GetGameManager().GameStats.PPackUnlocked.Contains(i))
                {
                    var pp = PatternManager.instance.patternPacks[i];
                    if (twGameManager.GetGameManager().GameStats.GlobalMaxDistance >= pp.distanceCondition &&
                        twGameManager.GetGameManager().GameStats.FinishedGamesNb >= pp.gameCondition)
                    {
                        Debug.Log("UIManager.OpenScoreScreen - Unlocking new pattern pack : " + i);
                        twGameManager.GetGameManager().GameStats.PPackUnlocked.Add(i);
                        twGameManager.GetGameManager().GameStats.UnlockedPatterns.AddRange(pp.patterns);
                    }
                }
            }
        }
    }

    #endregion

    #endregion

    #endregion

    #region " uiCanvasBase interface"

    /// <summary>
    /// Acts only for the return button while it is enabled. It sends iCloseHighscore to the UI
    /// manager, plays the click sound, then calls Libao.show with MainScreenByBack.
    /// </summary>
    void OnBtnReturnClick(GameObject go)
    {
        if (go == BtnReturn.gameObject)
        {
            if (BtnReturn.enabled)
            {
                //Analytics- 返回主页面
                int aCurrentTag = (int) twAnalyticsTag.Click_HighscoreBackClick;
                Dictionary<string, object> parameters = new Dictionary<string, object>() {{"HighScore_BackClick", "1"}};
                twAnalyticsManager.AnalyticsEvent((twAnalyticsTag) aCurrentTag, parameters);


                Singleton<twUIManager>.instance.OnCanvasCmd(this, twUICmd.iCloseHighscore); //关闭游戏结算界面
                SoundManager.GetSoundManager().PlayClics();

                Libao.show(Libao.LibaoByScreenName.MainScreenByBack);
            }
                
        }
    }

    public override void FadeOutComplete()
    {
        base.FadeOutComplete();

        timelinecontrl.SetTimeLineDataActive("TaskReward", false);
        timelinecontrl.SetTimeLineDataActive("TaskQuiken", false);
    }

    /// <summary>
    /// Back input goes through the return button handler, so it sends the same analytics and close
    /// command. The enabled check there means a disabled return button also blocks back.
    /// </summary>
    protected override  void OnBack()
    {
        base.OnBack();

        // 接管
        OnBtnReturnClick(this.BtnReturn.gameObject);
    }

    /// <summary>
    /// Uses the same guard as the return button and sends iStartGame, so a new run starts directly
    /// from the results screen.
    /// </summary>
    void OnBtnRetryClick(GameObject go)
    {
        if (go == BtnRetry.gameObject)
        {
            if (BtnRetry.enabled)
            {
                //Analytics- 重新开始
                int currentTag = (int) twAnalyticsTag.Click_HighscoreRetry;
                Dictionary<string, object> parameters = new Dictionary<string, object>() {{"HighScore_Retry", "1"}};
                twAnalyticsManager.AnalyticsEvent((twAnalyticsTag) currentTag, parameters);
                Singleton<twUIManager>.instance.OnCanvasCmd(this, twUICmd.iStartGame); //重新开始游戏
                SoundManager.GetSoundManager().PlayClics();
            }
        }
    }

    #endregion
}
