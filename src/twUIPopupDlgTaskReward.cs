/*
 * Shows a daily task's reward and grants it either once or doubled. SetParamDailyTasksRecord
 * supplies the record. CommonStringCallBack, registered as the base class's string callback, fills
 * in the description and up to two reward icons, sets the Android double price and starts the
 * fade-in. Doubling goes through a video ad on iOS and a diamond purchase elsewhere. Every
 * successful path ends in HandleShowVideoTaskRewardDoubleResult, which adds the currencies, closes
 * the dialog and shows a success tip. The half price is offered once per local calendar day,
 * tracked in PlayerPrefs.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

//任务奖励
public class twUIPopupDlgTaskReward : twUICanvasBase
{
    private const float animdelta = 0.1f;
    private const float animduration = 1f;
    private Button Task_Reward_btnClose;
    private Button Task_Reward_btnReceive;
    private Button btnDoubleReceive_android;
    private Text btnDoubleReceive_Diamond_Text;
    private Button btnDoubleReceive;
    private Text Task_Reward_TxtContent;
    private Text Task_Reward_Text1;
    private Text Task_Reward_Text2;

    private Image Task_Reward_Image1;
    private Image Task_Reward_Image2;
    /// <summary>
    /// Computed in CommonStringCallBack on Android; read when choosing the purchase price and when
    /// deciding whether to record the purchase time.
    /// </summary>
    private bool isHalfPrice;


    /// <summary>
    /// Set by whichever receive button was pressed and read later, possibly after an ad or purchase
    /// completes, to decide whether amounts are multiplied by 2.
    /// </summary>
    private bool isDouble;

    private DailyTasksRecord taskrecord;

    private Ease ease = Ease.InSine;

    protected override void OnInitComplete()
    {
        base.OnInitComplete();
        dictText.TryGetValue("btnDoubleReceive_Diamond_Text", out btnDoubleReceive_Diamond_Text);
        dictText.TryGetValue("Task_Reward_TxtContent", out Task_Reward_TxtContent);
        dictText.TryGetValue("Task_Reward_Text1", out Task_Reward_Text1);
        dictText.TryGetValue("Task_Reward_Text2", out Task_Reward_Text2);

        dictImage.TryGetValue("Task_Reward_Image1", out Task_Reward_Image1);
        dictImage.TryGetValue("Task_Reward_Image2", out Task_Reward_Image2);

        InitButtonClick("Task_Reward_btnClose", ref Task_Reward_btnClose, OnCloseClick);
        InitButtonClick("Task_Reward_btnReceive", ref Task_Reward_btnReceive, OnBtnTaskRewardClick);
        InitButtonClick("btnDoubleReceive_android", ref btnDoubleReceive_android, OnBtnTaskRewardDoubleClick);
        InitButtonClick("btnDoubleReceive", ref btnDoubleReceive, OnBtnTaskRewardDoubleClick);
        // Only one double button is visible: the plain one on iOS (video ad) and the _android one
        // elsewhere (diamond purchase); both call the same handler.
        if (_gVariable.PLATFORM_TYPE == (int)twPlateformType.PLATFORM_IOS)
        {
            btnDoubleReceive_android.gameObject.SetActive(false);
            btnDoubleReceive.gameObject.SetActive(true);
        }
        else
        {
            btnDoubleReceive_android.gameObject.SetActive(true);
            btnDoubleReceive.gameObject.SetActive(false);
        }
        OnCommonStringCallBack = CommonStringCallBack;
    }

    //打开窗口设置参数 领取记录数据
    public void SetParamDailyTasksRecord(DailyTasksRecord record)
    {
        // Must be set before either receive button is used: the grant loop reads record.rewardes,
        // which fails on a null record.
        this.taskrecord = record;
    }

    void CommonStringCallBack(string key, string param)
    {
        if (_gVariable.PLATFORM_TYPE == (int)twPlateformType.PLATFORM_ANDROID)
        {
            var now = System.DateTime.Now;
            // The stored value is the DateTime ticks of the last half-price purchase; the default
            // "0" gives DateTime(0), year 1, which never matches today, so a player who has never
            // bought gets the half price.
            long lasttime = long.Parse(PlayerPrefs.GetString("UserRewardPriceHalveDateTime", "0"));
            var last = new System.DateTime(lasttime);

            // Half price (5 diamonds) if no half-price purchase was made today, otherwise the full
            // 10; the label shows the same number.
            if (!isSameDay(now, last))
            {
                isHalfPrice = true;
                btnDoubleReceive_Diamond_Text.text = "5 翻倍";
            }
            else
            {
                isHalfPrice = false;
                btnDoubleReceive_Diamond_Text.text = "10 翻倍";
            }
        }

        if(taskrecord!=null)
        {
            Task_Reward_TxtContent.text = taskrecord.Description;
        }

        // Both icons start hidden and are shown only for rewards that exist, so a one-reward task
        // shows just the first slot.
        Task_Reward_Image1.gameObject.SetActive(false);
        Task_Reward_Image2.gameObject.SetActive(false);

        DailyTasksRecord p = taskrecord;
        if (p != null)
        {
            int i = 0;
            foreach (KeyValuePair<VirtualCurrency.CurrencyType, int> kvp in p.rewardes)
            {
                // The first dictionary entry fills slot 1 and every later entry writes slot 2, so
                // with three rewards the third overwrites the second on screen, though all of them
                // are granted.
                if (i == 0)
                {
                    Task_Reward_Text1.text = "x" + kvp.Value;
                    Task_Reward_Image1.gameObject.SetActive(true);
                    Task_Reward_Image1.sprite = SpriteContainer.GetSprite(VirtualCurrency.GetVirtualCurrencyIcon(kvp.Key));
                }
                else
                {
                    Task_Reward_Text2.text = "x" + kvp.Value;
                    Task_Reward_Image2.gameObject.SetActive(true);
                    Task_Reward_Image2.sprite = SpriteContainer.GetSprite(VirtualCurrency.GetVirtualCurrencyIcon(kvp.Key));
                }
                i = i + 1;
            }
        }

        // The popup only fades in here, after its content is filled.
        twUITweener.CanvasFadeIn(this, null);
    }

    //双倍领取
    private void OnBtnTaskRewardDoubleClick(GameObject go)
    {
        isDouble = true;
        if (_gVariable.PLATFORM_TYPE == (int)twPlateformType.PLATFORM_IOS)
        {
            AdsManager.Instance.ShowVideoAd(HandleShowVideoTaskRewardDoubleResult);
        }
        else
        {
            int price = 0;
            if (isHalfPrice)
            {
                price = 5;
            }
            else
            {
                price = 10;
            }
            Singleton<twIAPManager>.Instance.PurchasDynamicItem("FastPurchas", VirtualCurrency.CurrencyType.Diamond, price, this, (ret) =>
            {
                if (ret == PurchasRetCode.iSuccess)
                {
                    // Only half-price purchases are stamped, so the discount is used up for the
                    // rest of the local calendar day; a full-price purchase keeps the earlier
                    // stamp. A purchase that does not return iSuccess grants nothing and leaves
                    // the dialog open.
                    if (isHalfPrice)
                    {
                        long lasttime = System.DateTime.Now.Ticks;
                        PlayerPrefs.SetString("UserRewardPriceHalveDateTime", lasttime.ToString());
                    }
                    HandleShowVideoTaskRewardDoubleResult(true);

                }

            });
        }
    }

    /// <summary>
    /// Normal receive skips the ad and the purchase and grants the amounts once.
    /// </summary>
    private void OnBtnTaskRewardClick(GameObject go)
    {
        isDouble = false;
        HandleShowVideoTaskRewardDoubleResult(true);
    }

    void HandleShowVideoTaskRewardDoubleResult(bool result)
    {
        Debug.Log("视频播放的结果.result=" + result);
        if (result)
        {

            // Example: a record of 50 crystals and 2 diamonds grants 100 and 4 when doubled, and
            // 50 and 2 otherwise.
            foreach (KeyValuePair<VirtualCurrency.CurrencyType, int> kvp in taskrecord.rewardes)
            {
                if (isDouble)
                {
                    VirtualCurrency.AddCurrency(kvp.Key, kvp.Value * 2);
                }
                else
                {
                    VirtualCurrency.AddCurrency(kvp.Key, kvp.Value);
                }
            }

            OnBack();

            // A one-button notice with an empty callback, shown through twUIManager.ShowTips.
            Singleton<twUIManager>.Instance.ShowTips(null, true, "提 示", "领取成功!", false, string.Empty, true, "确定", ()=>
            {

            }, TextAnchor.MiddleCenter);
            // The record is dropped after granting, so the next show needs a fresh
            // SetParamDailyTasksRecord.
            taskrecord = null;
        }
    }

    /// <summary>
    /// Compares only the year, month and day of the two local times: 23:59 and 00:01 on the next
    /// day count as different days.
    /// </summary>
    bool isSameDay(System.DateTime dateBegin, System.DateTime dateEnd)
    {
        bool isSameDay = false;

        if (dateEnd.Year == dateBegin.Year && dateEnd.Month == dateBegin.Month && dateEnd.Day == dateBegin.Day)
        {
            isSameDay = true;
        }

        return isSameDay;
    }

    /// <summary>
    /// Closing grants nothing.
    /// </summary>
    void OnCloseClick(GameObject go)
    {
        if (go == Task_Reward_btnClose.gameObject && Task_Reward_btnClose.enabled)
        {
           
            SoundManager.GetSoundManager().PlayClics();
            OnBack();
        }
    }

  

    public override void FadeInComplete()
    {
        base.FadeInComplete();
    }

    public override void FadeOutComplete()
    {
        base.FadeOutComplete();
    }

    protected override void OnBack()
    {
        base.OnBack();
        // Closes this dialog under the Dlg_Task_Reward tag.
        Singleton<twUIManager>.instance.ClosePopupDlg(twUICanvasTag.Dlg_Task_Reward, true);
    }
}
