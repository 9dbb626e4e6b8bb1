/*
 * Quick-purchase dialog. A caller sends a currency key and a bundle name through
 * OnCommonStringCallBack, which looks up the IAP item, fills the icon, title, count and price
 * fields, and fades the canvas in. The purchase button buys the stored item and closes the dialog
 * on success. Close, back and a successful purchase all go through CloseFastPurchasDlg, which
 * fires OnCloseCompleted once and then fades out.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 快速购买玩家查看详情界面
/// </summary>
public class twUICanvasFastPurchas : twUICanvasBase {

    public GameObject CanvasFastPurchas;            //快速购买面板

    Button btnFPClose;                              //快速购买界面关闭按钮
    Button btnFPPurchas;
    Text TexFPCount;
    Text TextFPPrice;
    Text TextTitle;
    Image ImageDiamond;

    protected override void OnInitComplete()
    {
        base.OnInitComplete();
        //绑定TEXT节点信息
        dictText.TryGetValue("TexFPCount", out TexFPCount);
        dictText.TryGetValue("TextFPPrice", out TextFPPrice);
        dictText.TryGetValue("textFPTitle", out TextTitle);
        //绑定IMAGE节点信息
        dictImage.TryGetValue("ImageDiamond", out ImageDiamond);
        //绑定按钮
        InitButtonClick("btnFPClose", ref btnFPClose, OnFPCloseClick);
        InitButtonClick("btnFPPurchas", ref btnFPPurchas, OnFPPurchasClick);
        OnCommonStringCallBack = CommonStringCallBack;
    }

    
    #region 事件处理

    /// <summary>
    /// Set by each CommonStringCallBack and read by the purchase click, so a purchase uses the item
    /// most recently shown.
    /// </summary>
    IAPBaseItem _curPack;
    /// <summary>
    /// 消息回调 显示礼包信息
    /// </summary>
    void CommonStringCallBack(string key, string bundlename)
    {   

        _curPack = twIAPManager.instance.GetIAPItemInfo(bundlename);
        // The double coin pack takes its icon and texts from the item itself, and only when its
        // runtime type is exactly IAPVirtualCurrencyItem. Other packs take the icon from the
        // currency key and leave the texts unchanged when the lookup finds nothing.
        if (bundlename.Equals(ConstPurcahsUnit_Pack.PackTag.DOUBLE_CION_PACK.ToString()))
        {//双倍金币额度包不存在与礼包中，作为独立礼包购买，需要从IAPItem结构中获取参数，显示礼包信息
            if(_curPack.GetType() == typeof(IAPVirtualCurrencyItem)) { 
                IAPVirtualCurrencyItem item = _curPack as IAPVirtualCurrencyItem;
                ImageDiamond.sprite = SpriteContainer.GetSprite(item.icon);
                TextTitle.text = item.name;
                TexFPCount.text = item.desc;
                TextFPPrice.text = item.costprice + " 购买";
            }
        }
        else
        {
            ImageDiamond.sprite = SpriteContainer.GetSprite(VirtualCurrency.GetVirtualCurrencyIcon(VirtualCurrency.ReturnCurrencyType(key)));
            if (_curPack != null)
            {
                TextTitle.text = _curPack.name;
                TexFPCount.text = " X " + _curPack.rewardvalue;
                TextFPPrice.text = _curPack.costprice + " 购买";
            }
        }
        
        twUITweener.CanvasFadeIn(this);
    }

    /// <summary>
    /// 点击关闭按钮
    /// </summary>
    /// <param name="go"></param>
    void OnFPCloseClick(GameObject go)
    {
        if (go == btnFPClose.gameObject && btnFPClose.enabled)
        {
            CloseFastPurchasDlg();
            SoundManager.GetSoundManager().PlayClics();
        }
    }
    /// <summary>
    /// 购买按钮点击
    /// </summary>
    /// <param name="go"></param>
    void OnFPPurchasClick(GameObject go)
    {
        if (go == btnFPPurchas.gameObject && btnFPPurchas.enabled)
        {
            twAnalyticsManager.AnalyticsEvent(twAnalyticsTag.ZHANGG, new Dictionary<string, object>() { { "FastPurchas_ConfirmClick", "1" } });
           
            twIAPManager.Instance.PurchasIAPPack(_curPack, this, (ret) =>
            {
                // On failure nothing happens and the dialog stays open. On success the double coin
                // pack saves a true flag under its tag name before the dialog closes.
                if (ret == PurchasRetCode.iSuccess)
                {
                    if(_curPack.GetType() == typeof(IAPVirtualCurrencyItem))
                    {
                        IAPVirtualCurrencyItem item = _curPack as IAPVirtualCurrencyItem;
                        if(item.bundleTag == ConstPurcahsUnit_Pack.PackTag.DOUBLE_CION_PACK)
                        {
                            twGameProgress.SetBool(item.bundleTag.ToString(), true);
                        }
                    }
                    CloseFastPurchasDlg();
                }
            });
        }
    }
    #endregion
    /// <summary>
    /// 关闭快速购买界面
    /// </summary>
    void CloseFastPurchasDlg()
    {
        // Clearing the callback after invoking it keeps a second close, such as back during the
        // fade-out, from firing it again.
        if (OnCloseCompleted != null)
        {
            OnCloseCompleted(this);
            OnCloseCompleted = null;
        }
        twUITweener.CanvasFadeOut(this);
    }
 

    /// <summary>
    /// 重写Back事件
    /// </summary>
    protected override void OnBack()
    {
        base.OnBack();
        CloseFastPurchasDlg();
    }

    public override void FadeOutComplete()
    {
        // Tips are closed after the base has disabled input and hidden the mask.
        base.FadeOutComplete();
        twUIManager.instance.CloseTips();
    }
}
