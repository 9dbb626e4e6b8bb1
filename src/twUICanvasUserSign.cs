/*
 * Runs a seven-step sign-in reward dialog whose progress is kept in PlayerPrefs. SignRewardCount
 * holds how many rewards have been claimed, and UserSignSuccessDateTime holds the DateTime ticks
 * of the last claim. OnInitComplete wires both buttons, looks up the seven marker images and
 * routes the base class's common-string callback to CommonStringCallBack. That callback redraws
 * the markers, decides whether the claim button shows and fades the canvas in. A claim grants the
 * reward for the current count, advances both keys and closes the dialog through OnBack.
 */
using SmartLocalization;
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class twUICanvasUserSign : twUICanvasBase
{
    private Button User_Sign_btnClose;
    private Button User_Sign_btnReceive;


    private Image Image_Receive1;
    private Image Image_Receive2;
    private Image Image_Receive3;
    private Image Image_Receive4;
    private Image Image_Receive5;
    private Image Image_Receive6;
    private Image Image_Receive7;
    /// <summary>
    /// Caps the sign-in cycle: both the marker loop and the claim-button test stop at this count.
    /// </summary>
    private int ReceiveCount = 7;
 
    protected override void OnInitComplete()
    {
        base.OnInitComplete();
        // The canvas is only refreshed and faded in when this callback fires; the key and param it
        // passes are not read.
        OnCommonStringCallBack = CommonStringCallBack;
        InitButtonClick("User_Sign_btnClose", ref User_Sign_btnClose, OnCloseClick);
        InitButtonClick("User_Sign_btnReceive", ref User_Sign_btnReceive, OnBtnUserSignReceiveClick);

        // All seven names need to be in dictImage, because CommonStringCallBack uses every one of
        // these fields without a null check.
        dictImage.TryGetValue("Image_Receive1", out Image_Receive1);
        dictImage.TryGetValue("Image_Receive2", out Image_Receive2);
        dictImage.TryGetValue("Image_Receive3", out Image_Receive3);
        dictImage.TryGetValue("Image_Receive4", out Image_Receive4);
        dictImage.TryGetValue("Image_Receive5", out Image_Receive5);
        dictImage.TryGetValue("Image_Receive6", out Image_Receive6);
        dictImage.TryGetValue("Image_Receive7", out Image_Receive7);
    }
    private void CommonStringCallBack(string key, string param)
    {
        // Every marker is hidden first, so a smaller stored count never leaves stale markers
        // showing.
        Image_Receive1.gameObject.SetActive(false);
        Image_Receive2.gameObject.SetActive(false);
        Image_Receive3.gameObject.SetActive(false);
        Image_Receive4.gameObject.SetActive(false);
        Image_Receive5.gameObject.SetActive(false);
        Image_Receive6.gameObject.SetActive(false);
        Image_Receive7.gameObject.SetActive(false);
        int nIndex = PlayerPrefs.GetInt("SignRewardCount", 0);
        // Shows markers 1 up to the stored count, clamped to ReceiveCount; for example, a count of
        // 3 shows images 1 to 3, a count of 0 shows none, and a count of 9 shows all seven.
        for (int i = 1; i <= nIndex && i <= ReceiveCount; i++ )
        {
            if (i == 1)
            {
                Image_Receive1.gameObject.SetActive(true);
            }
            else if (i == 2)
            {
                Image_Receive2.gameObject.SetActive(true);
            }
            else if (i == 3)
            {
                Image_Receive3.gameObject.SetActive(true);
            }
            else if (i == 4)
            {
                Image_Receive4.gameObject.SetActive(true);
            } 
            else if (i == 5)
            {
                Image_Receive5.gameObject.SetActive(true);
            }
            else if (i == 6)
            {
                Image_Receive6.gameObject.SetActive(true);
            }
            else if (i == 7)
            {
                Image_Receive7.gameObject.SetActive(true);
            }
        }
        DateTime now = DateTime.Now;
        // A missing key defaults to "0", which becomes DateTime ticks 0 at the start of year 1, so
        // a player who has never claimed is not treated as having claimed today.
        Int64 lastSignTime = Int64.Parse(PlayerPrefs.GetString("UserSignSuccessDateTime", "0"));
        DateTime lastTimeInfo = new DateTime(lastSignTime);
        // The button appears only when the last claim was on another day and fewer than seven
        // rewards are taken; for example, a count of 7 hides it on every later day.
        if (!_gFunction.isSameDay(now, lastTimeInfo) && nIndex < ReceiveCount)
        {
            User_Sign_btnReceive.gameObject.SetActive(true);
        }
        else
        { 
            User_Sign_btnReceive.gameObject.SetActive(false);
        }

        twUITweener.CanvasFadeIn(this, null);
    }

    void OnBtnUserSignReceiveClick(GameObject go)
    {
        // The click repeats the same-day check, because the stored time becomes now after a claim;
        // a second click on the same day shows the already-claimed tip and grants nothing.
        Int64 lastSignTime = Int64.Parse(PlayerPrefs.GetString("UserSignSuccessDateTime", "0"));
        DateTime lastTimeInfo = new DateTime(lastSignTime);
        DateTime now = DateTime.Now;

        if (!_gFunction.isSameDay(now, lastTimeInfo))
        {

            // The stored count picks the reward: 0 gives 600 Crystal, 1 unlocks scarf 10006, 2
            // gives 25 Diamond, 3 unlocks hero 10005, 4 gives 30 SoulStone, 5 gives 1200 Crystal
            // and 6 gives 60 Diamond.
            int index = PlayerPrefs.GetInt("SignRewardCount", 0);
            if (index == 0)
            {
                VirtualCurrency.AddCurrency(VirtualCurrency.CurrencyType.Crystal, 600);
            }
            else if (index == 1)
            {
                Singleton<ScarfManager>.Instance.UnlockScarf(10006);
                _gEvent._callUnlockScarfEvent(10006);

                Singleton<twUIManager>.Instance.ShowHeroNScarfGetEffect(this, twUIPopupDlgScarfNHeroGetEffect.EffectType.iScarf, 10006, null);
                Singleton<twUIManager>.Instance.MainMenuHud.updateLibo();
            }
            else if (index == 2)
            {
                VirtualCurrency.AddCurrency(VirtualCurrency.CurrencyType.Diamond, 25);
            }
            else if (index == 3)
            {
                twGameProgress.SetHeroUnlocked(10005, true);
                Singleton<twUIManager>.Instance.MainMenuHud.updateLibo();
                _gEvent.UnlockCurrentShowHero();
                Singleton<twUIManager>.Instance.ShowHeroNScarfGetEffect(this, twUIPopupDlgScarfNHeroGetEffect.EffectType.iHero, 10005, null);
            }
            else if (index == 4)
            {
                VirtualCurrency.AddCurrency(VirtualCurrency.CurrencyType.SoulStone, 30);
            }
            else if (index == 5)
            {
                VirtualCurrency.AddCurrency(VirtualCurrency.CurrencyType.Crystal, 1200);
            }
            else if (index == 6)
            {
                VirtualCurrency.AddCurrency(VirtualCurrency.CurrencyType.Diamond, 60);
            }
            SoundManager.GetSoundManager().PlayDiamondPicked();
            // The count and the timestamp are written after granting. The ticks are stored as a
            // decimal string because Int64.Parse reads them back that way; for example, a count of
            // 2 grants 25 Diamond and stores 3.
            index++;
            PlayerPrefs.SetInt("SignRewardCount", index);
            PlayerPrefs.SetString("UserSignSuccessDateTime", now.Ticks + string.Empty);
            // The dialog is closed before the success tip is shown.
            OnBack();
            Singleton<twUIManager>.Instance.ShowTips(null, true, "提 示", "领取成功!", false, string.Empty, true, "确定", () => { }, TextAnchor.MiddleCenter); 
        }
        else       
        {
            Singleton<twUIManager>.Instance.ShowTips(null, true, "提 示", "今天已经领取过了!", false, string.Empty, true, "确定", () => { }, TextAnchor.MiddleCenter); 
        }
    }
    void OnCloseClick(GameObject go)
    {
        SoundManager.GetSoundManager().PlayClics();
        OnBack();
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
        Singleton<twUIManager>.instance.ClosePopupDlg(twUICanvasTag.Dlg_User_Sign, true);
        // The close callback fires at most once, because it is cleared so that a later OnBack does
        // not invoke it again.
        if (OnCloseCompleted != null)
        { 
            OnCloseCompleted(this);
            OnCloseCompleted = null;
        } 
    }

}
