/*
 * Shows a 30-day VIP pack dialog whose purchase and daily-claim state lives only in PlayerPrefs: a
 * purchase flag, the purchase time and last claim time as tick strings, and a claim counter.
 * OnInitComplete wires the buttons and registers CommonStringCallBack as the hook run when the
 * dialog is shown. That hook logs an analytics event, picks the plain or _HB widget set, expires
 * stale VIP state, and then shows either the purchase button or the claim controls before fading
 * in. A successful purchase grants diamonds and records the start time. Each claim grants
 * diamonds, stamps the claim time and bumps the counter, and DateTimeSubtract turns the purchase
 * date into days remaining.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using System;

public class twUICanvasLibaoBjVip : twUICanvasBase
{

    public GameObject CanvasLibao;

    Button btnClose;
    Button btnClose_HB;
    Button btnPurchas;
    Button btnPurchas_HB;

    Button btnReceive;

    Text TextReceiveInfo;
    Image Image_des;
    Image Image_des_HB;
    /// <summary>
    /// Holds the item looked up on the latest purchase click so it can be handed to the IAP
    /// manager.
    /// </summary>
    IAPBaseItem _curPack;
    /// <summary>
    /// Both close buttons share OnCloseClick and both purchase buttons share OnPurchasClick, so the
    /// _HB variants behave exactly like the plain ones.
    /// </summary>
    protected override void OnInitComplete()
    {
        base.OnInitComplete();
        dictImage.TryGetValue("Image_des", out Image_des);
        dictImage.TryGetValue("Image_des_HB", out Image_des_HB);

        InitButtonClick("btnClose", ref btnClose, OnCloseClick);
        InitButtonClick("btnClose_HB", ref btnClose_HB, OnCloseClick);
        InitButtonClick("btnPurchas", ref btnPurchas, OnPurchasClick);
        InitButtonClick("btnPurchas_HB", ref btnPurchas_HB, OnPurchasClick);
        InitButtonClick("btnReceive", ref btnReceive, OnReceiveClick);
        dictText.TryGetValue("TextReceiveInfo", out TextReceiveInfo);
        this.OnCommonStringCallBack = CommonStringCallBack;


        int buyBjVipFlag = PlayerPrefs.GetInt("IsBuyBjVip", 0);
        // The purchase time is stored as a tick-count string. The default "0" gives year 1, so
        // DateTimeSubtract clamps the distance to 30 and returns 30 - 30 = 0, which triggers the
        // reset below. A stored value that is not a number makes long.Parse throw.
        DateTime curDateTime = new DateTime(long.Parse(PlayerPrefs.GetString("UserBuyBjVipDateTime", "0")));
        int subtractDay = DateTimeSubtract(System.DateTime.Now,curDateTime);
        int BuyBjVipCount = PlayerPrefs.GetInt("BuyBjVipCount", 0);

        // Expiry rule: when no days are left, or more than 30 claims are recorded, all four keys
        // are cleared and the player is back in the not-bought state.
        if ((subtractDay <= 0)
          || (BuyBjVipCount > 30)
          )
        {
            PlayerPrefs.SetInt("IsBuyBjVip", 0);
            PlayerPrefs.SetInt("BuyBjVipCount", 0);
            PlayerPrefs.SetString("UserBuyBjVipDateTime", "0");
            PlayerPrefs.SetString("UserRewardBjVipDateTime", "0");
        }



    }

    /// <summary>
    /// Recomputes everything from PlayerPrefs on each show, so the dialog reflects purchases,
    /// claims and day changes since it was last opened.
    /// </summary>
    void CommonStringCallBack(string key, string param)
    {
        Dictionary<string, object> parameters1 = new Dictionary<string, object>();
        parameters1.Add("Libao_VIP_Pop", "1");
        twAnalyticsManager.AnalyticsEvent(twAnalyticsTag.Event, parameters1);


        // The islibaohbon flag chooses between two parallel widget sets. Each pair is toggled so
        // that exactly one purchase button, one description image and one close button are active.
        if (BwsManager.Instance.islibaohbon)
        {
            btnPurchas.gameObject.SetActive(false);
            btnPurchas_HB.gameObject.SetActive(true);

            Image_des.gameObject.SetActive(false);
            Image_des_HB.gameObject.SetActive(true);

            btnClose.gameObject.SetActive(false);
            btnClose_HB.gameObject.SetActive(true);
        }
        else
        {
            btnPurchas.gameObject.SetActive(true);
            btnPurchas_HB.gameObject.SetActive(false);

            Image_des.gameObject.SetActive(true);
            Image_des_HB.gameObject.SetActive(false);

            btnClose.gameObject.SetActive(true);
            btnClose_HB.gameObject.SetActive(false);
        }

        int buyBjVipFlag = PlayerPrefs.GetInt("IsBuyBjVip", 0);
        DateTime curDateTime = new DateTime(long.Parse(PlayerPrefs.GetString("UserBuyBjVipDateTime", "0")));
        int subtractDay = DateTimeSubtract(System.DateTime.Now, curDateTime);
        Debug.LogError("====>subtractDay=" + subtractDay);
        int BuyBjVipCount = PlayerPrefs.GetInt("BuyBjVipCount", 0);

        // This is the same expiry rule as at init, run again because days may have passed since
        // then. The flag is reread after clearing so the branch below sees 0.
        if ((subtractDay <= 0)
         || (BuyBjVipCount > 30)
         )
        {
            PlayerPrefs.SetInt("IsBuyBjVip", 0);
            PlayerPrefs.SetInt("BuyBjVipCount", 0);
            PlayerPrefs.SetString("UserBuyBjVipDateTime", "0");
            PlayerPrefs.SetString("UserRewardBjVipDateTime", "0");
            buyBjVipFlag = PlayerPrefs.GetInt("IsBuyBjVip", 0);
        }



        // In the not-bought case the claim widgets are hidden and the purchase button chosen above
        // stays visible. In the bought case both purchase buttons are hidden, overriding the
        // choice above.
        if (buyBjVipFlag == 0)
        {
            TextReceiveInfo.gameObject.SetActive(false);
            btnReceive.gameObject.SetActive(false);
        }
        else
        {
            btnPurchas.gameObject.SetActive(false);
            btnPurchas_HB.gameObject.SetActive(false);


            // The last claim time uses the same tick-string format as the purchase time. It is
            // reset to "0" on purchase.
            DateTime rewardDateTime = new DateTime(long.Parse(PlayerPrefs.GetString("UserRewardBjVipDateTime", "0")));
            Debug.LogError("====>UserRewardBjVipDateTime=" + PlayerPrefs.GetString("UserRewardBjVipDateTime", "0"));
            // A claim is offered only when the last claim did not happen on the current day.
            // Otherwise the dialog shows the already-claimed text with no button.
            if (!_gFunction.isSameDay(System.DateTime.Now, rewardDateTime))
            {
                TextReceiveInfo.gameObject.SetActive(true);
                // subtractDay is the days remaining in the 30-day window. For example, 27 shows
                // three days after purchase.
                TextReceiveInfo.text = "剩余" + subtractDay + "天可领取";
                btnReceive.gameObject.SetActive(true);
            }
            else
            {
                TextReceiveInfo.text = "今天已经领取了";
                TextReceiveInfo.gameObject.SetActive(true);
                btnReceive.gameObject.SetActive(false);
            }


        }
        // Fades in whether or not the pack was bought, so a buyer always sees the claim state.
        twUITweener.CanvasFadeIn(this, null);
    }

    /// <summary>
    /// Returns 30 minus the absolute calendar-day distance between the two dates, clamped to 0..30.
    /// For example, bought on the 10th and now the 13th gives a distance of 3, so it returns 27. A
    /// distance of 30 or more returns 0.
    /// </summary>
    int DateTimeSubtract(DateTime d1, DateTime d2)
    {
        Debug.LogError("====>d1.Year=" + d1.Year + " d1.Month=" + d1.Month + " d1.Day=" + d1.Day);
        Debug.LogError("====>d+d2.Year=" + d2.Year + " d2.Month=" + d2.Month + " d2.Day=" + d2.Day);
        // Dropping the time of day makes the distance count calendar days. For example, 23:00 to
        // 01:00 the next day counts as 1.
        d1 = new DateTime(d1.Year, d1.Month, d1.Day);
        d2 = new DateTime(d2.Year, d2.Month, d2.Day);


        int result = System.DateTime.Compare(d1, d2);
        TimeSpan d3 = d1.Subtract(d2);
        // Duration makes the distance absolute, so a stored date in the future reduces the days
        // left just as a past one does.
        TimeSpan d4 = d2.Subtract(d1).Duration();
        Debug.LogError("====>d3.Days=" + d3.Days + "d1.Year=" + d1.Year + " d1.Month=" + d1.Month + " d1.Day=" + d1.Day);
        Debug.LogError("====>d4.Days=" + d4.Days + "d2.Year=" + d2.Year + " d2.Month=" + d2.Month + " d2.Day=" + d2.Day);
        int minusValue = d4.Days;
        if(minusValue > 30)
        {
            minusValue = 30;
        }
        if(minusValue < 0)
        {
            minusValue = 0;
        }
        minusValue = 30 - minusValue;
        return minusValue;

    }

    private void OnCloseClick(GameObject go)
    {
        ClosePurchasDlg();
        SoundManager.GetSoundManager().PlayClics();
    }

    /// <summary>
    /// Rewards and UI changes happen only in the callback on PurchasRetCode.iSuccess. Any other
    /// result leaves the dialog open and PlayerPrefs unchanged.
    /// </summary>
    private void OnPurchasClick(GameObject go)
    {
        SoundManager.GetSoundManager().PlayClics();
        _curPack = twIAPManager.instance.GetIAPItemInfo("BAIJING_VIP");
        twIAPManager.Instance.PurchasIAPPack(_curPack, this,
            (ret) =>
            {
                if (ret == PurchasRetCode.iSuccess)
                {

                    UnityEngine.PlayerPrefs.SetInt("IsBuyBjVip", 1);
                    // The 30-day window starts on this calendar day. Resetting the claim time to
                    // "0" makes the first claim available immediately.
                    UnityEngine.PlayerPrefs.SetString("UserBuyBjVipDateTime", System.DateTime.Now.Ticks + string.Empty);
                    UnityEngine.PlayerPrefs.SetString("UserRewardBjVipDateTime", "0");
                    btnPurchas.gameObject.SetActive(false);
                    btnPurchas_HB.gameObject.SetActive(false);

                    VirtualCurrency.AddCurrency(VirtualCurrency.CurrencyType.Diamond, 300);

                    TextReceiveInfo.gameObject.SetActive(true);
                    // The fixed 30 matches what DateTimeSubtract returns for a purchase made
                    // today, so the text agrees with the next show.
                    TextReceiveInfo.text = "剩余" + 30 + "天可领取";
                    btnReceive.gameObject.SetActive(true);

                    Singleton<twUIManager>.Instance.MainMenuHud.updateLibo();
                }
            });
    }

    /// <summary>
    /// Grants the daily diamonds, then stamps the claim time so the next show on the same day
    /// reports already claimed. The counter it increments feeds the more-than-30 expiry rule.
    /// </summary>
    private void OnReceiveClick(GameObject go)
    {

        VirtualCurrency.AddCurrency(VirtualCurrency.CurrencyType.Diamond, 30);
        UnityEngine.PlayerPrefs.SetString("UserRewardBjVipDateTime", System.DateTime.Now.Ticks.ToString());

        int BuyBjVipCount = PlayerPrefs.GetInt("BuyBjVipCount", 0);
        BuyBjVipCount++;
        PlayerPrefs.SetInt("BuyBjVipCount", BuyBjVipCount);

        DateTime rewardDateTime = new DateTime(long.Parse(PlayerPrefs.GetString("UserRewardBjVipDateTime", "0")));
        Debug.LogError("====>d2.Year=" + rewardDateTime.Year + " d2.Month=" + rewardDateTime.Month + " d2.Day=" + rewardDateTime.Day);

        ClosePurchasDlg();
    }

    /// <summary>
    /// OnCloseCompleted is invoked and then cleared before fading out. This makes the close
    /// listener fire at most once even if both a close button and back trigger a close.
    /// </summary>
    void ClosePurchasDlg()
    {
        if (OnCloseCompleted != null)
        {
            OnCloseCompleted(this);
            OnCloseCompleted = null;
        }

        twUITweener.CanvasFadeOut(this, null);
    }

    public override void FadeOutComplete()
    {
        base.FadeOutComplete();
    }

    /// <summary>
    /// The back action closes through the same path as the close buttons.
    /// </summary>
    protected override void OnBack()
    {
        base.OnBack();
        ClosePurchasDlg();
    }
}
