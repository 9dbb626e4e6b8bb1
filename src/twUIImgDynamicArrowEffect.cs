/*
 * Makes an arrow Image bounce: each frame a curve sampled over a repeating bounceTime window
 * scales the image height and shifts its anchored Y by the height change. Nothing runs until
 * SetImageRect records the start position and activates it. Disabling stops it until SetImageRect
 * is called again.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;


public class twUIImgDynamicArrowEffect : MonoBehaviour {
	public float height;
	public float ZeroY;
	public Image ImageArrow;
	public Vector2 oriAchorPos = Vector2.zero;
	private Vector2 curAchorPos = Vector2.zero;
	
	public float bounceTime;
	private bool EffectActive;
	private float fTimestep;
	public AnimationCurve curve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(2, 1)); 
	private float lastCutTime;
	
	private Vector2 vtOriSize = Vector2.zero;

	private Vector3 vtScale = Vector3.zero;
	public void SetImageRect()
	{
		Debug.Log ("SetImageRect");
		oriAchorPos = ImageArrow.rectTransform.anchoredPosition;
		ZeroY = oriAchorPos.y;
		vtOriSize = ImageArrow.rectTransform.sizeDelta;
		EffectActive = true;
	}
	void OnDisable()
	{
		EffectActive = false;

	}
	void Update () {
		if (!EffectActive) {
			return;
		}


		fTimestep = Time.time - lastCutTime;
		// Once more than bounceTime seconds have passed, the window restarts and the curve is read
		// from 0 again; the default curve stays flat at 1.
		if (fTimestep > bounceTime)
		{
			lastCutTime = Time.time;
			fTimestep = 0f;
		}
		float btemp = curve.Evaluate(fTimestep);
		
		float lheighttemp = height * btemp;
		
		// The offset works out to height*(btemp-1): with height 40 and btemp 1.25 the height
		// becomes 50 and Y drops 10 below ZeroY, and btemp 1 gives no shift.
		float lhtemp = 0.0f;
		if (btemp > 1) {
			lhtemp = height * (btemp - 1f);
			
		} else if (btemp < 1) {
			lhtemp = height * (btemp - 1f);
			
		}
		
		curAchorPos.y = ZeroY - lhtemp;
		curAchorPos.x = oriAchorPos.x;

		ImageArrow.rectTransform.sizeDelta = new Vector2(ImageArrow.rectTransform.sizeDelta.x, lheighttemp);
		
		ImageArrow.rectTransform.anchoredPosition = curAchorPos;

	}
}
