/*
 * Shows a brief task-completed popup: ShowDialog stores the caller and callback, activates the
 * popup, plays the task-complete sound and hides the popup again after 3.5 s.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
//任务完成啪啪声

public class twUIPopupDlgTaskComplete : twUICanvasBase
{
    private const float waitSeconds = 3.5f;
    private System.Action<bool> _okcancelcallback;
    private twUICanvasBase _caller;

    protected override void OnInitComplete()
    {
        base.OnInitComplete();
    }

    // Execute the remaining lines after (X) seconds
    private IEnumerator WaitAndPrint(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        OnClosePop();
    }

    void OnDisable()
    {
        OnClosePop();
    }

    void OnClosePop()
    {
        // The Canvas sits on this same GameObject, so both SetActive calls deactivate the same
        // object.
        Canvas na = this.GetComponent<Canvas>();
        
        if (na)
        {
            na.gameObject.SetActive(false);
        }

        this.gameObject.SetActive(false);
    
    
    }

    public void ShowDialog(twUICanvasBase caller, System.Action<bool> callback)
    {
        _okcancelcallback = callback;
        _caller = caller;

        Canvas na = this.GetComponent<Canvas>();

        if (na)
        {
            na.gameObject.SetActive(true);
        }


        // Coroutines on this object stop when it is deactivated, so hiding the popup early cancels
        // the pending close.
        StartCoroutine(WaitAndPrint(waitSeconds));
        SoundManager.GetSoundManager().BdPlayTaskComplete();
    }
}
