/*
 * Shows a locked hero's name, description, skill, portrait and price, and offers to unlock it with
 * in-game currency, with a real-money pack, or, for free heroes, through the sign-in dialog. When
 * the fade-in finishes, ShowContent reads the current hero index from HeroStateManager and loads
 * that hero's data and description. ShowHeroDesc then fills the widgets and decides which buttons
 * and panels are visible. A successful purchase on either path ends in UnlockRole, which marks the
 * hero unlocked, shows a tip and, when the tip is closed, returns to the main HUD and raises the
 * unlock event that this canvas also listens for while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class twUICanvasGetHero : twUICanvasBase
{
    /// <summary>
    /// Widgets are looked up by name in OnInitComplete; TryGetValue leaves a field null when its
    /// key is missing, and ShowHeroDesc would then throw on it.
    /// </summary>
    Button btnOK;
    Button btnRmbOK;
    Text txtTitleHeroName;
    Text txtHeroname;
    Text txtLevelInfo;
    Text textHeroDesc;
    Text txtskilldes;
    Image ImgCostType;
    Image roleImage;
    Text textPrice;
    Text textRmbPrice;
    Text TextRmbInfo;

	Image imgSkill;

    /// <summary>
    /// Set by ShowContent; ShowHeroDesc, the click handlers and UnlockRole all read these, so they
    /// are null until the first fade-in completes.
    /// </summary>
    HeroData curHeroData;
    HeroDesData curHeroDesc;

    int iMaxLevel;
    int iCurrentLevel;



    /// <summary>
    /// Copied from _gEvent.SingletonInited whenever OnSingletonIitCompleted runs.
    /// </summary>
    bool m_bcanshow;

 
    /// <summary>
    /// Set in the inspector; ShowHeroDesc toggles them as a pair, buy panel for paid heroes and
    /// sign-in panel for free heroes without a pack.
    /// </summary>
    public GameObject PanelReceiveBuy;
    public GameObject PanelReceiveSignin;

    /// <summary>
    /// Real-money pack for the shown hero, or null when the IAP manager has none, which hides the
    /// real-money button.
    /// </summary>
    IAPBaseItem _curPack;


    protected override void OnInitComplete()
    {
        base.OnInitComplete();



        _titlename = "获取英雄";

        dictText.TryGetValue("txtTitleHeroName", out txtTitleHeroName);
        dictText.TryGetValue("txtHeroname", out txtHeroname);
        dictText.TryGetValue("txtLevelInfo", out txtLevelInfo);
        dictText.TryGetValue("textHeroDesc", out textHeroDesc);
        dictText.TryGetValue("txtskilldes", out txtskilldes);
        dictText.TryGetValue("textPrice", out textPrice);
        dictText.TryGetValue("TextRmbInfo", out  TextRmbInfo);
        dictText.TryGetValue("textRmbPrice", out textRmbPrice);

        dictImage.TryGetValue("ImgCostType", out ImgCostType);
        dictImage.TryGetValue("roleImage", out roleImage);
		dictImage.TryGetValue("imgSkill", out imgSkill);

        InitButtonClick("btnOK", ref btnOK, OnOKClick);
        InitButtonClick("btnRmbOK", ref btnRmbOK, OnOKRmbClick);


    }





    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps the handler attached only while
        // the canvas is active.
        _gEvent.OnUnlockCurrentShowHero += OnUnlockCurrentShowHero;
    }

    void OnDisable()
    {
        _gEvent.OnUnlockCurrentShowHero -= OnUnlockCurrentShowHero;
    }

    void OnSingletonIitCompleted()
    {
        m_bcanshow = _gEvent.SingletonInited;
    }



    void OnUnlockCurrentShowHero()
    {
        // Leaves the screen once the hero it shows has become unlocked.
        if (Singleton<HeroStateManager>.instance.CurrentShowHeroUnlocked)
        {
            OnBack();
        }

    }

    void ShowContent()
    {
        // An already unlocked hero is never shown; the canvas goes straight back.
        if (Singleton<HeroStateManager>.instance.CurrentShowHeroUnlocked)
        {
            OnBack();
            return;
        }


        curHeroData = Singleton<HeroInfoSet>.Instance.GetHeroData((int)Singleton<HeroStateManager>.instance.CurrentShowHeroIndex);
        curHeroDesc = Singleton<HeroInfoSet>.Instance.GetHeroDescription((int)Singleton<HeroStateManager>.instance.CurrentShowHeroIndex);


        iMaxLevel = curHeroData.MaxLevel;

        ShowHeroDesc();
    }

    void ShowHeroDesc()
    {
        txtTitleHeroName.text = curHeroDesc.Name;
        txtHeroname.text = curHeroDesc.Name;
        // For example, a MaxLevel of 10 shows the label followed by "10".
        txtLevelInfo.text = "最高等级:" + iMaxLevel.ToString();
        textHeroDesc.text = curHeroDesc.Description;
        txtskilldes.text = curHeroDesc.SkillDescription;
        textPrice.text = curHeroDesc.costNum.ToString();
        ImgCostType.sprite = SpriteContainer.GetSprite(VirtualCurrency.GetVirtualCurrencyIcon(curHeroDesc.purchasType));

		imgSkill.sprite = Singleton<HeroStateManager>.instance.GetSkillIcon((HeroSkillTag)curHeroDesc.SkillID);
        roleImage.sprite = SpriteContainer.GetSprite(curHeroDesc.roleImage_big);



        bool showRmb = false;

        // The pack id is built from the hero ID, so hero 3 looks up "HERO_3".
        string tmpStrName = "HERO_" + curHeroData.ID;
        _curPack = Singleton<twIAPManager>.Instance.GetIAPItemInfo(tmpStrName);

        if (_curPack != null)
        {
            btnRmbOK.gameObject.SetActive(true);

            textRmbPrice.text = _curPack.costprice + string.Empty;
            // The note beside the real-money price only shows when the hero also has a positive
            // currency cost.
            if (curHeroDesc.costNum <= 0)
            {
                TextRmbInfo.gameObject.SetActive(false);
            }
            else
            {
                TextRmbInfo.gameObject.SetActive(true);
            }


            showRmb = true;
        }
        else
        {
            btnRmbOK.gameObject.SetActive(false);
            TextRmbInfo.gameObject.SetActive(false);
            showRmb = false;
        }

        // Free hero: the OK button (sign-in) shows only without a pack. Paid hero with cost 0 or
        // less: OK is hidden. Otherwise OK shows with the buy panel.
        if (curHeroDesc.purchasType == VirtualCurrency.CurrencyType.FREE)
        {
            if (!showRmb)
            {
                btnOK.gameObject.SetActive(true);
                PanelReceiveBuy.gameObject.SetActive(false);
                PanelReceiveSignin.gameObject.SetActive(true);
                
            }
            else
                btnOK.gameObject.SetActive(false);

        }
        else if (curHeroDesc.costNum <= 0)
        {
            btnOK.gameObject.SetActive(false);
        }
        else
        {
            btnOK.gameObject.SetActive(true);
            PanelReceiveBuy.gameObject.SetActive(true);
            PanelReceiveSignin.gameObject.SetActive(false);
                
        }
    }




    public override void FadeInComplete()
    {
        base.FadeInComplete();

        // Runs before ShowContent, so it is called even when ShowContent backs out for an unlocked
        // hero.
        Libao.show(Libao.LibaoByScreenName.RoleInfoScreen);

        ShowContent();
    }



    public override void FadeOutComplete()
    {
        base.FadeOutComplete();
    }

    protected override void OnBack()
    {
        base.OnBack();

        // Back always sends the command to return to the main HUD.
        Singleton<twUIManager>.instance.OnCanvasCmd(this, twUICmd.iBackToMainHud);

    }

    


    void OnOKClick(GameObject go)
    {

        if (go == btnOK.gameObject)
        {
            if (curHeroDesc.purchasType == VirtualCurrency.CurrencyType.FREE)
            {
                Singleton<twUIManager>.Instance.CallCavasAction(twUICanvasTag.Dlg_User_Sign, string.Empty, string.Empty, null);

            }
            else
            {
                // Only a success code unlocks the hero; any other result leaves the screen
                // unchanged.
                Singleton<twIAPManager>.instance.PurchasDynamicItem("UnlockHero", curHeroDesc.purchasType, curHeroDesc.costNum, this, delegate(PurchasRetCode ret)
                {
                    if (ret == PurchasRetCode.iSuccess)
                    {

                        UnlockRole();

                    }
                });
            }



        }

    }

    void OnOKRmbClick(GameObject go)
    {

        if (go == btnRmbOK.gameObject)
        {

            if (_curPack != null)
            {

                // Uses the pack looked up in ShowHeroDesc, so the button buys the pack for the
                // hero that is currently shown.
                Singleton<twIAPManager>.Instance.PurchasIAPPack(_curPack, this, delegate(PurchasRetCode ret)
                {
                    if (ret == PurchasRetCode.iSuccess)
                    {
						UnlockRole ();

                    }
                });
            }


        }

    }

    void UnlockRole()
    {
        // Set before the tip, so later ShowContent calls and the unlock event both see the hero as
        // unlocked.
        Singleton<HeroStateManager>.instance.CurrentShowHeroUnlocked = true;




        Singleton<twUIManager>.instance.ShowTips(this, true,
            "提 示",
            "恭喜你解锁了" + curHeroDesc.Name + "，赶快去挑战吧",
            true,
            "bd_roal001_normal", true,
            "返回",
            () =>
            {



                // Runs when the tip's button is pressed; the event fires after the return command,
                // and this canvas's handler, if it is still enabled, then calls OnBack.
                btnOK.gameObject.SetActive(false);

                Singleton<twUIManager>.Instance.OnCanvasCmd(this, twUICmd.iBackToMainHud);

                _gEvent.UnlockCurrentShowHero();

            }, TextAnchor.MiddleCenter);
        // Plays as soon as the tip appears, not when it is closed.
        SoundManager.GetSoundManager().BdPlayBuyRole();
    }
}
