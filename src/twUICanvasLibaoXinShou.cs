/*
 * Shows a claim dialog that fades in whenever CommonStringCallBack is invoked. Its single button
 * adds 2 Diamond directly, without a store transaction, counts the claims in the "BuyXinShouCount"
 * preference and closes. After the first claim, a tip's confirm action opens Dlg_libaoXinShou
 * again. From the second claim on, Dlg_libaoChaoZhi is opened instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class twUICanvasLibaoXinShou : twUICanvasBase
{
    public GameObject CanvasLibao;

    private UnityEngine.UI.Button btnPurchas_HB;

    private IAPBaseItem _curPack;

    protected override void OnInitComplete()
    {
        base.OnInitComplete();

        InitButtonClick("btnPurchas_HB", ref btnPurchas_HB, OnPurchasClick);

        OnCommonStringCallBack = CommonStringCallBack;
    }

    private void CommonStringCallBack(string key, string param)
    {
        twUITweener.CanvasFadeIn(this);
    }

    private void OnPurchasClick(GameObject go)
    {
        SoundManager.GetSoundManager().PlayClics();

        // Trace: the count goes from 0 to 1, so the tip is shown and its confirm reopens this
        // dialog. On the next claim it goes from 1 to 2, which opens Dlg_libaoChaoZhi. The count
        // is never reset here, so every later click also takes that path.
        int state = PlayerPrefs.GetInt("BuyXinShouCount", 0);
        PlayerPrefs.SetInt("BuyXinShouCount", ++state);
        VirtualCurrency.AddCurrency(VirtualCurrency.CurrencyType.Diamond, 2);

        // The dialog is closed before the next dialog or tip is requested.
        ClosePurchasDlg();

        if (state >= 2)
        {
            Singleton<twUIManager>.Instance.CallCavasAction(twUICanvasTag.Dlg_libaoChaoZhi, "heiLibao", string.Empty);
        }
        else
        {
            Singleton<twUIManager>.Instance.ShowTips(null, true, "提 示", string.Format("恭喜，领取新手礼包成功,您还能再领取一次"), false, string.Empty, true, "确定", delegate()
            {
                Singleton<twUIManager>.Instance.CallCavasAction(twUICanvasTag.Dlg_libaoXinShou, "heiLibao", string.Empty);
            });
        }
    }

    private void ClosePurchasDlg()
    {
        // The listener is called once and then cleared, so repeated closes do not notify it again.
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
        // Back only calls the base, so it does not notify OnCloseCompleted through
        // ClosePurchasDlg.
        base.OnBack();
    }
}
