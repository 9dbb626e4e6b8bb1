/*
 * Runs shop purchases. Items priced in crystals, diamonds or soul stones are paid from
 * VirtualCurrency balances, while RMB items go to the platform payment through IAPManager and
 * finish later in HandleShowPayResult. Catalog data comes from four text assets, which Awake
 * parses into a PurcahsUnitCategory and an IAPInterface; most getters only query these two. When a
 * balance is short, the manager plays a sound and then shows a tip, offers the shop, buys a top-up
 * sized to the shortfall, or opens the fast-purchase dialog. The pending RMB pack and its callback
 * are held in fields between ShowPay and the payment result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class twIAPManager : Singleton<twIAPManager> {
    /// <summary>
    /// All four assets must be assigned before Awake runs, because Awake reads .text from each one.
    /// </summary>
    public TextAsset purchasUnitItemData;
    public TextAsset purchasUnitPackData;
    public TextAsset IAPItemSetData;

    [Header("目前计费只用到这一个")]
    public TextAsset IAPPackSetData;
    /// <summary>
    /// Built from the last two assets; it supplies IAP item info, paid upgrades and the pack
    /// dictionaries.
    /// </summary>
    IAPInterface m_iap;

    /// <summary>
    /// Built from the first two assets; it answers item and pack lookups by tag.
    /// </summary>
    PurcahsUnitCategory m_unitCategory;

    //Покупаемый набор
    private IAPBaseItem _pack;

    //Обратный вызов транзакции
    private Action<PurchasRetCode> _callback;

    private void Awake() {
        SetAsPersistant();

        // Parsing happens here, so any getter called before this Awake finds m_unitCategory and
        // m_iap null.
        m_unitCategory = new PurcahsUnitCategory(purchasUnitItemData.text,purchasUnitPackData.text); //Постоянная сделка
        m_iap = new IxreRexIAP(IAPItemSetData.text,IAPPackSetData.text);        //Сделки в Интернете
    }

    private void OnEnable()
    {
        // Subscribing here and removing in OnDisable keeps the static event from calling a
        // disabled instance.
        VirtualCurrency.CurrencyChanged += OnCurrencyChanged;
    }

    private void OnDisable()
    {
        VirtualCurrency.CurrencyChanged -= OnCurrencyChanged;
    }

    private void OnCurrencyChanged()
    {
    }

    void InitPurchasUnit()
    {
        
    }

    /// <summary>
    /// Специально для работы с самоцветами
    /// </summary>
    /// <param name="tag">Метка</param>
    /// <returns>сущность</returns>
    public ItemUpgrade GetCurrentVirtualUpgrade(ConstPurcahsUnit_Item.ItemTag tag)
    {
        ConstPurcahsUnit_Item purchasItem = m_unitCategory.GetPurcasUnitItem(tag);
        return purchasItem.GetCurrentUpgrade();
    }

    /// <summary>
    /// Только для платного улучшения через IAP
    /// </summary>
    /// <param name="tag">метка</param>
    /// <returns>Элемент улучшения IAP</returns>
    public IAPUpgradeItem GetIAPVirtualUpgrade(ConstPurcahsUnit_Item.ItemTag tag)
    {
        ConstPurcahsUnit_Item purchasItem = m_unitCategory.GetPurcasUnitItem(tag);

        if (purchasItem.CanUpgrade())
        {
            // Asks for the next level's paid upgrade, so an item at level 2 requests level 3; when
            // CanUpgrade is false, null is returned instead.
            return m_iap.GetIAPUpgrade(tag,purchasItem.CurrentLevel + 1);
        }
        else
        {
            return null;
        }
    }

    public int GetVGCurrentLevel(ConstPurcahsUnit_Item.ItemTag tag)
    {
        ConstPurcahsUnit_Item purchasItem = m_unitCategory.GetPurcasUnitItem(tag);
        // A tag with no item reads as level 0 instead of throwing.
        if (purchasItem != null)
        {
            return purchasItem.CurrentLevel;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Получить информацию о следующем улучшении
    /// </summary>
    /// <param name="tag">метка</param>
    /// <returns>информация</returns>
    public ItemUpgrade GetNextVirtualUpgrade(ConstPurcahsUnit_Item.ItemTag tag)
    {
        ConstPurcahsUnit_Item purchasItem = m_unitCategory.GetPurcasUnitItem(tag);
        return purchasItem.GetNextUpgrade();
    }

    /// <summary>
    /// Улучшение за самоцветы
    /// </summary>
    /// <param name="tag">метка</param>
    /// <param name="level">уровень</param>
    /// <param name="RetCallBack">обратный вызов</param>
    public void PurchasVirtualUpgrade(ConstPurcahsUnit_Item.ItemTag tag, int level,System.Action<PurchasRetCode> RetCallBack)
    {
        PurchasRetCode code = PurchasRetCode.iSuccess;

        // The callback receives iSuccess before this method returns; tag and level are not read.
        RetCallBack.Invoke(code);
    }

    public ConstPurcahsUnit_Pack GetVirtualPack(ConstPurcahsUnit_Pack.PackTag tag)
    {
        return m_unitCategory.GetPurchasUnitPack(tag);
    }

    public IAPBaseItem GetIAPItemInfo(string itemname)
    {
        return m_iap.GetIAPItemInfo(itemname);
    }

    public void PurchasIAPPack(IAPBaseItem pack,twUICanvasBase canvas,System.Action<PurchasRetCode> callback)
    {
        PurchasRetCode code = PurchasRetCode.iUnknown;

        if(pack.costtype != VirtualCurrency.CurrencyType.RMB)
        {
            // Affordability comes from the pack itself, not from
            // VirtualCurrency.HaveEnoughCurrency as in PurchasDynamicItem.
            bool bHaveenough = pack.CanPurchased();

            // On every shortfall branch below, callback is not invoked; the caller hears back only
            // after a paid purchase or a payment result.
            if(!bHaveenough)
            {
                code = PurchasRetCode.iNotEnoughMoney;

                // Soul stones have no top-up route here: the player gets a tip with a single
                // confirm button.
                if (pack.costtype == VirtualCurrency.CurrencyType.SoulStone)
                {
                    SoundManager.GetSoundManager().PlayNotEnoughMoney();

                    twUIManager.Instance.ShowTips(null, true, "提 示", "灵魂石不足，可以从游戏中的宝箱或者任务宝箱中获得", true,
                        VirtualCurrency.GetVirtualCurrencyIcon(pack.costtype),
                        true, "确定");
                   
                }
                else
                {
                    // A crystal shortfall with PLATFORM_TYPE 1 asks the player first. A true
                    // answer opens the shop canvas and switches it to the virtual pack view, while
                    // a false answer does nothing in the handler.
                    if (pack.costtype == VirtualCurrency.CurrencyType.Crystal && _gVariable.PLATFORM_TYPE == 1)
                    {
                        string strTips = GetTipsMsg(pack.costtype);
                        string strTilte = GetTipsTilte(pack.costtype);
                        twUIManager.instance.ShowTips(canvas, true, strTilte, strTips, true,
                                VirtualCurrency.GetVirtualCurrencyIcon(pack.costtype),
                                   "前往购买", "取消返回", new Action<bool>(
                                       (bool bOK) =>
                                       {
                                           if (bOK)
                                           {
                                               if (pack.costtype == VirtualCurrency.CurrencyType.Crystal)
                                               {
                                                   twUIManager.Instance.OnCanvasCmd(canvas, twUICmd.iShowShop);
                                                   twUICanvasShowShop showshop = (twUICanvasShowShop)twUICanvasShowShop.GetCanvasByTag(twUICanvasTag.ShowShop);
                                                   showshop.showType = twUICanvasShowShop.ShowTag.ShowVirtualPack;
                                               }
                                               else if (pack.costtype == VirtualCurrency.CurrencyType.Diamond)
                                               {
                                                   twUIManager.Instance.OnCanvasCmd(canvas, twUICmd.iShowShop);
                                                   twUICanvasShowShop showshop = (twUICanvasShowShop)twUICanvasShowShop.GetCanvasByTag(twUICanvasTag.ShowShop);
                                                   showshop.showType = twUICanvasShowShop.ShowTag.ShowVIrtualUpgrade;
                                               }
                                           }
                                       }));
                    }
                    else
                    {
                        // The remaining cases (diamonds, or crystals on other PLATFORM_TYPE
                        // values) size a top-up by the shortfall. Needing 500 with 300 on hand
                        // gives 200, which getFastPurchasShopName turns into a pack name.
                        int curDiff = VirtualCurrency.DifferCurrency(pack.costtype, pack.costprice);

                        SoundManager.GetSoundManager().PlayNotEnoughMoney();

                        string purchaspackname = getFastPurchasShopName(pack.costtype, curDiff);

                        // With iscurrencyon set, the top-up is bought by re-entering
                        // PurchasIAPPack, so that item's own costtype picks its route. Its result
                        // is ignored and the original purchase is not retried. Otherwise the
                        // fast-purchase dialog gets the currency name and the pack name.
                        if (BwsManager.Instance.iscurrencyon)
                        {
                            IAPBaseItem iap = twIAPManager.Instance.GetIAPItemInfo(purchaspackname);
                            // An unknown pack name yields null, and nothing happens beyond the
                            // sound.
                            if (iap != null)
                            {
                                twIAPManager.Instance.PurchasIAPPack(iap, canvas, (PurchasRetCode ret) =>
                                {
                                    if (ret == PurchasRetCode.iSuccess)
                                    {
                                    }
                                });
                            }
                        }
                        else
                        {
                            twUIManager.Instance.CallCavasAction(twUICanvasTag.Dlg_FastPurchas, pack.costtype.ToString(), purchaspackname);
                        }
                    }
                }
            }
            else
            {
                // code starts as iFailed, so a failed deduction still reports a result to the
                // callback.
                code = PurchasRetCode.iFailed;
                // Currency is deducted before DeliverItems, so items are granted only after
                // payment; UseCurrency re-checks the balance itself.
                if (VirtualCurrency.UseCurrency(pack.costtype, pack.costprice))
                {
                    pack.DeliverItems();
                    code = PurchasRetCode.iSuccess;
                }
                callback(code);

                SoundManager.GetSoundManager().PlayClics();
            }
        }
        else
        {
            // These fields hold one pending RMB purchase. HandleShowPayResult uses whatever they
            // hold when the result arrives, so a second call before then replaces the first pack
            // and callback.
            _pack = pack;
            _callback = callback;
            //iap支付
            ShowPay(pack.productID);

            SoundManager.GetSoundManager().PlayClics();
        }
    }

    /// <summary>
    /// Returns tip text for the three balance types and an empty string otherwise; GetTipsTilte
    /// gives the title the same way.
    /// </summary>
    string GetTipsMsg(VirtualCurrency.CurrencyType costtype)
    {
        string strTips = string.Empty;
        if (costtype == VirtualCurrency.CurrencyType.Crystal)
        {
            strTips = "水晶不足，去商店逛逛吧";
        }
        else if (costtype == VirtualCurrency.CurrencyType.Diamond)
        {
            strTips = "钻石不足，去商店逛逛吧";
        }
        else if (costtype == VirtualCurrency.CurrencyType.SoulStone)
        {
            strTips = "灵魂石不足，去商店逛逛吧";
        }

        return strTips;
    }

    string GetTipsTilte(VirtualCurrency.CurrencyType costtype)
    {
        string strTips = string.Empty;
        if (costtype == VirtualCurrency.CurrencyType.Crystal)
        {
            strTips = "水晶不足";
        }
        else if (costtype == VirtualCurrency.CurrencyType.Diamond)
        {
            strTips = "钻石不足";
        }
        else if (costtype == VirtualCurrency.CurrencyType.SoulStone)
        {
            strTips = "灵魂石不足";
        }

        return strTips;
    }

    //弹出支付界面
    public void ShowPay(string prodouctId) 
    {
        // A waiting dialog is shown only on iPhone, but HandleShowPayResult closes it on every
        // platform.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            twUIManager.instance.ShowPopupDlg(null, twUICanvasTag.Dlg_Waiting, null);
        }
        // HandleShowPayResult is passed as the completion handler and reads the _pack and
        // _callback set by PurchasIAPPack.
        IAPManager.Instance.ShowPay(prodouctId, HandleShowPayResult);
    }

    //支付结果
    private void HandleShowPayResult(ShowIAPResult res)
    {
        twUIManager.instance.ClosePopupDlg(twUICanvasTag.Dlg_Waiting);

        // Only SUCCEED delivers the pack and reports iSuccess; any other result reports iFailed
        // and delivers nothing.
        if (res==ShowIAPResult.SUCCEED) 
        {
            _pack.DeliverItems();
            _callback(PurchasRetCode.iSuccess);
        }
        else
        {
            _callback(PurchasRetCode.iFailed);
        }
    }

    /// <summary>
    /// Follows the same balance flow as PurchasIAPPack for a price given by the caller, but nothing
    /// is delivered. iSuccess means only that costprice was deducted, and sitemName is not read.
    /// </summary>
    public void PurchasDynamicItem(string sitemName,VirtualCurrency.CurrencyType costtype,int costprice,twUICanvasBase canvas,System.Action<PurchasRetCode> callback)
    {
        PurchasRetCode code = PurchasRetCode.iUnknown;

        if (costtype != VirtualCurrency.CurrencyType.RMB)
        {
            // Affordability here uses HaveEnoughCurrency, which treats FREE and Unkown as a zero
            // balance.
            bool bHaveenough = VirtualCurrency.HaveEnoughCurrency(costtype, costprice);

            if (!bHaveenough)
            {
                code = PurchasRetCode.iNotEnoughMoney;

                if (costtype == VirtualCurrency.CurrencyType.SoulStone)
                {
                    SoundManager.GetSoundManager().PlayNotEnoughMoney();

                    twUIManager.Instance.ShowTips(null, true, "提 示", "灵魂石不足，可以从游戏中的宝箱或者任务宝箱中获得", true,
                        VirtualCurrency.GetVirtualCurrencyIcon(costtype),
                        true, "确定");
                }
                else
                {
                    if (costtype == VirtualCurrency.CurrencyType.Crystal && _gVariable.PLATFORM_TYPE == 1)
                    {
                        string strTips = GetTipsMsg(costtype);
                        string strTilte = GetTipsTilte(costtype);
                        twUIManager.instance.ShowTips(canvas, true, strTilte, strTips, true,
                                VirtualCurrency.GetVirtualCurrencyIcon(costtype),
                                   "前往购买", "取消返回", new Action<bool>(
                                       (bool bOK) =>
                                       {
                                           if (bOK)
                                           {
                                               if (costtype == VirtualCurrency.CurrencyType.Crystal)
                                               {
                                                   twUIManager.Instance.OnCanvasCmd(canvas, twUICmd.iShowShop);
                                                   twUICanvasShowShop showshop = (twUICanvasShowShop)twUICanvasShowShop.GetCanvasByTag(twUICanvasTag.ShowShop);
                                                   showshop.showType = twUICanvasShowShop.ShowTag.ShowVirtualPack;
                                               }
                                               else if (costtype == VirtualCurrency.CurrencyType.Diamond)
                                               {
                                                   twUIManager.Instance.OnCanvasCmd(canvas, twUICmd.iShowShop);
                                                   twUICanvasShowShop showshop = (twUICanvasShowShop)twUICanvasShowShop.GetCanvasByTag(twUICanvasTag.ShowShop);
                                                   showshop.showType = twUICanvasShowShop.ShowTag.ShowVIrtualUpgrade;
                                               }
                                           }
                                       }));
                    }
                    else
                    {
                        int curDiff = VirtualCurrency.DifferCurrency(costtype, costprice);

                        SoundManager.GetSoundManager().PlayNotEnoughMoney();

                        string purchaspackname = getFastPurchasShopName(costtype, curDiff);

                        if (BwsManager.Instance.iscurrencyon)
                        {
                            IAPBaseItem iap = twIAPManager.Instance.GetIAPItemInfo(purchaspackname);
                            if (iap != null)
                            {
                                twIAPManager.Instance.PurchasIAPPack(iap, canvas, (PurchasRetCode ret) =>
                                {
                                    if (ret == PurchasRetCode.iSuccess)
                                    {
                                    }
                                });
                            }
                        }
                        else
                        {
                            twUIManager.Instance.CallCavasAction(twUICanvasTag.Dlg_FastPurchas, costtype.ToString(), purchaspackname);
                        }
                    }
                }
            }
            else
            {
                code = PurchasRetCode.iFailed;

                if (VirtualCurrency.UseCurrency(costtype, costprice))
                {
                    code = PurchasRetCode.iSuccess;
                }
                callback(code);
                SoundManager.GetSoundManager().PlayClics();
            }
        }
        else
        {
            // RMB is refused: an error is logged and callback is never invoked.
            string log = "当前API 不支持RMB购买，请使用 PurchasIAPPack 方法";
            Debug.LogError(log);
        }
    }

    string getFastPurchasShopName(VirtualCurrency.CurrencyType costtype,int value)
    {
        string retpackname = string.Empty;
        // value is the shortfall from DifferCurrency. Crystals (costtype 0) use tiers up to 1500,
        // 4000 and 9000, then anything above; a shortfall of 2500 picks COIN_MEDIUM_PACK.
        if (costtype == 0)
        {
            if (value <= 1500)
            {
                retpackname = "COIN_SMALL_PACK";
            }
            else if (value <= 4000)
            {
                retpackname = "COIN_MEDIUM_PACK";
            }
            else if (value <= 9000)
            {
                retpackname = "COIN_BIG_PACK";
            }
            else
            {
                retpackname = "COIN_HUGE_PACK";
            }
        }
        else
        {
            // Every other type uses diamond tiers whose thresholds depend on PLATFORM_TYPE. A
            // shortfall of 150 gives DIAMOND_BIG_PACK when it is nonzero (60/190/320) but
            // DIAMOND_SMALL_CHEST_PACK when it is 0 (40/110/240).
            if (_gVariable.PLATFORM_TYPE != 0)
            {
                if (value <= 60)
                {
                    retpackname = "DIAMOND_SMALL_PACK";
                }
                else if (value <= 190)
                {
                    retpackname = "DIAMOND_BIG_PACK";
                }
                else if (value <= 320)
                {
                    retpackname = "DIAMOND_BIG_BAG_PACK";
                }
                else
                {
                    retpackname = "DIAMOND_SMALL_CHEST_PACK";
                }

                
            }
            else
            {

                if (value <= 40)
                {
                    retpackname = "DIAMOND_BIG_PACK";
                }
                else if (value <= 110)
                {
                    retpackname = "DIAMOND_SMALL_BAG_PACK";
                }
                else if (value <= 240)
                {
                    retpackname = "DIAMOND_SMALL_CHEST_PACK";
                }
                else
                {
                    retpackname = "DIAMOND_BIG_CHEST_PACK";
                }

                
            }
        }

        return retpackname;
    }

    /// <summary>
    /// Выдача покупки
    /// </summary>
    public void DeliverIAPPack(IAPStaticPackInfo pack)
    {
        // Null packs are ignored; otherwise AddCurrency adds the reward and starts the gain effect
        // whose callback raises CurrencyChanged. A rewardtype outside the three balances adds
        // nothing.
        if (pack == null) return;
        VirtualCurrency.AddCurrency(pack.rewardtype,pack.rewardvalue);
    }

    public Dictionary<ConstPurcahsUnit_Pack.PackTag,IAPStaticPackInfo> GetIAPStaticPackInfoDict()
    {
        // This getter and the two that follow only forward to m_iap.
        return m_iap.GetIAPStaticPackInfoDict();
    }

    public Dictionary<ConstPurcahsUnit_Pack.PackTag, IAPVirtualCurrencyItem> GetIAPVCItemDict()
    {
        return m_iap.GetIAPVCItemDict();
    }

    public Dictionary<string, IAPLibaoPack> GetLibaoDict()
    {
        return m_iap.GetLibaoDict();
    }
}
