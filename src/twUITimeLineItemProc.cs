/*
 * Drives a UI Image with curves: translation curves set its anchored position and scale curves
 * multiply its original size, all evaluated at the time since the run began. Awake stores the
 * original size and position and the last key time of each enabled curve, and the longest sets the
 * run length. Update evaluates until that length passes, then restarts if bLooped. Disabling
 * restores size and position and resets timing. bRotation only adds its curve length; nothing
 * rotates.
 */
using UnityEngine;
using UnityEngine.UI;

//这个顺序不能乱
//实现时间轴的UI对象更新
//需要同步出场的UI被分组，并且按照短长不一的时间轴进行位移，缩放更新
[RequireComponent(typeof(Image))]
[RequireComponent(typeof(RectTransform))]
public class twUITimeLineItemProc : MonoBehaviour {

	//一个GameObject储存一个View内的所有参数
	private Image _source;
	public bool bLooped = false;
	public bool bTranslate = false;
	public bool bScale = false;
	public bool bRotation = false;
	
	public AnimationCurve amtranslateX = new AnimationCurve();
	public AnimationCurve amtranslateY = new AnimationCurve();
	public AnimationCurve amscaleX = new AnimationCurve();
	public AnimationCurve amscaleY = new AnimationCurve();
	public AnimationCurve amrotateZ = new AnimationCurve();
	//实现位移和缩放就行了
	private float fProcTimeLong;

	private Vector3 vtOriSize = Vector3.zero;
	private RectTransform rectTrans;
	private Vector3 vtScale = Vector3.one;
	private Vector2 vtAnchorPos = Vector2.zero;
	private Vector2 vtOriAnchorPos = Vector2.zero;
	private bool bRunedOnce = false;//一次动画被播放完毕
	
	private float fTimeStart = 0f;
	
	private bool bTimeReset = false;
	
	private float fTimestep = 0f;


	private float[] curvetimelong = new float[5];
	// Use this for initialization
	void Awake () {

		_source = GetComponent<Image>();

		rectTrans = (RectTransform)transform;
		vtOriSize = _source.rectTransform.sizeDelta;

		vtOriAnchorPos = rectTrans.anchoredPosition;
		vtAnchorPos = rectTrans.anchoredPosition;

		if(bTranslate)
		{
			// An enabled group needs keys on each of its curves, or the index -1 throws; disabled
			// groups leave their slots at 0.
			curvetimelong[0] = amtranslateX.keys[amtranslateX.length -1].time;
			curvetimelong[1] = amtranslateY.keys[amtranslateY.length-1].time;
		}
		if(bScale)
		{
			curvetimelong[2] = amscaleX.keys[amscaleX.length -1].time;
			curvetimelong[3] = amscaleY.keys[amscaleY.length-1].time;
		}
		if(bRotation)
		{
			curvetimelong[4] = amrotateZ.keys[amrotateZ.length-1].time;
		}
		//长曲线
		fProcTimeLong = Mathf.Max(curvetimelong);
	}
	
	void OnEnable() {
		// Timing starts here or, if not yet reset, in the next Update.
		if (!bTimeReset) {
			fTimeStart = Time.time;
			bTimeReset = true;
		}
	}
	void OnDisable() {

		bRunedOnce = false;
		bTimeReset = false;
		
		rectTrans.sizeDelta = vtOriSize;
		rectTrans.anchoredPosition = vtOriAnchorPos;
	}
	
	// Update is called once per frame
	void Update () {
		if (!bTimeReset) {
			fTimeStart = Time.time;
			bTimeReset = true;
		}
		if (!bRunedOnce) {
			//一次动画被播放完毕
			if (Time.time - fTimeStart >= fProcTimeLong) {
				bRunedOnce = true;
			}
			fTimestep = Time.time - fTimeStart;

			if (bTranslate) {
				fx = 0;	
				fy = 0;
				// Each curve is read only within its own length; past it fx or fy stay 0, and a 0
				// is not written, so that axis keeps its last position (a curve value of exactly 0
				// is ignored the same way).
				if(curvetimelong[0] >0 && fTimestep <= curvetimelong[0])
				{
					fx = amtranslateX.Evaluate(fTimestep);
				}
				if(curvetimelong[1] >0 && fTimestep <= curvetimelong[1])
				{
					fy = amtranslateY.Evaluate(fTimestep);
				}
				if(fx != 0)
				vtAnchorPos.x = fx;
				if(fy != 0)
				vtAnchorPos.y = fy;
				rectTrans.anchoredPosition = vtAnchorPos;
			}
			if (bScale) {
				// Past a scale curve's end the factor falls back to 1, the original size; with an
				// original width of 100 and scaleX at 1.5, the width becomes 150.
				fx = 1;	
				fy = 1;
				if(curvetimelong[2] >0 && fTimestep <= curvetimelong[2])
				{
					fx = amscaleX.Evaluate(fTimestep);
				}
				if(curvetimelong[3] >0 && fTimestep <= curvetimelong[3])
				{
					fy = amscaleY.Evaluate(fTimestep);
				}
				vtScale.x = fx * vtOriSize.x;
				vtScale.y = fy * vtOriSize.y;
				_source.rectTransform.sizeDelta = vtScale;
			}
		} else {
			// Clearing both flags makes the next Update restart the clock; without looping, the
			// last values stay.
			if(bLooped)
			{
				bTimeReset = false;
				bRunedOnce = false;
			}
		}
	}

	private float fx = 0;
	private float fy = 0;
}
