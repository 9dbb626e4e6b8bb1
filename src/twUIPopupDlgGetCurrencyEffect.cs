/*
 * Plays a short "currency gained" popup for crystal, diamond and soul stone amounts. SetParam
 * keeps the close callback and adds each positive amount into one of three serialized slots, which
 * keep accumulating until they are cleared. After the fade-in finishes and a short delay, each
 * flagged slot is shown and animated, and one pickup sound plays per shown slot, 0.15 s apart.
 * OnBack then clears every slot and passes the callback to twUIManager to close the popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class twUIPopupDlgGetCurrencyEffect : twUICanvasBase
{
    [Serializable]
    public class GetCurrencyEffectItem
    {
        /// <summary>
        /// Set when the slot has a gain to display; ShowEffect does nothing while it is false.
        /// </summary>
        public bool bShow;
        public VirtualCurrency.CurrencyType type;
        public GameObject goPanel;
        public Animator am;
        public Text count;
        /// <summary>
        /// Running total shown as "+N": two SetParam calls before a clear add up, so 100 and then
        /// 50 crystals displays "+150".
        /// </summary>
        public int iTotalCount;

        public void ClearContent()
        {
            goPanel.SetActive(false);
            bShow = false;
            iTotalCount = 0;
        }

        public void ShowEffect()
        {
            if (bShow)
            {
                goPanel.SetActive(true);
                am.Play("UICurrencyGet");
            }
        }
    }

    private System.Action _callback;
    public List<GetCurrencyEffectItem> lsItems;
    private bool bStartWait;

    public void SetParam(int iCrystalCount, int iDiamondCount, int iSoulsotenCount, System.Action callback)
    {
        _callback = callback;

        UpdateContent(iCrystalCount, iDiamondCount, iSoulsotenCount);
    }

    /// <summary>
    /// Slots are fixed by index: 0 must be Crystal, 1 Diamond and 2 SoulStone. A slot whose type
    /// does not match is skipped, and zero or negative amounts leave their slot untouched.
    /// </summary>
    void UpdateContent(int iCrystalCount, int iDiamondCount, int iSoulsotenCount)
    {
        GetCurrencyEffectItem ge = null;
        if (iCrystalCount > 0)
        {
            ge = lsItems[0];
            if (ge.type == VirtualCurrency.CurrencyType.Crystal)
            {
                ge.bShow = true;
                ge.iTotalCount = ge.iTotalCount + iCrystalCount;
                ge.count.text = "+" + ge.iTotalCount.ToString();
            }
        }

        if (iDiamondCount > 0)
        {
            ge = lsItems[1];
            if (ge.type == VirtualCurrency.CurrencyType.Diamond)
            {
                ge.bShow = true;
                ge.iTotalCount = ge.iTotalCount + iDiamondCount;
                ge.count.text = "+" + ge.iTotalCount.ToString();
            }
        }

        if (iSoulsotenCount > 0)
        {
            ge = lsItems[2];
            if (ge.type == VirtualCurrency.CurrencyType.SoulStone)
            {
                ge.bShow = true;
                ge.iTotalCount = ge.iTotalCount + iSoulsotenCount;
                ge.count.text = "+" + ge.iTotalCount.ToString();
            }
        }

    }

    protected override void OnInitComplete()
    {
        base.OnInitComplete();

        lsItems.ForEach(ge =>
        {
            ge.ClearContent();
        });
    }

    public override void FadeInComplete()
    {
        base.FadeInComplete();
        // bStartWait is true only during WaitingProc's 0.2 s wait, so a second fade-in within that
        // window does not start a second sequence.
        if (!bStartWait)
        {
            StartCoroutine(WaitingProc());
        }
    }

    public override void FadeOutComplete()
    {
        base.FadeOutComplete();
    }

    IEnumerator WaitingProc()
    {
        bStartWait = true;
        yield return new WaitForSeconds(0.2f);
        bStartWait = false;
        yield return null;
        StartCoroutine(SelfCloseProc());
    }

    IEnumerator SelfCloseProc()
    {
        int icount = 0;
        float step = 0.15f;
        lsItems.ForEach(ge =>
        {
            ge.ShowEffect();
            if (ge.bShow)
            {
                icount++;
            }
        });

        if (icount > 0)
        {
            for (int i=0; i<icount; i++)
            {
                SoundManager.GetSoundManager().PlayDiamondPicked();
                yield return new WaitForSeconds(step);
            }
        }

        // Pads the sequence to 0.5 s in total: with two shown slots the sounds take 0.3 s and 0.2
        // s remain, and with none the full 0.5 s is waited.
        yield return new WaitForSeconds(0.5f - step * icount);
        OnBack();
        yield return null;
    }

    protected override void OnBack()
    {
        base.OnBack();
        // Clearing the slots resets their totals and hides their panels, so the next SetParam
        // counts from zero.
        bStartWait = false;
        lsItems.ForEach(ge =>
        {
            ge.ClearContent();
        });

        Singleton<twUIManager>.instance.CloseGetVirtualCurrencyEffect(_callback);
    }
}
