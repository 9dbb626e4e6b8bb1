/*
 * Runs the daily chest. A summary under the task list shows how many tasks were done today, and a
 * popup pays out the chest rewards. GameStats.TaskCount sets the state: below 5 the chest is not
 * ready, exactly 5 makes it claimable with a plain button and a double button, and above 5 it
 * counts as claimed. A claim goes through the receive button or the ad or purchase callback, then
 * SaveData, then PaymentIncentive, which grants the rewards, raises TaskCount by one and closes
 * the popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Assets.SmartLocalization;
using DesignPatterns;
using DG.Tweening;

///描        述:      每日任务弹窗
public class DailyTasksPop : Singleton<DailyTasksPop>
{
    /// <summary>
    /// Seconds between reward icons spawned by StartAnimation.
    /// </summary>
    private const float animdelta = 0.1f; 
    private const float animduration = 1f;
    [HideInInspector]   
    public const int dilyTaskCompletestotal = 10;
    public GameObject RewardPrefab;
    
    #region tps界面的控件
    [Header("任务列表的Tps背景")] public Image taskInfoImagebg;
    [Header("主页宝箱按钮")]     public Button taskChestBtn;

    [Header("主页宝箱按钮")]     public Image taskChestTips;
    [Header("主页宝箱描叙")]       public Text taskChestDes;

    #endregion
    #region 弹窗界面控件   
    [Header("弹窗canvas")] public UnityEngine.Canvas popCanvas;
    [Header("弹窗透明背景")]       public Image popBg;
    [Header("弹窗领取按钮")]       public Button receiveBtn;
    [Header("弹窗观看视频按钮")]    public Button receiveVideoBtn;  
    [Header("弹窗观看视频按钮android")]    public Button receiveVideoBtn_android;
    [Header("弹窗关闭按钮")]       public Button closeBtn;
    [Header("弹窗确定按钮")]       public Button okBtn; 
    [Header("弹窗宝箱描述")]        public Text receiveTxtDec;
    [Header("弹窗奖品类型1")]       public Image receiveImag1;
    [Header("弹窗奖励1")]          public Text receiveTxtAmount1;
    [Header("弹窗奖品类型2")]       public Image receiveImag2;
    [Header("弹窗奖励2")]          public Text receiveTxtAmount2;
    #endregion

    /// <summary>
    /// Set by SaveData just before PaymentIncentive reads it; true pays every reward twice.
    /// </summary>
    private bool isDouble;

    /// <summary>
    /// Diamond amount of the chest reward, filled in by updateDilyTaskInfo. StartAnimation spawns
    /// this many icons, so it relies on that method having run first.
    /// </summary>
    int rewardValue = 0;
    private Ease es = Ease.InSine;
    // Use this for initialization
    void Start()
    {
        // The popup starts hidden; taskChestBtnClick opens it. Both double-reward buttons and both
        // close buttons share one handler each.
        popCanvas.enabled = false;

        taskChestBtn.onClick.AddListener(delegate()
        {
            taskChestBtnClick();
        });
        receiveBtn.onClick.AddListener(delegate()
        {
            receiveBtnClick();
        });
        receiveVideoBtn.onClick.AddListener(delegate()
        {
            receiveVideoBtnClick();
        });
        receiveVideoBtn_android.onClick.AddListener(delegate()
        {
            receiveVideoBtnClick();
        }); 

        closeBtn.onClick.AddListener(delegate()
        {
            closeBtnClick();
        });
        okBtn.onClick.AddListener(delegate()
        {
            closeBtnClick();
        });
    }
    /// <summary>
    /// Called by DailyTasksList after every rebuild and by taskChestBtnClick. It refreshes the
    /// counter, the reward slots and the claim buttons from twDailyTasksManager and GameStats.
    /// </summary>
    public void updateDilyTaskInfo()
    {
        if (5 < twGameManager.GetGameManager().GameStats.TaskCount)   //表示宝箱领取完成
        {
            taskInfoImagebg.gameObject.SetActive(false);
        }
        else
        {
            taskInfoImagebg.gameObject.SetActive(true);
        }

        int value = 0;
        // When the completed count and the tracked count differ in parity, the shown value is the
        // completed count minus one, with a floor of 0, and an error is logged. For example, 3
        // completed and 2 tracked gives parity 1 against 0, so 2/10 is shown; 4 and 2 match, so
        // 4/10 is shown.
        int comA = twDailyTasksManager.Instance.dilyTaskCompletes.Count % 2;
        int comB = twDailyTasksManager.Instance.trackedDailyTask.Count % 2;
        if (comA != comB)
        {
            if(twDailyTasksManager.Instance.dilyTaskCompletes.Count>0)
            {
                value = twDailyTasksManager.Instance.dilyTaskCompletes.Count - 1;
            }
            else
            {
                value = 0;
            }
            Debug.LogError("任务数据存在异常，请核查！！！！！");
        }
        else
        {
            value = twDailyTasksManager.Instance.dilyTaskCompletes.Count;
        }

        string text = string.Format("今日完成任务{0}个", "<color=#E7001BFF>" + value + "/" + dilyTaskCompletestotal + "</color>");
        taskChestDes.text = text;
        text = string.Format("今日完成任务{0}获得以下奖励", "<color=#E7001BFF>" + value + "/" + dilyTaskCompletestotal + "</color>");
        receiveTxtDec.text = text;

        DailyTasksRecord item = twDailyTasksManager.Instance.GetDailyTasksSpecialData();
        int i = 0;

        // The first reward fills slot 1 and later ones overwrite slot 2. A Diamond entry in any
        // position sets rewardValue.
        foreach (KeyValuePair<VirtualCurrency.CurrencyType, int> itemreward in item.rewardes)
        {

            if (itemreward.Key == VirtualCurrency.CurrencyType.Diamond)
            {
                rewardValue = itemreward.Value;
            }
            if (i == 0)
            {
                receiveTxtAmount1.text = "x" + itemreward.Value;
                receiveImag1.sprite = SpriteContainer.GetSprite(VirtualCurrency.GetVirtualCurrencyIcon(itemreward.Key));

            }
            else
            {
                receiveTxtAmount2.text = "x" + itemreward.Value;
                receiveImag2.sprite = SpriteContainer.GetSprite(VirtualCurrency.GetVirtualCurrencyIcon(itemreward.Key));
            }

            i++;
        }

        // Exactly 5 means the chest is claimable: the tip marker, the receive button and the
        // platform's double button are shown, and the OK button is hidden.
        if (twGameManager.GetGameManager().GameStats.TaskCount == 5)  //表示该领取宝箱了
        {

            taskChestTips.gameObject.SetActive(true);
            okBtn.gameObject.SetActive(false);
            receiveBtn.gameObject.SetActive(true);
            if (_gVariable.PLATFORM_TYPE == 1)
            {
                receiveVideoBtn.gameObject.SetActive(true);
            }
            else
            {
                receiveVideoBtn_android.gameObject.SetActive(true);
            }
        }
        else
        {
            // Above 5 the chest has been paid out, and the description is replaced by the
            // already-claimed message.
            if (5 < twGameManager.GetGameManager().GameStats.TaskCount)   //表示宝箱已经发放完毕
            {
                receiveTxtDec.text = "今天任务奖励已经领取，明天继续";
            }

            taskChestTips.gameObject.SetActive(false);
            okBtn.gameObject.SetActive(true);
            receiveBtn.gameObject.SetActive(false);
            if (_gVariable.PLATFORM_TYPE == 1)
            {
                receiveVideoBtn.gameObject.SetActive(false);
            }
            else
            {
                receiveVideoBtn_android.gameObject.SetActive(false);
            }
        }
        
    }
    #region 弹窗的方法
    /// <summary>
    /// The platform buttons are set before updateDilyTaskInfo runs, so that method makes the final
    /// choice and hides the double button again unless TaskCount is exactly 5.
    /// </summary>
    private void taskChestBtnClick()
    {
        int e_code = (int)twAnalyticsTag.Keys;
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("Task_Chest_Click", "1");
        twAnalyticsManager.AnalyticsEvent((twAnalyticsTag)e_code, data);
        if (_gVariable.PLATFORM_TYPE == 1)            
        {
            receiveVideoBtn.gameObject.SetActive(true); 
            receiveVideoBtn_android.gameObject.SetActive(false);
        }
        else
        {
            receiveVideoBtn.gameObject.SetActive(false); 
            receiveVideoBtn_android.gameObject.SetActive(true);
        }
        popCanvas.enabled = true;
        popCanvas.gameObject.SetActive(true);
        // Half-transparent gray behind the popup: RGB 84 of 255 with alpha 128 of 255.
        popBg.color = new Color(84f / 255, 84f / 255, 84f / 255, 128f / 255);

        updateDilyTaskInfo();
        SoundManager.GetSoundManager().PlayClics();
    }

    private void receiveBtnClick()
    {
        SaveData(false);
    }

    /// <summary>
    /// When PLATFORM_TYPE is 1 a video ad plays; otherwise 20 diamonds are charged. Either way, a
    /// doubled payout happens only on a success result.
    /// </summary>
    private void receiveVideoBtnClick()
    {
        if (_gVariable.PLATFORM_TYPE == 1)
        {
            int e_code = (int)twAnalyticsTag.Task;
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("Task_DoubleReward", "1");
            twAnalyticsManager.AnalyticsEvent((twAnalyticsTag)e_code, data);

            AdsManager.Instance.ShowVideoAd(HandleShowVideoResult);
        }
        else
        {
            string name = "FastPurchas";
            VirtualCurrency.CurrencyType type = VirtualCurrency.CurrencyType.Diamond;
            int money = 20;
            Singleton<twIAPManager>.Instance.PurchasDynamicItem(name, type, money, twUICanvasBase.GetCanvasByTag(twUICanvasTag.TaskNAchieve), ret =>
            {
                if (ret == PurchasRetCode.iSuccess)
                {
                    this.HandleShowVideoResult(true);
                }
            });

        }

        // This event is logged as soon as the button is pressed, before the ad or purchase
        // finishes and whatever its outcome.
        int _code = (int)twAnalyticsTag.Towngift;
        Dictionary<string, object> _data = new Dictionary<string, object>();
        _data.Add("DialyTaskChest_Get", "1");
        twAnalyticsManager.AnalyticsEvent((twAnalyticsTag)_code, _data);

    }

    private void HandleShowVideoResult(bool result)
    {
        Debug.Log("视频播放的结果.result=" + result);
        if (result)
        {
            SaveData(true);
        }
    }

    /// <summary>
    /// Every claim path ends here, so both the plain and the doubled payout go through
    /// PaymentIncentive.
    /// </summary>
    private void SaveData(bool _isdouble)
    {
        isDouble = _isdouble;
        PaymentIncentive();
    }

    /// <summary>
    /// Hides the popup by disabling the Canvas only; the GameObject stays active. closePop does the
    /// same without the click sound.
    /// </summary>
    private void closeBtnClick()
    {
        popCanvas.enabled = false;
        SoundManager.GetSoundManager().PlayClics();
    }

    private void closePop()
    {
        popCanvas.enabled = false;
    }

    #endregion

    #region 动画逻辑
    /// <summary>
    /// Spawns one icon per diamond every animdelta seconds. For example, 30 diamonds spawn icons
    /// from 0 to 2.9 seconds, and the last one lands after about 3.9 seconds and triggers
    /// PaymentIncentive.
    /// </summary>
    System.Collections.IEnumerator StartAnimation()
    {
        int iCount = rewardValue;
        for (int i = 0; i < iCount; i++)
        {
            MoveReward(i == iCount - 1);
            yield return new WaitForSeconds(animdelta);
        }

        yield return null;
    }

    /// <summary>
    /// Each icon starts at the first reward amount, shrinks to half size while moving to the
    /// diamond counter over one second, and is then destroyed. Only the last icon also pays out.
    /// </summary>
    void MoveReward(bool bLast = false)
    {
        Sequence _seq = DOTween.Sequence();
        GameObject go = GameObject.Instantiate(RewardPrefab) as GameObject;
        RectTransform rt = go.GetComponent<RectTransform>();
        rt.SetParent(receiveTxtAmount1.gameObject.transform);
        rt.localPosition = Vector3.zero;
        rt.localScale = Vector3.one;
        
        Vector3 toPos = Singleton<twUIManager>.Instance.transDiamondPos.position;
        if (!bLast)
        {
            rt.DOScale(0.5f, 1f).SetEase(es).Play();

            rt.DOMove(toPos, 1f).SetEase(es).Play().OnComplete(() =>
                {
                    GameObject.DestroyObject(go);
                });

        }
        else
        {
            rt.DOScale(0.5f, 1f).SetEase(es).Play();
            rt.DOMove(toPos, 1f).SetEase(es).Play().OnComplete(() =>
                {
                    GameObject.DestroyObject(go);
                    this.PaymentIncentive();
                });
        }
    }
    #endregion
    /// <summary>
    /// Each reward of the special record is added, twice over when isDouble is set. For example, a
    /// 30-diamond reward pays 60 when doubled.
    /// </summary>
    private void PaymentIncentive()
    {
        DailyTasksRecord item = twDailyTasksManager.Instance.GetDailyTasksSpecialData();
        foreach(KeyValuePair<VirtualCurrency.CurrencyType,int> p in item.rewardes)
        {
            if(isDouble)
            {
                VirtualCurrency.AddCurrency(p.Key, p.Value * 2);
            }
            else
            {
                VirtualCurrency.AddCurrency(p.Key, p.Value);
            }
        }
        taskInfoImagebg.gameObject.SetActive(false);
        // Raising TaskCount from 5 to 6 marks the chest as claimed, which hides the summary
        // background and the claim buttons on the next refresh.
        twGameManager.GetGameManager().GameStats.TaskCount += 1;
        twGameManager.GetGameManager().GameStats.SaveGameStat();
        closePop();

    }

    protected override void OnClickButtons(GameObject sender)
    {

    }
}
