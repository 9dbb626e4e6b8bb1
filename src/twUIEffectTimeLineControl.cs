/*
 * Fires UI effects on a schedule: each item's start time is read from a key of the first animation
 * curve, items are sorted by that time, and after StartTimeLine each frame enables every active
 * item whose time has passed, once only. InitTimeLineData must run before StartTimeLine for
 * curve-based times to apply, and disabling the component hides all effects and stops the run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[Serializable]
public class TimelineItem
{
	[HideInInspector]
	public bool bRuned = false;

	public enum timelineType
	{
		iStartTime = 0,	//keyframe start time
		iTimspan =1	//key1 timespan to key2
	}

	public timelineType iType;
	public int iAmCurveIndex;
	public int iKeyStart;
	[HideInInspector]
	public float ftimestart = 0f;
	[HideInInspector]
	public float ftimeend = 0f;
	public GameObject goUIEffect;
	public Action startcallback;
	public string itemname = string.Empty;
	[HideInInspector]
	public bool bActive = true;
	public int iKeyEnd = -1;
}

public class TimelineItemCompare :IComparer<TimelineItem>
{
	/// <summary>
	/// Orders items by ascending start time; equal times compare as 0.
	/// </summary>
	public int Compare(TimelineItem x, TimelineItem y)
	{
		if (x.ftimestart > y.ftimestart){
			return 1;
		}
		
		if (x.ftimestart < y.ftimestart)
		{
			return -1;
		}
		return 0;
	}

}

public class twUIEffectTimeLineControl : MonoBehaviour {

	//only 1 curve main core,can't have loop in curves
	public List<AnimationCurve> timecontrol = new List<AnimationCurve>();
	public List<TimelineItem> controlItem;

	private TimelineItemCompare timecompare = new TimelineItemCompare();
	private Keyframe[] mainkey;
	private bool m_bcalled = false;
	private bool bRun = false;
	private float fRunTimeStep = 0f;
	private float fRunTimeStart = 0f;
	private float fLastRuntimeSpan = 0f;

	/// <summary>
	/// Only the first item with this exact name is changed; a null callback keeps the item's
	/// earlier callback.
	/// </summary>
	public void SetTimeLineDataActive(string dataname,bool Active,Action callback = null)
	{
		int itotal = controlItem.Count;
		for (int i = 0; i < itotal; i++) {
			if (controlItem[i].itemname.Equals(dataname))
			{
				controlItem[i].bActive = Active;
				if (callback != null)
				{
					controlItem[i].startcallback = callback;
				}
				break;
			}
		}
	}

	void Awake()
	{

	}

	void Start()
	{

	}

	void OnEnable () {

	}

	void OnDisable()
	{
		ClearTimeLineData ();
	}

	public void StartTimeLine(bool bcalled = false)
	{
		if (bcalled)
		{
			m_bcalled = true;
		}
		fRunTimeStart = Time.time;
		bRun = true;
	}

	// Update is called once per frame
	void Update () {
		if (bRun)
		{
			// Elapsed seconds since StartTimeLine; an item fires once this reaches its ftimestart
			// and is then flagged so it never fires again until cleared.
			fRunTimeStep = Time.time - fRunTimeStart;
			controlItem.ForEach((TimelineItem ti)=>{
				if (!ti.bRuned && ti.bActive && fRunTimeStep >= ti.ftimestart)
				{
					ti.goUIEffect.SetActive(true);
					if (ti.startcallback != null)
					{
						ti.startcallback();
					}
					ti.bRuned = true;
				}
			});
		}
	}

	public void InitTimeLineData()
	{
		if (timecontrol.Count > 0)
		{
			mainkey = timecontrol[0].keys;
			controlItem.ForEach((TimelineItem ti) => {

				// Only items bound to curve 0 take a keyframe time; e.g. keys at 0, 0.5 and 1.2
				// with iKeyStart 2 give a start of 1.2 seconds. Other items keep their previous
				// start time.
				if (ti.iAmCurveIndex == 0)
				{
					ti.ftimestart = mainkey[ti.iKeyStart].time;
				}
				ti.bRuned = false;
			});
			controlItem.Sort(timecompare);
		}
	}

	void ClearTimeLineData()
	{
		controlItem.ForEach((TimelineItem ti) => {
			ti.goUIEffect.SetActive(false);
			ti.bRuned = false;
		});
		bRun = false;
	}
}
