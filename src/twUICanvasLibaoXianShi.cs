/*
 * Shows a purchase dialog for the "XIANSHIHUODONG_LIBAO" store pack. OnInitComplete caches the
 * images, connects both close buttons and both purchase buttons, and registers
 * CommonStringCallBack. Each time that callback runs, it picks the visible button and image set
 * from BwsManager.Instance.islibaohbon and the platform. It fades the canvas in only while the
 * "IsBuyXianShi" preference is still 0. A successful purchase sets that preference, grants
 * currency, refreshes the main menu and closes through ClosePurchasDlg, which notifies
 * OnCloseCompleted before fading out.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class twUICanvasLibaoXianShi : twUICanvasBase
{

    public GameObject CanvasLibao;

    private UnityEngine.UI.Button btnClose;
    private UnityEngine.UI.Button btnClose_HB;
    private UnityEngine.UI.Button btnPurchas;
    private UnityEngine.UI.Button btnPurchas_HB;

    private UnityEngine.UI.Image Image_des;
    private UnityEngine.UI.Image Image_des_HB;
    private UnityEngine.UI.Image Image_des2;
    private UnityEngine.UI.Image Image_des2_HB;
    private UnityEngine.UI.Image Image_des2_IOS;

    /// <summary>
    /// Fetched again from twIAPManager on every purchase click and handed to PurchasIAPPack.
    /// </summary>
    private IAPBaseItem _curPack;

    protected override void OnInitComplete()
    {
        base.OnInitComplete();

        // CommonStringCallBack uses all five images without a null check, so the canvas must
        // contain an image under each of these names.
        dictImage.TryGetValue("Image_des", out Image_des);
        dictImage.TryGetValue("Image_des_HB", out Image_des_HB);
        dictImage.TryGetValue("Image_des2", out Image_des2);
        dictImage.TryGetValue("Image_des2_HB", out Image_des2_HB);
        dictImage.TryGetValue("Image_des2_IOS", out Image_des2_IOS);

        // Each plain/_HB pair shares one handler, so only which button is active differs between
        // the two looks.
        InitButtonClick("btnClose", ref btnClose,OnCloseClick);
        InitButtonClick("btnClose_HB", ref btnClose_HB, OnCloseClick);

        InitButtonClick("btnPurchas", ref btnPurchas, OnPurchasClick);
        InitButtonClick("btnPurchas_HB", ref btnPurchas_HB, OnPurchasClick);

        // The layout choice and fade-in run on every invocation of this callback, not once at
        // init.
        OnCommonStringCallBack = CommonStringCallBack;
    }

    private void CommonStringCallBack(string key, string param)
    {
        // The two branches mirror each other, so exactly one object of each plain/_HB pair is
        // active afterwards.
        if (BwsManager.Instance.islibaohbon)
        {
            btnPurchas.gameObject.SetActive(false);
            btnPurchas_HB.gameObject.SetActive(true);

            Image_des.gameObject.SetActive(false);
            Image_des_HB.gameObject.SetActive(true);
            Image_des2.gameObject.SetActive(false);
            Image_des2_HB.gameObject.SetActive(true);
            btnClose.gameObject.SetActive(false);
            btnClose_HB.gameObject.SetActive(true);
        }
        else
        {
            btnPurchas.gameObject.SetActive(true);
            btnPurchas_HB.gameObject.SetActive(false);

            Image_des.gameObject.SetActive(true);
            Image_des_HB.gameObject.SetActive(false);
            Image_des2.gameObject.SetActive(true);
            Image_des2_HB.gameObject.SetActive(false);
            btnClose.gameObject.SetActive(true);
            btnClose_HB.gameObject.SetActive(false);
        }

        // This check runs after the branch above and overrides it: on iOS, Image_des and
        // Image_des2 are hidden in either case, while the _HB images keep whatever that branch
        // set.
        if (_gVariable.PLATFORM_TYPE == (int)eBuildPlatform.iIos)
        {
            Image_des2_IOS.gameObject.SetActive(true);
            Image_des2.gameObject.SetActive(false);
            Image_des.gameObject.SetActive(false);
        }
        else
        {
            Image_des2_IOS.gameObject.SetActive(false);
        }

        // A value of 0 means the pack was never bought. Once it is 1, the layout is still set up
        // but the canvas is not faded in, so the dialog stays hidden.
        int state = PlayerPrefs.GetInt("IsBuyXianShi", 0);

        if (state == 0)
        {
            twUITweener.CanvasFadeIn(this);
        }
    }

    private void OnCloseClick(GameObject go)
    {
        ClosePurchasDlg();
        SoundManager.GetSoundManager().PlayClics();
    }

    private void OnPurchasClick(GameObject go)
    {
        SoundManager.GetSoundManager().PlayClics();

        _curPack = Singleton<twIAPManager>.instance.GetIAPItemInfo("XIANSHIHUODONG_LIBAO");

        // Only PurchasRetCode.iSuccess is handled. Any other result leaves the dialog open and
        // changes nothing.
        Singleton<twIAPManager>.Instance.PurchasIAPPack(_curPack, this, (PurchasRetCode ret) =>
        {
            if (ret == PurchasRetCode.iSuccess)
            {
                // The flag is saved first so that later invocations of CommonStringCallBack no
                // longer fade the dialog in. The grant is 1000 Crystal and 20 Diamond.
                PlayerPrefs.SetInt("IsBuyXianShi", 1);
                VirtualCurrency.AddCurrency(VirtualCurrency.CurrencyType.Crystal, 1000);
                VirtualCurrency.AddCurrency(VirtualCurrency.CurrencyType.Diamond, 20);
                Singleton<twUIManager>.Instance.MainMenuHud.updateLibo();
                ClosePurchasDlg();

                // The success tip is shown only on the Google build platform.
                if (_gVariable.PLATFORM_TYPE == (int)eBuildPlatform.iGoogle)
                {
                    Singleton<twUIManager>.Instance.ShowTips(null, true,
                       "提 示", string.Format("恭喜，购买限时礼包成功"));
                }
            }

        });
    }

    private void ClosePurchasDlg()
    {
        // The listener is cleared after it is called, so it runs at most once even if closing
        // happens again. The fade-out still runs on every call.
        if (OnCloseCompleted != null)
        {
            OnCloseCompleted((twUICanvasBase)this);
            OnCloseCompleted = null;
        }
        twUITweener.CanvasFadeOut(this);
    }

    public override void FadeOutComplete()
    {
        base.FadeOutComplete();
    }

    protected override void OnBack()
    {
        base.OnBack();
        // The back action closes the dialog the same way as the close buttons, including the
        // one-time listener notification.
        ClosePurchasDlg();
    }
}
