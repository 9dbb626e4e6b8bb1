/*
 * A popup with no behaviour of its own: every override only forwards to twUICanvasBase, so
 * showing, hiding and back handling come entirely from the base.
 */
using UnityEngine;
using UnityEngine.UI;

public class twUIPopupWaiting : twUICanvasBase
{
    protected override void OnInitComplete()
    {
        base.OnInitComplete();
    }
    public override void FadeInComplete()
    {
        base.FadeInComplete();
    }
    public override void FadeOutComplete()
    {
        base.FadeOutComplete();
    }
    protected override void Update()
    {
        base.Update();

    }
    protected override void OnBack()
    {
        base.OnBack();
    }
}
