/*
 * Shows one scarf in the shop and lets the player select, buy or wear it. InitScarf stores the
 * record, sets the icon and calls UpdateScarfState, which shows exactly one of three buttons: used
 * when the scarf is active, to-use when it is unlocked, or to-buy with its price when it is
 * locked. Clicks read and write the ScarfManager singleton and report to the parent canvas through
 * OnCommonIntCallBack. While enabled, the item also listens for global unlock and activate events
 * and sends them down the same unlock and use paths. OnInitComplete must run before InitScarf,
 * because it fills the image, text and button fields.
 */
using Safe;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


/// <summary>
/// twUIWidgtsScarfItem - 围巾
/// </summary>
public class twUIWidgtsScarfItem : twUIWidgtsBase
{
    /// <summary>
    /// Stays null until InitScarf runs; apart from ScarfID, the members that read it assume
    /// InitScarf has already been called.
    /// </summary>
    ScarfRecord _data = null;
    /// <summary>
    /// Tracks whether the checked background is showing.
    /// </summary>
    bool _selected = false;
    bool _euiqped = false;

    public Action<int> OnSelectScarf;

    private Image imgScarfCheckedbg;
    private Image ImgScarfCheckedIcon;
    private Button btnScarfIcon;
    private Button btnScarfUsed;
    private Button btnScarfToUse;
    private Button btnScarfToBuy;


    private Image imgPriceType;
    private Text txtScarfPrice;
    private Text txtScarfPriceFree;

    HeroStateIndex _heroIndex = HeroStateIndex.NULL;

    #region CallBack Action

    /// <summary>
    /// The setter calls SelectItem only when the value changes, so setting the same value twice
    /// leaves the view alone.
    /// </summary>
    public bool Selected
    {
        get
        {
            return _selected;
        }
        set
        {
            if (_selected != value)
            {
                _selected = value;
                SelectItem(_selected);
            }
        }
    }

    public bool Equiped
    {
        get { return _euiqped; }
    }

    public int ScarfID
    {
        get
        {
            // Returns 0 before InitScarf has supplied a record.
            if (_data == null) return 0;
            return _data.ID;
        }
    }

    #endregion

    /// <summary>
    /// 初始化方法
    /// </summary>
    protected override void OnInitComplete()
    {
        // init base
        base.OnInitComplete();

        // init name - image ...
        dictImage.TryGetValue("imgScarfCheckedbg", out imgScarfCheckedbg);
        dictImage.TryGetValue("ImgScarfCheckedIcon", out ImgScarfCheckedIcon);
        dictImage.TryGetValue("imgPriceType", out imgPriceType);

        // init name - text
        dictText.TryGetValue("txtScarfPrice", out txtScarfPrice);
        dictText.TryGetValue("txtScarfPriceFree", out txtScarfPriceFree);        

        // init name - button
        InitButtonClickSingle("imgScarfIcon", ref btnScarfIcon, new UnityAction(OnScarfItemClick));
        // This button gets no click handler; it only marks the scarf as worn.
        dictButton.TryGetValue("btnScarfUsed", out btnScarfUsed);
        InitButtonClickSingle("btnScarfToUse", ref btnScarfToUse, new UnityAction(OnScarfItemToUseClick));
        InitButtonClickSingle("btnScarfToBuy", ref btnScarfToBuy, new UnityAction(OnScarfItemToBuyClick));

        // The free label starts hidden, and UpdateScarfState shows it only for a locked scarf
        // whose cost type is FREE.
        txtScarfPriceFree.gameObject.SetActive(false);
    }

    /// <summary>
    /// Writes _selected directly instead of going through Selected, so SelectItem runs even if the
    /// item was already selected. The parent is told about the selection only when the ID differs
    /// from the manager's CurrentSelectScarf, while LastSelectScarf is updated on every click.
    /// </summary>
    private void OnScarfItemClick()
    {
        if (!btnScarfIcon.enabled) return;

        if (_canvasParent != null)
        {
            _selected = true;
            SelectItem(true);
            if (_data.ID != Singleton<ScarfManager>.Instance.CurrentSelectScarf)
            {
                _canvasParent.OnCommonIntCallBack("OnSelectScarf", _data.ID);
                UpdateScarfState();
                Singleton<ScarfManager>.Instance.CurrentSelectScarf = _data.ID;
            }
            Singleton<ScarfManager>.Instance.LastSelectScarf = _data.ID;
        }
        else
        {
            Debug.LogError(this + "Not attached parent ");
        }
    }

    /// <summary>
    /// Asks the manager about unlock state only when the scarf is not the active one. For example,
    /// a locked scarf with a non-free cost type shows the buy button, the sprite for its currency
    /// and costNum as its price.
    /// </summary>
    public void UpdateScarfState()
    {
        bool isCurrentActive = (Singleton<ScarfManager>.Instance.GetCurrentActiveScarf() == _data.ID);
        bool isUnlocked = false;
        if (isCurrentActive)
        {
            btnScarfUsed.gameObject.SetActive(true);
            ImgScarfCheckedIcon.gameObject.SetActive(true);
            btnScarfToUse.gameObject.SetActive(false);
            btnScarfToBuy.gameObject.SetActive(false);
        }
        else
        {
            isUnlocked = Singleton<ScarfManager>.Instance.IsScarfUnlocked(_data.ID);
            if (isUnlocked)
            {
                btnScarfUsed.gameObject.SetActive(false);
                ImgScarfCheckedIcon.gameObject.SetActive(false);
                btnScarfToUse.gameObject.SetActive(true);
                btnScarfToBuy.gameObject.SetActive(false);
            }
            else
            {
                btnScarfUsed.gameObject.SetActive(false);
                ImgScarfCheckedIcon.gameObject.SetActive(false);
                btnScarfToUse.gameObject.SetActive(false);
                btnScarfToBuy.gameObject.SetActive(true);
                if (_data.costtype != VirtualCurrency.CurrencyType.FREE)
                {
                    txtScarfPriceFree.gameObject.SetActive(false);
                    imgPriceType.gameObject.SetActive(true);
                    txtScarfPrice.gameObject.SetActive(true);
                    imgPriceType.sprite = SpriteContainer.GetSprite(VirtualCurrency.GetVirtualCurrencyIcon(_data.costtype));
                    txtScarfPrice.text = _data.costNum.ToString();
                }
                else
                {                    
                    // For a free scarf, the free label replaces the price icon and number.
                    txtScarfPriceFree.gameObject.SetActive(true);
                    imgPriceType.gameObject.SetActive(false);
                    txtScarfPrice.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Makes this scarf the active one in the manager, then tells the parent, redraws the buttons
    /// and plays the put-on sound. Nothing happens when there is no parent.
    /// </summary>
    private void OnScarfItemToUseClick()
    {
        if (!btnScarfToUse.enabled) return;

        if (_canvasParent != null)
        {
            Singleton<ScarfManager>.Instance.SetCurrentActiveScarf(_data.ID);
            _canvasParent.OnCommonIntCallBack("OnActiveScarf", _data.ID);
            UpdateScarfState();
            SoundManager.GetSoundManager().BdPlayScarfState(twScarfState.Puton);
        }
    }

    /// <summary>
    /// Picks the unlock route from costtype. FREE opens the Dlg_User_Sign canvas and unlocks
    /// nothing here. RMB buys through an IAP item. Any other currency goes through
    /// PurchasDynamicItem with the cost type and amount. On both purchase routes, UnlockScarf runs
    /// only when the callback reports iSuccess.
    /// </summary>
    private void OnScarfItemToBuyClick()
    {
        if (!btnScarfToBuy.enabled) return;

        if (_canvasParent != null)
        {
            // 解锁方式
            if (_data.costtype == VirtualCurrency.CurrencyType.FREE)
            {
                twUIManager.Instance.CallCavasAction(twUICanvasTag.Dlg_User_Sign, string.Empty, string.Empty, null);
            }
            else if (_data.costtype == VirtualCurrency.CurrencyType.RMB)
            {
                // The store SKU is built from the record ID, so ID 3 gives "PONCHO_3". If no IAP
                // item matches that SKU, the click does nothing.
                string sku = "PONCHO_"+_data.ID;
                IAPBaseItem iapitem = twIAPManager.Instance.GetIAPItemInfo(sku);
                if (iapitem != null)
                {
                    twIAPManager.Instance.PurchasIAPPack(iapitem, _canvasParent, (PurchasRetCode ret) =>
                    {
                        if (ret == PurchasRetCode.iSuccess)
                        {
                            UnlockScarf();
                        }
                    });                                        
                }
            }
            else
            {
                twIAPManager.Instance.PurchasDynamicItem("ScarfPurchas", _data.costtype, _data.costNum, _canvasParent, (PurchasRetCode ret) =>
                {
                    if (ret == PurchasRetCode.iSuccess)
                    {
                        UnlockScarf();
                    }
                });
            }            
        }
    }

    /// <summary>
    /// Records the unlock first, so that UpdateScarfState then finds the scarf unlocked and swaps
    /// the buy button for the to-use button.
    /// </summary>
    private void UnlockScarf()
    {
        Singleton<ScarfManager>.Instance.UnlockScarf(_data.ID);
        UpdateScarfState();
        SoundManager.GetSoundManager().BdPlayScarfState(twScarfState.BuySuccessful);
    }

    #region Data Set

    public void InitScarf(ScarfRecord record)
    {
        _data = record;
        SetImage(btnScarfIcon.image, _data.IconName);
        UpdateScarfState();
    }

    #endregion

    #region Data Might Changed , Then Update Display
    /// <summary>
    /// Only toggles the checked background; a selected item gets no other effect.
    /// </summary>
    void SelectItem(bool bSelected)
    {
        imgScarfCheckedbg.gameObject.SetActive(bSelected);
        if (bSelected)
        {
        }
    }
    
    #endregion

    #region Register Events
    /// <summary>
    /// Subscribing on enable and unsubscribing on disable means hidden items ignore the events.
    /// Each handler acts only when the event's ID matches this scarf.
    /// </summary>
    void OnEnable()
    {
        _gEvent.OnUnlockScarf += OnUnlockScarf;
        _gEvent.OnActiveScarf += OnActiveScarf;
    }

    void OnDisable()
    {
        _gEvent.OnUnlockScarf -= OnUnlockScarf;
        _gEvent.OnActiveScarf -= OnActiveScarf;
    }

    void OnUnlockScarf(int iScarfID)
    {
        if (iScarfID == _data.ID)
        {
            UnlockScarf();
        }
    }

    void OnActiveScarf(int iScarfID)
    {
        if (iScarfID == _data.ID)
        {
            // Goes through the click handler, so the event is ignored when the to-use button is
            // disabled or there is no parent.
            OnScarfItemToUseClick();
        }
    }
    #endregion

    public ScarfRecord GetScarfData()
    {
        return _data;
    }
}
