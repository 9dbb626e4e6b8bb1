/*
 * Scales the image's size from two curves replayed every animTimelong seconds, relative to the
 * size captured in Awake, and restores size and position when disabled.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class twUIImageScaleEffect : MonoBehaviour {
	
	private Image _source;
	private RectTransform rectTrans;
	private float fx = 0f;
	private float fy = 0f;
	private float fTimeStart = 0f;
	private bool bStart = false;
	private float fTimestep = 0f;
	
	public float animTimelong = 2f;
	public AnimationCurve amscaleX = new AnimationCurve();
	public AnimationCurve amscaleY = new AnimationCurve();

	private Vector3 vtOriSize = Vector3.zero;
	private Vector3 vtScale = Vector3.one;	//widget scale

	private Vector2 vtAnchorPos = Vector2.zero;
	private Vector2 vtOriAnchorPos = Vector2.zero;

	void Awake () {
		_source = GetComponent<Image>();
		rectTrans = transform as RectTransform;
		// Original size and position are captured once, so later changes made elsewhere are
		// overwritten by Update and OnDisable.
		vtOriSize = _source.rectTransform.sizeDelta;
		vtOriAnchorPos = rectTrans.anchoredPosition;
		vtAnchorPos = rectTrans.anchoredPosition;
	}
	
	void OnEnable()
	{
		fTimestep = 0f;
		fTimeStart = Time.time;
		bStart = true;
	}
	
	void OnDisable()
	{
		bStart = false;
		rectTrans.sizeDelta = vtOriSize;
		rectTrans.anchoredPosition = vtOriAnchorPos;
	}
	
	// Update is called once per frame
	void Update () {
		if (bStart)
		{
			fTimestep = Time.time - fTimeStart;
			if (fTimestep > animTimelong)
			{
				fTimestep = 0f;
				fTimeStart = Time.time;
			}
			fx = 1f;
			fy = 1f;

			fx = amscaleX.Evaluate(fTimestep);
			fy = amscaleY.Evaluate(fTimestep);

			// The curves act as multipliers: an original 100 by 50 with values 1.2 and 0.8 becomes
			// 120 by 40.
			vtScale.x = fx * vtOriSize.x;
			vtScale.y = fy * vtOriSize.y;

			_source.rectTransform.sizeDelta = vtScale;
		}
	}
}
