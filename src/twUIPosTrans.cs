/*
 * Turns two lists of UI anchors into world-space centre points and hands both lists to the
 * particle manager as an edge-effect path while enabled, freeing it on disable. Points are
 * computed once in Start. The first Update after enabling sends them, and bRefresh limits this to
 * one call per enable. Two static helpers convert positions between world space and coordinates
 * centred on a RectTransform, using the main camera's viewport.
 */
using System.Collections.Generic;
using UnityEngine;

public class twUIPosTrans : MonoBehaviour {
	/// <summary>
	/// 两种状态的锚点
	/// </summary>
	public List<Transform> lsUIPosition;//A位置
	public List<Transform> lsUIPosition2;//B位置
	//这些点换算成世界坐标，注意这个点必须是最终屏幕的点，任何camera不匹配都不行
	//ps:目前暂时不换算为屏幕坐标，用世界坐标交换
	private List<Vector3> lsScreenPosition = new List<Vector3>();
	private List<Vector3> lsScreenPosition2 = new List<Vector3>();

	private List<Vector3> lsWorldPosition = new List<Vector3>();
	private List<Vector3> lsWorldPosition2 = new List<Vector3>();
	
	public bool bShow = false;
	private bool bRefresh = false;
	// Use this for initialization
	void Start () {
		Vector3 vttemp = Vector3.zero;
		lsWorldPosition.Clear ();
		//得到世界的坐标
		lsUIPosition.ForEach(ts=>
		                     {
			// Every entry must be a RectTransform; otherwise `as` yields null and the next line
			// throws.
			RectTransform rtr = (ts as RectTransform);
			vttemp = rtr.TransformPoint(rtr.rect.center);

			lsWorldPosition.Add(vttemp);
		}
		                     );
		
		lsWorldPosition2.Clear ();
		lsUIPosition2.ForEach(ts=>
		                      {
			RectTransform rtr = (ts as RectTransform);
			vttemp = rtr.TransformPoint(rtr.rect.center);
			lsWorldPosition2.Add(vttemp);
		}
		                      );
	}
	void OnEnable() {
		bShow = true;
	}
	void OnDisable() {
		
		bShow = false;
		bRefresh = false;
		if(_gEvent.SingletonInited)
		if (Singleton<twParticleManager>.Instance != null)
		{
			//执行组件被禁用时，释放粒子
			Singleton<twParticleManager>.Instance.FreeEdgeEffects (gameObject);
		}
		
	}
	// Update is called once per frame
	void Update () {
		if (bShow) {
			if (!bRefresh) {
				//设置粒子
				Singleton<twParticleManager>.Instance.SetEgdeEffectList (gameObject, lsWorldPosition, lsWorldPosition2);
				bRefresh = true;
			}
		}
		else {

		}
	}

	//这个点是2d的，到屏幕和世界这两个坐标需要转换
	public static Vector2 WorldToUI( RectTransform r, Vector3 pos)
	{
		// Viewport runs 0..1; subtracting the pivot and doubling gives -1..1, which is then scaled
		// by half the rect size. For viewport (0.75, 0.5), pivot (0.5, 0.5) and an 800x600 rect,
		// vp is (0.5, 0) and the result is (200, 0).
		Vector2 vtViewpos = (Vector2)Camera.main.WorldToViewportPoint (pos);


		Vector2 vp = vtViewpos - r.pivot;
		vp *= 2;
		
		var w = r.rect.width/2;
		var h = r.rect.height/2;
		
		return new Vector2(vp.x * w, vp.y * h);
	}
	public static Vector3 UIToWorld (RectTransform r, Vector3 uiPos)
	{
		var w = r.rect.width / 2;
		var h = r.rect.height / 2;
		
		// Maps -w..w back to viewport 0..1, so (200, 0) on 800x600 gives (0.75, 0.5); this
		// reverses WorldToUI only for a centred pivot, and z is passed through as the depth from
		// the camera.
		var vtPortpos = new Vector3((uiPos.x / w + 1)/2, (uiPos.y / h + 1)/2, uiPos.z);
		return Camera.main.ViewportToWorldPoint (vtPortpos);
	}
}
