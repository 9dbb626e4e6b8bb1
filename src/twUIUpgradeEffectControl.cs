/*
 * Runs an upgrade highlight while enabled. It places one particle at a RectTransform's world
 * centre once, spins the background image by rotateSpeed degrees per second, and pulses the main
 * image's size with a curve that repeats every bounceTime seconds. Start stores the particle
 * position and the main image's original size. Disabling frees the particle and resets bRefresh so
 * the next enable places it again.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class twUIUpgradeEffectControl : MonoBehaviour {
	public Image imgBg;
	public Image mainImg;
	public twParticleType _particletype = twParticleType.upgradestar;


	public RectTransform particlepos;
	public bool bShow = false;
	public float rotateSpeed;
	public float bounceTime;
	
	private bool bcurvRestart = false;
	private float fTimestep;
	public AnimationCurve curve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(2, 2)); 
	private float lastCutTime;
	private Vector3 vtWorldpos = Vector3.zero;

	bool bRefresh = false;
	// Use this for initialization
	void Start () {
		RectTransform rtr = particlepos;
		
		vtWorldpos = rtr.TransformPoint(rtr.rect.center);
		
		vtOriSize = mainImg.rectTransform.sizeDelta;
	}
	
	void OnEnable() {
		bShow = true;;
	}
	void OnDisable() {
		
		bShow = false;
		bRefresh = false;
		if(_gEvent.SingletonInited)
		if (Singleton<twParticleManager>.Instance != null)
		{
			//执行组件被禁用时，释放粒子
			Singleton<twParticleManager>.Instance.FreeParticle (_particletype, gameObject);
		}
		
	}
	private Vector3 eularRotatebg = Vector3.zero;
	private Vector3 reverseRotate = Vector3.zero;

	private Vector2 vtScale = Vector2.zero;
	private Vector2 vtOriSize = Vector2.zero;
	// Update is called once per frame
	void Update () {
		if (bShow) {

			
			if (!bRefresh) {
				//设置粒子
				Singleton<twParticleManager>.Instance.SetParticle (_particletype, gameObject,vtWorldpos);
				bRefresh = true;
			}

			// The step is a per-frame amount, so the spin speed does not depend on frame rate; a
			// single step of 360 or more is replaced by 0 for that frame.
			eularRotatebg.z = Time.deltaTime*rotateSpeed;
			if(eularRotatebg.z >=360f)
			{
				eularRotatebg.z = 0;
			}

			imgBg.transform.Rotate(eularRotatebg);

			fTimestep = Time.time - lastCutTime;
			if (fTimestep >bounceTime)
			{
				lastCutTime = Time.time;
				fTimestep = 0f;
			}
			// With the default curve (1 at 0, 2 at 2, flat tangents) and bounceTime 2, a 100x100
			// image reaches 150 at 1 s and nearly 200 before snapping back.
			float a = curve.Evaluate(fTimestep);
			vtScale.x = a*vtOriSize.x;
			vtScale.y = a*vtOriSize.y;
			mainImg.rectTransform.sizeDelta = vtScale;
		}

		else {

		}
	}
}
