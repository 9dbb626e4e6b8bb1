/*
 * Plays the TutorialFinger animator state at the target set by SetObject, so that target must be
 * set before StartEffect; the duration stays the inspector value.
 */
using UnityEngine;
using System;

[Serializable]
public class twUITutorialGroupItem_ProcEffect_FingerAnim : twUITutorialGroupItem_ProcEffect_Base
{
    private Animator am;

    void Awake()
    {
        am = this.GetComponent<Animator>();
    }
    public override void StartEffect(System.Action _callback)
    {
        base.StartEffect(_callback);
        transform.position = _effectObject.transform.position;
        am.Play("TutorialFinger");
    }

    protected override void OnEffectCompleted()
    {
        base.OnEffectCompleted();
    }
    public override float GetEffectDuration()
    {
        return base.GetEffectDuration();
    }
}
