/*
 * Makes an arrow bounce by repeatedly sampling a curve over bounceTime seconds, stretching the
 * image's height and shifting its anchored y by the same amount. UpdatePosition re-reads the
 * current position and size as the new rest pose.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class twUIImgArrowEffect : MonoBehaviour {
	public float height;
	/// <summary>
	/// Resting y the bounce is measured from; Awake leaves it at its serialized value and only
	/// UpdatePosition sets it from the image.
	/// </summary>
	public float ZeroY;
	public Image ImageArrow;
	/// <summary>
	/// The default curve stays at 1, giving no stretch or shift until a different curve is
	/// assigned.
	/// </summary>
	public AnimationCurve curve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(2, 1));
	public float bounceTime;
	public Vector2 oriAchorPos = Vector2.zero;
	private bool EffectActive;
	private float fTimestep;
	private float lastCutTime;
	private Vector2 vtOriSize = Vector2.zero;
	private Vector2 curAchorPos = Vector2.zero;

	void Awake()
	{
		ImageArrow = GetComponent<Image>();
		oriAchorPos = ImageArrow.rectTransform.anchoredPosition;
		vtOriSize = ImageArrow.rectTransform.sizeDelta;
	}

	public void UpdatePosition()
	{
		//record image origin achor position
		oriAchorPos = ImageArrow.rectTransform.anchoredPosition;
		ZeroY = oriAchorPos.y;
		vtOriSize = ImageArrow.rectTransform.sizeDelta;
		ImageArrow.rectTransform.anchoredPosition = oriAchorPos;
		ImageArrow.rectTransform.sizeDelta = vtOriSize;
		curAchorPos = oriAchorPos;
		EffectActive = true;
	}

	void OnEnable()
	{
		EffectActive = true;

		ImageArrow.rectTransform.anchoredPosition = oriAchorPos;
		ImageArrow.rectTransform.sizeDelta = vtOriSize;
		curAchorPos = oriAchorPos;
	}

	void OnDisable()
	{
		EffectActive = false;

		//reset all modify
		ImageArrow.rectTransform.anchoredPosition = oriAchorPos;
		ImageArrow.rectTransform.sizeDelta = vtOriSize;
		curAchorPos = oriAchorPos;
	}

	// Update is called once per frame
	void Update () {
		if (EffectActive)
		{
			//arrow elastic clamp
			fTimestep = Time.time - lastCutTime;
			// A bounceTime of 0 resets the clock every frame, holding the curve at its first key.
			if (fTimestep > bounceTime)
			{
				lastCutTime = Time.time;
				fTimestep = 0f;
			}

			float fy = curve.Evaluate(fTimestep);
			float curheight = height * fy;
			float bouncey = 0f;
			// Both branches give height*(fy-1), and fy of exactly 1 gives 0. Example: height 40,
			// fy 1.25 makes the image 50 high and moves it 10 down; fy 0.5 makes it 20 high and
			// moves it 20 up.
			if (fy > 1.0f)
			{
				bouncey = height *(fy - 1.0f);
			}
			else if (fy < 1.0f)
			{
				bouncey = height * (fy - 1.0f);
			}
			curAchorPos.y = ZeroY - bouncey;
			ImageArrow.rectTransform.sizeDelta = new Vector2(ImageArrow.rectTransform.sizeDelta.x,curheight);
			ImageArrow.rectTransform.anchoredPosition = curAchorPos;
		}
	}
}
