/*
 * Shows the end-of-tutorial reward popup: pressing exit grants 600 crystals and 10 diamonds, then
 * after one second turns touch mode back on through _gEvent and closes. Closing also opens the
 * Dlg_User_Sign canvas, and when that canvas calls back, the main menu HUD runs CheckLiBaoButtons.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class twUIPopupDlgMainTutorialCompleted : twUICanvasBase
{
    private Button btnExit;

    protected override void OnInitComplete()
    {
        base.OnInitComplete();
        InitButtonClick("btnExit", ref btnExit, OnExit);
    }

    IEnumerator WaitProc()
    {
        yield return new WaitForSeconds(1f);
        _gEvent.ChangeTouchModeEnabled(true);

        OnBack();
        yield return null;
    }

    void OnExit(GameObject go)
    {
        if (go == btnExit.gameObject && btnExit.enabled)
        {
            VirtualCurrency.AddCurrency(VirtualCurrency.CurrencyType.Crystal, 600);
            VirtualCurrency.AddCurrency(VirtualCurrency.CurrencyType.Diamond, 10);

            // Disabling the button stops repeated presses from granting the reward again during
            // the one-second wait; OnDisable re-enables it for the next time the popup is shown.
            btnExit.enabled = false;
            StartCoroutine(WaitProc());
        }
    }

    void OnDisable()
    {
        if (btnExit != null) btnExit.enabled = true;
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
        // Closes this dialog under the Dlg_MainTutorialReward tag before opening the next canvas.
        Singleton<twUIManager>.instance.ClosePopupDlg(twUICanvasTag.Dlg_MainTutorialReward, true);
        Singleton<twUIManager>.Instance.CallCavasAction(twUICanvasTag.Dlg_User_Sign, string.Empty, string.Empty, tb =>
        {
            Singleton<twUIManager>.Instance.MainMenuHud.CheckLiBaoButtons();
        });
    }
}
