/*
 * Shows one purchasable pack in a shop widget and starts its purchase. The base class binds child
 * components by name, and OnInitComplete then takes the Image, Text and Button references it needs
 * from those dictionaries and hooks up the buy button. setItem stores the pack in _curPack and
 * fills the widget, and OnEnable calls it again so the view refreshes whenever the widget is
 * enabled. A buy click hands _curPack to the IAP manager, and PurchasRetCallBack handles the
 * result. For the double-coin pack it saves a bought flag, which setItem later reads back to show
 * the same greyed, disabled state.
 */
using System.Collections.Generic;
using UnityEngine;
using SmartLocalization;
using DG.Tweening;
using UnityEngine.UI;
using System;

public class twUIWidgtVirtualPack : twUIWidgtsBase
{
	/// <summary>
	/// 资源
	/// </summary>
	private Image ImgPackIcon;
	private Text Textdesc;
	private Button btnBuy;
	private Text txtPackPrice;
	private Image imgPackPriceType;
    private Text TextTitle;
    private Image DiscountIcon;
    private Text DiscountText;
    private Text DiscountTextbg;
    private Image ImgeButton;

    /// <summary>
    /// 当前的商品
    /// </summary>
    IAPBaseItem _curPack;
	
	/// <summary>
	/// Each key must match a child GameObject name collected by the base class's Awake walk, and
	/// TryGetValue leaves the field null when no such child exists. ImgeButton is the buy button's
	/// own Image, kept so its sprite can be swapped to grey.
	/// </summary>
	protected override void OnInitComplete()
	{
		base.OnInitComplete();

		dictImage.TryGetValue("ImgPackIcon", out ImgPackIcon);
        dictImage.TryGetValue("imgPackPriceType", out imgPackPriceType);
        dictImage.TryGetValue("DiscountIcon",out DiscountIcon);

        dictText.TryGetValue("Textdesc", out Textdesc);
		dictText.TryGetValue("txtPackPrice", out txtPackPrice);
        dictText.TryGetValue("TextTitle", out TextTitle);
        dictText.TryGetValue("DiscountText", out DiscountText);
        dictText.TryGetValue("DiscountTextbg", out DiscountTextbg);
        InitButtonClick("btnBuy", ref btnBuy, OnBuyPackClick);
        ImgeButton = btnBuy.gameObject.GetComponent<Image>();
    }

	void OnBuyPackClick(GameObject go)
	{
		// The enabled check blocks a purchase once setItem or PurchasRetCallBack has disabled the
		// button for a bought double-coin pack.
		if(go == btnBuy.gameObject && btnBuy.enabled == true)
		{
			// The outcome arrives later in PurchasRetCallBack. _canvasParent is whatever canvas
			// was set through AttachCanvas.
			Singleton<twIAPManager>.Instance.PurchasIAPPack (_curPack, _canvasParent, PurchasRetCallBack) ;
		}
	}

	void PurchasRetCallBack(PurchasRetCode ret)
	{
		// Only a successful result for a pack whose exact runtime type is IAPVirtualCurrencyItem
		// is handled, because GetType is compared and subclasses do not match. Any other result or
		// pack type does nothing.
		if(PurchasRetCode.iSuccess == ret && _curPack.GetType() == typeof(IAPVirtualCurrencyItem))
		{
			IAPVirtualCurrencyItem curpack = _curPack as IAPVirtualCurrencyItem;
            //First buy award
            if (curpack.bundleTag == ConstPurcahsUnit_Pack.PackTag.DOUBLE_CION_PACK)
            {
                twAnalyticsManager.AnalyticsEvent(twAnalyticsTag.AVALUE_1, new Dictionary<string, object>() { { "Shop_DoubleCrystalClick", "1" } });
                // setItem reads this same key, so the next refresh also shows the bought state.
                twGameProgress.SetBool(curpack.bundleTag.ToString(), true);
                TextTitle.text = curpack.name;
                ImgPackIcon.sprite = SpriteContainer.GetSprite(curpack.icon);
                ImgeButton.sprite = SpriteContainer.GetSprite("UI_Button_Grey");
                Textdesc.text = string.Format(curpack.desc, curpack.rewardvalue);
                imgPackPriceType.gameObject.SetActive(false);
                txtPackPrice.text = "  "+"已购买";
                btnBuy.enabled = false;
            }
			// Every successful virtual-currency purchase logs an event keyed by its bundle tag,
			// including the double-coin case above.
			twAnalyticsManager.AnalyticsEvent(twAnalyticsTag.AVALUE_1,new Dictionary<string, object>(){{curpack.bundleTag.ToString(),"1"}});
		}
	}

	/// <summary>
	/// Awake, and so OnInitComplete, runs before OnEnable, so the field references are bound by
	/// this point. Until the first setItem call, _curPack is null and the call changes nothing.
	/// </summary>
	void OnEnable()
	{
		setItem (_curPack);
	}
	
	public void setItem(IAPBaseItem pack)
	{
		// A null pack leaves both _curPack and the displayed content unchanged.
		if(pack != null)
		{
			_curPack = pack;
            //第一次兑换不限量连击宝箱是双倍显示的
            if (_curPack.GetType() == typeof(IAPVirtualCurrencyItem))
            {
                IAPVirtualCurrencyItem curpack = _curPack as IAPVirtualCurrencyItem;
                if (curpack.bundleTag == ConstPurcahsUnit_Pack.PackTag.DOUBLE_CION_PACK)
                {
                    // The default of false means a double-coin pack that was never bought falls
                    // through to the normal priced display.
                    bool isbuy = twGameProgress.GetBool(curpack.bundleTag.ToString(), false);
                    if (isbuy)
                    {
                        TextTitle.text = pack.name;
						ImgPackIcon.sprite = SpriteContainer.GetSprite(pack.icon);
                        ImgeButton.sprite = SpriteContainer.GetSprite("UI_Button_Grey");
                        Textdesc.text = string.Format(pack.desc, pack.rewardvalue);
                        imgPackPriceType.gameObject.SetActive(false);
                        txtPackPrice.text = "  " + "已购买";
                        btnBuy.enabled = false;
                        // Returning early skips the price and discount setup, so DiscountIcon
                        // keeps whatever visibility it had before.
                        return;
                    }
                }
            }
			ImgPackIcon.sprite =  SpriteContainer.GetSprite(pack.icon);
			imgPackPriceType.sprite = SpriteContainer.GetSprite(VirtualCurrency.GetVirtualCurrencyIcon( pack.costtype));
            TextTitle.text = pack.name;
			Textdesc.text = string.Format(pack.desc, pack.rewardvalue);

            txtPackPrice.text = pack.costprice.ToString();

            if (_curPack.bShowdiscount)
            {
                DiscountIcon.gameObject.SetActive(true);
                DiscountIcon.sprite = SpriteContainer.GetSprite(_curPack.discounticon);
                // Splits the discount text at its first dot. For example, "7.5" puts "7" in
                // DiscountText and ".5" in DiscountTextbg. With no dot (index -1) or a leading dot
                // (index 0), neither text is changed.
                int temp = _curPack.discounttext.IndexOf(".");
                if (temp > 0)
                {
                    string text1 = _curPack.discounttext.Substring(0, temp);
                    string text2 = _curPack.discounttext.Substring(temp, _curPack.discounttext.Length - temp);
                    DiscountText.text = text1;
                    DiscountTextbg.text = text2;
                }
            }
            else
            {
                DiscountIcon.gameObject.SetActive(false);
            }
        }
	}
}
