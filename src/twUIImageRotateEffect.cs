/*
 * Sets the image's z rotation from a curve sampled over a repeating window of animTimelong
 * seconds, and resets rotation to zero when disabled.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class twUIImageRotateEffect : MonoBehaviour {
	
	private Image _source;
	private RectTransform rectTrans;
	private bool bStart = false;
	private float fTimeStart = 0f;
	private bool bTimeReset = false;
	private float fTimestep = 0f;
	private float fz = 0f;

	public float animTimelong = 2f;
	public AnimationCurve amrotateZ = new AnimationCurve();

	private Vector3 vtOriRotation	= Vector3.zero;
	
	void Awake () {
		_source = GetComponent<Image>();
		rectTrans = GetComponent<RectTransform>();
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
		vtOriRotation = Vector3.zero;
		_source.transform.rotation = Quaternion.Euler(vtOriRotation);
	}
	
	// Update is called once per frame
	void Update () {
		if (bStart)
		{
			fTimestep = Time.time - fTimeStart;
			// Past the window the clock restarts at 0, so the curve replays from its start.
			if (fTimestep > animTimelong)
			{
				fTimestep = 0f;
				fTimeStart = Time.time;
			}

			fz = amrotateZ.Evaluate(fTimestep);

			vtOriRotation = Vector3.zero;
			vtOriRotation.z = fz;
			// The curve value is applied as an absolute world rotation each frame, not added to
			// the last one.
			_source.transform.rotation = Quaternion.Euler(vtOriRotation);
		}
	}
}
