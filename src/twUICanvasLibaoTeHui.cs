/*
 * Shows a one-time special-offer pack dialog that fades in only while IsBuyTeHui is 0. The hero
 * pack dialog also sets that flag on its own purchase, which hides this one too. The show hook
 * logs an analytics event and picks the plain or _HB widget set. A successful purchase grants
 * diamonds, unlocks a hero, refreshes the main menu HUD and closes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class twUICanvasLibaoTeHui : twUICanvasBase
{

    public GameObject CanvasLibao;

    Button btnClose;
    Button btnClose_HB;
    Button btnPurchas;
    Button btnPurchas_HB;

    Image Image_des;
    Image Image_des_HB;

    /// <summary>
    /// Holds the item from the latest purchase click for the IAP call.
    /// </summary>
    IAPBaseItem _curPack;
    /// <summary>
    /// The plain and _HB buttons are routed to shared handlers.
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

        this.OnCommonStringCallBack = CommonStringCallBack;

    }

    void CommonStringCallBack(string key, string param)
    {
        Dictionary<string, object> parameters1 = new Dictionary<string, object>();
        parameters1.Add("Libao_Tehui_Pop", "1");
        twAnalyticsManager.AnalyticsEvent(twAnalyticsTag.Event, parameters1);


        // Exactly one member of each plain/_HB widget pair is made active, according to
        // islibaohbon.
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
        int buyRebornCoin = PlayerPrefs.GetInt("IsBuyTeHui", 0);
        // When the flag is nonzero, CanvasFadeIn is skipped and the dialog does not appear.
        if (buyRebornCoin == 0)
            twUITweener.CanvasFadeIn(this, null);
    }




    private void OnCloseClick(GameObject go)
    {
        ClosePurchasDlg();
        SoundManager.GetSoundManager().PlayClics();
    }

    /// <summary>
    /// Rewards are granted only in the callback on iSuccess. Other results leave the dialog open
    /// with nothing changed.
    /// </summary>
    private void OnPurchasClick(GameObject go)
    {
        SoundManager.GetSoundManager().PlayClics();
        _curPack = twIAPManager.instance.GetIAPItemInfo("TEHUIDA_LIBAO");
        twIAPManager.Instance.PurchasIAPPack(_curPack, this,
            (ret) =>
            {
                if (ret == PurchasRetCode.iSuccess)
                {

                    // Setting the flag first keeps this dialog hidden on later shows, even though
                    // the rewards follow.
                    PlayerPrefs.SetInt("IsBuyTeHui", 1);
                    VirtualCurrency.AddCurrency(VirtualCurrency.CurrencyType.Diamond, 99);
                    twGameProgress.SetHeroUnlocked(10003, true);
                    Singleton<twUIManager>.Instance.MainMenuHud.updateLibo();
                    ClosePurchasDlg();
                }
            });
    }

    /// <summary>
    /// Fires and clears OnCloseCompleted so the close listener runs at most once, then fades the
    /// canvas out.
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
    /// Back closes the dialog through the same path as the close buttons.
    /// </summary>
    protected override void OnBack()
    {
        base.OnBack();
        ClosePurchasDlg();
    }
}
