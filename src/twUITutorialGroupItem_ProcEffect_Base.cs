/*
 * Base for tutorial step effects. A caller hands in one target with SetObject or a list with
 * SetObjects, then StartEffect stores the completion callback that OnEffectCompleted later
 * invokes. Subclasses override these to run their animation and may compute a different duration.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class twUITutorialGroupItem_ProcEffect_Base : MonoBehaviour
{
    public TutorialProcEffectType effectType = TutorialProcEffectType.iNULL;
    public float duration;
    protected System.Action _completedcallback;
    protected GameObject _effectObject;
    protected List<GameObject> _lseffectObjects;
    protected bool bMutiObjects=false;

    public void SetObject(GameObject go)
    {
        _effectObject = go;
        bMutiObjects = false;
    }
    public void SetObjects(List<GameObject> lsobjects)
    {
        // A null list is ignored and leaves the earlier single-object mode in place.
        if (lsobjects != null)
        {
            _lseffectObjects = lsobjects;
            bMutiObjects = true;
        }
    }

    public virtual void StartEffect(System.Action _callback = null)
    {
        _completedcallback = _callback;
    }

    protected virtual void OnEffectCompleted()
    {
        if (_completedcallback != null)
        {
            _completedcallback();
        }
    }

    public virtual float GetEffectDuration()
    {
        return duration;
    }
}
