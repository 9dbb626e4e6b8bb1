/*
 * Shows a not-enough-money notice whose OK button sends twUICmd.iCloseNotEnoughMoneyDlg to
 * twUIManager, passing canvasprev as the canvas.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class twUIPopupDlgNotEnoughMoney : twUICanvasBase
{

    private Button btnOK;
    private twUICanvasBase canvasprev;

    protected override void OnInitComplete()
    {
        base.OnInitComplete();
        InitButtonClick("btnOK", ref btnOK, OnOKClick);
    }

    void OnOKClick(GameObject go)
    {
        if (go == btnOK.gameObject && btnOK.enabled)
        {
            Singleton<twUIManager>.Instance.OnCanvasCmd(canvasprev, twUICmd.iCloseNotEnoughMoneyDlg);
        }
    }
}
