/*
 * Shows an upgrade effect popup that closes itself two seconds after its fade-in finishes, or on
 * the first touch seen while its graphic raycaster is enabled. Both routes go through OnBack,
 * which asks the UI manager to close this popup by tag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class twUIPopupDlgUpgradeEffect : twUICanvasBase
{
    private float TouchButtonCooldown;

    protected override void OnInitComplete()
    {
        base.OnInitComplete();

    }
    public override void FadeInComplete()
    {
        base.FadeInComplete();

        StartCoroutine(SelfCloseProc());
    }
    public override void FadeOutComplete()
    {
        base.FadeOutComplete();
    }
    IEnumerator SelfCloseProc()
    {
        yield return new WaitForSeconds(2f);

        OnBack();

        yield return null;
    }
    protected override void Update()
    {
        base.Update();
        if (graphicraycast.enabled)
        {
            // The cooldown starts at 0 and keeps falling each frame, so the first touch closes at
            // once. After a close it is set to 0.5 s, so a held touch can trigger again only after
            // that time.
            TouchButtonCooldown -= Time.deltaTime;
            Touch[] ltouches = InputHelper.GetTouches();
            foreach (Touch t in ltouches)
            {
                if (TouchButtonCooldown < 0)
                {
                    if (t.phase == TouchPhase.Began || t.phase == TouchPhase.Ended || t.phase == TouchPhase.Moved || t.phase == TouchPhase.Stationary)
                    {
                        TouchButtonCooldown = 0.5f;
                        OnBack();
                    }
                }
            }
        }
    }
    protected override void OnBack()
    {
        base.OnBack();
        Singleton<twUIManager>.instance.ClosePopupDlg(twUICanvasTag.Dlg_UpgradeEffect, true);
    }

}
