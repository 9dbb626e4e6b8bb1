/*
 * Asks the shared particle manager to play one particle type at the world centre of a
 * RectTransform while enabled, and frees it on disable. OnEnable sets bShow, and the first Update
 * afterwards places the particle once, with bRefresh guarding against repeats.
 */
using UnityEngine;

public class twUIParticleSinglePosRef : MonoBehaviour {
	/// <summary>
	/// 此处引用粒子类型，来标明播放哪一个类型
	/// </summary>
	public twParticleType _particletype;
	public RectTransform trancenter;
	public bool bShow = false;

	private bool bRefresh = false;
	private Vector3 vtWorldpos = Vector3.zero;
	// Use this for initialization
	void Start () {
		RectTransform rtr = trancenter;
		
		// OnEnable runs before Start, so on the first enable this later value is the one the first
		// Update sends.
		vtWorldpos = rtr.TransformPoint(rtr.rect.center);
	}

	void OnEnable() {
		bShow = true;

		RectTransform rtr = trancenter;

		vtWorldpos = rtr.TransformPoint(rtr.rect.center);
	}
	void OnDisable() {
		
		bShow = false;
		bRefresh = false;
		// Freeing is skipped unless global singletons are initialised and the manager exists.
		if(_gEvent.SingletonInited)
		if (Singleton<twParticleManager>.Instance != null)
		{
			//执行组件被禁用时，释放粒子
			Singleton<twParticleManager>.Instance.FreeParticle (_particletype, gameObject);
		}
		
	}
	// Update is called once per frame
	void Update () {
		if (bShow) {
			if (!bRefresh) {
				//设置粒子
				Singleton<twParticleManager>.Instance.SetParticle (_particletype, gameObject, vtWorldpos);
				bRefresh = true;
			}
			
		}
		else {
		}
	}
}
