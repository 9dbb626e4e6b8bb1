/*
 * Pulses the x and y scale of one target, or a list of targets, along an animation curve, looping
 * while running. Starting, by StartEffect or by enabling, records the targets' current scales and
 * starts the clock. Completing or disabling stops the loop, writes those scales back and drops the
 * targets. Update computes one curve value per frame and applies it to every target.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class twUITutorialGroupItem_ProcEffect_ScaleAnim : twUITutorialGroupItem_ProcEffect_Base
{
    public AnimationCurve curve;
    private bool bStart = false;
    private float fTimeStart = 0f;
    private float fTimestep = 0f;
    private Vector3 vtOriScale = Vector3.one;
    private Vector3 _curScale = Vector3.zero;
    
    private float fScale;
    private List<Vector3> lsvtOriTmpObjectScale = new List<Vector3>();

    public override void StartEffect(Action _callback)
    {
        base.StartEffect(_callback);
        bStart = true;
        fTimestep = 0f;
        fTimeStart = Time.time;
        RestoreObjectScales(true);
    }

    void RestoreObjectScales(bool bRestore=true)
    {
        if (bRestore == true)
        {
            if (bMutiObjects == false)
            {
                if (_effectObject != null)
                {
                    vtOriScale = _effectObject.transform.localScale;
                }
            }
            else
            {
                for (int i = 0, imax = _lseffectObjects.Count; i < imax; i++)
                {
                    Vector3 tmpscale = _lseffectObjects[i].transform.localScale;
                    // Scales are recorded in list order, so restoring writes each one back to the
                    // object at the same index.
                    lsvtOriTmpObjectScale.Add(tmpscale);
                }
            }
        }
        else
        {
            if (bMutiObjects == false)
            {
                if (_effectObject != null)
                {
                    _effectObject.transform.localScale = vtOriScale;
                }
            }
            else
            {
                for (int i = 0, imax = _lseffectObjects.Count; i < imax; i++)
                {
                    _lseffectObjects[i].transform.localScale= lsvtOriTmpObjectScale[i];
                }
            }
        }

    }

    protected override void OnEffectCompleted()
    {
        base.OnEffectCompleted();
        bStart = false;
        // The callback runs before the scales are restored and the targets cleared.
        RestoreObjectScales(false);
        bMutiObjects = false;
        _effectObject = null;
        _lseffectObjects = null;
        lsvtOriTmpObjectScale.Clear();
    }

    public override float GetEffectDuration()
    {
        // The duration becomes the time of the curve's last key; until this is called, the loop
        // uses the inspector value.
        duration = curve.keys[curve.length - 1].time;
        return base.GetEffectDuration();
    }

    void OnEnable()
    {
        bStart = true;
        fTimestep = 0f;
        fTimeStart = Time.time;
        RestoreObjectScales(true);
    }

    void OnDisable()
    {
        bStart = false;
        RestoreObjectScales(false);
        bMutiObjects = false;
        _effectObject = null;
        _lseffectObjects = null;
        lsvtOriTmpObjectScale.Clear();
    }

    //按曲线计算当前缩放，超过时长则重新开始
    private void UpdateCurrentScale()
    {
        fTimestep = Time.time - fTimeStart;
        // With a last key at 0.6 s, a frame at 0.65 s restarts the clock and evaluates the curve
        // at 0.
        if (fTimestep > duration)
        {
            fTimestep = 0f;
            fTimeStart = Time.time;
        }
        fScale = curve.Evaluate(fTimestep);
        // z stays 1 whatever the curve gives, while x and y both take the curve value.
        _curScale = Vector3.one;
        _curScale.x *= fScale;
        _curScale.y *= fScale;
    }

    // Update is called once per frame
    void Update()
    {
        if (bStart)
        {
            if (bMutiObjects == false)
            {
                // Nothing happens while no target is set, even when running.
                if (_effectObject != null)
                {
                    UpdateCurrentScale();
                    _effectObject.transform.localScale = _curScale;
                }
            }
            else
            {
                if (_lseffectObjects.Count > 0)
                {
                    UpdateCurrentScale();
                    _lseffectObjects.ForEach(go => go.transform.localScale = _curScale);
                }
            }
        }
    }
}
