/*
 * Each frame while active, it spins one UI image and turns another by the opposite amount. It also
 * sets the second image's height to its original height times an AnimationCurve value, sampled
 * over a cycle that restarts every bounceTime seconds. OnEnable and OnDisable switch EffectActive
 * on and off, and Start records the size that the curve scales. ExecuteInEditMode makes this run
 * in the editor as well.
 */
using UnityEngine.UI;
using UnityEngine;

[ExecuteInEditMode]
public class twBounceEffect : MonoBehaviour {
	public bool EffectActive = false;
	public bool bRotate = true;
	public AnimationCurve curve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(2, 2));
	public Image RotateBackground;
	public Image BounceImage;
	public float rotateSpeed = 0f;
	public float bounceTime = 0f;
	Vector2 vtScale = Vector2.zero;
	Vector2 vtOriSize = Vector2.zero;
	Vector3 eularRotatebg = Vector3.zero;
	Vector3 reverseRotate = Vector3.zero;
	bool bcurvRestart = false;
	float fTimestep;
	float lastCutTime;

	void Start()
	{
		// Captured once here; the width is put back to this value every frame and the height is
		// scaled from it.
		vtOriSize = BounceImage.rectTransform.sizeDelta;
	}
	void OnEnable()
	{
		// Fallback when no curve is set: twBounceKeyframs gives two keys both at 2.0, so the
		// height stays doubled.
		if (curve == null) {
			curve = new AnimationCurve(twBounceKeyframs());
		}
		EffectActive = true;
	}

	void OnDisable()
	{
		EffectActive = false;
	}
	void Update () {
		if (EffectActive == true) {            
			if (bRotate) {
				// This is the step for one frame, not an angle: rotateSpeed 90 with deltaTime 0.02
				// gives 1.8°, and Rotate adds it to the transform's rotation.
				eularRotatebg.z = Time.deltaTime * rotateSpeed;
				if (eularRotatebg.z >= 360.0f) {
					eularRotatebg.z = 0.0f;
				}
				reverseRotate.z = -1.0f * eularRotatebg.z;
				RotateBackground.transform.Rotate (eularRotatebg);
				BounceImage.transform.Rotate (reverseRotate);

			}
			// Time since the cycle started. With bounceTime 1, a gap of 1.2 s starts a new cycle
			// at 0, so the curve is sampled in about [0, bounceTime]. With bounceTime 0 it starts
			// over every frame, and the default curve stays at its value for time 0.
			fTimestep = Time.time - lastCutTime;
			if (fTimestep > bounceTime) {
				lastCutTime = Time.time;
				fTimestep = 0.0f;
			}
			vtScale.x = vtOriSize.x;                                    
			float fheight = curve.Evaluate(fTimestep);
            // The default curve gives 1 at time 0 (original height) and 2 at time 2 (double
            // height).
            vtScale.y = fheight * vtOriSize.y;        
			BounceImage.rectTransform.sizeDelta = vtScale;
		}
	}


	public Keyframe[] twBounceKeyframs()
	{
		Keyframe[] keyframes = new Keyframe[2];
		keyframes[0].time = 0;
		keyframes[1].time = 1.0f;
		keyframes[0].value = 2.0f;
		keyframes[1].value = 2.0f;
		return keyframes;
	}
}
