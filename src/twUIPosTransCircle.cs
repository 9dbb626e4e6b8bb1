/*
 * Builds two rings of evenly spaced points on a circle around a centre RectTransform, one starting
 * at startAngle and one at endAngle. Each point is turned into a world position through a helper
 * RectTransform, and both lists go to the particle manager as an edge-effect path while enabled.
 * Points are computed in Start, the first Update after enabling sends them once, and disabling
 * frees the effect. While bShow is false, Update asks the manager to free the effect every frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
//圆周路径点连接，并显示特效
//要求：需要一个RectTransform来定位动态点，
//实现：算出圆周角上的点，用动态点设置到特定位置，生成路径
public class twUIPosTransCircle : MonoBehaviour {

	public RectTransform center ;//圆心,舞台坐标

	public RectTransform dymanicpoint;//动态点，用来计算圆周上的点
	public float fRadius = 5f;//半径,舞台坐标
	[Range(0f, 360f)][SerializeField] public float startAngle;
	/// <summary>
	/// Sets both the point count and the spacing; at 0, the step becomes infinite but the loop adds
	/// nothing, so both lists are empty.
	/// </summary>
	[Range(0f, 360f)][SerializeField] public int PathPointSize = 100;
	private Vector3 vtStart = Vector3.zero;
	[Range(0f, 360f)][SerializeField] public float endAngle = 360;
	private Vector3 vtEnd = Vector3.zero;

	private float anglestep = 1f;
	private List<Vector3> lsScreenPosition = new List<Vector3>();
	private List<Vector3> lsScreenPosition2 = new List<Vector3>();
	
	private List<Vector3> lsWorldPosition = new List<Vector3>();
	private List<Vector3> lsWorldPosition2 = new List<Vector3>();


	public bool bShow = false;
	private bool bRefresh = false;
	// Use this for initialization
	void Start () {
		// For example, 100 points gives 3.6 degrees between neighbours.
		anglestep = 360.0f / PathPointSize;

		GetCirclePathPoints (startAngle, lsScreenPosition, lsWorldPosition);
		GetCirclePathPoints (endAngle, lsScreenPosition2, lsWorldPosition2);
		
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
		//不显示了，释放粒子
			Singleton<twParticleManager>.Instance.FreeEdgeEffects(gameObject);
		}
	}


	void GetCirclePathPoints(float angleTag, List<Vector3> lsvtscreen, List<Vector3> lsvtWorld)
	{
		if (lsvtscreen == null) {
			return;
		}
		lsvtscreen.Clear ();
		float fAngleStep = angleTag;
		Vector3 vt = Vector3.zero;
		
		// Each ring covers the full circle from its own start: startAngle 0, endAngle 90 and 4
		// points give 0, 90, 180, 270 and then 90, 180, 270, 360.
		for (int i = 0; i < PathPointSize; i++) {
			vt = GetAnglePoint(fAngleStep + i * anglestep);
			lsvtscreen.Add(vt);
		}
		
		lsvtWorld.Clear ();
		lsvtscreen.ForEach (pos =>
		                    {
			// The helper is moved to each circle point and its rect centre is read back in world
			// space, so its pivot offset is included; it is left at the last point.
			dymanicpoint.position = pos;
			vtTemp = dymanicpoint.TransformPoint(dymanicpoint.rect.center);
			lsvtWorld.Add(vtTemp);
			
		});
	}
	
	//得到圆周角上对应的点
	private Vector3 vtTemp = Vector3.zero;
	Vector3 GetAnglePoint(float angle)
	{

		// Wraps angles into 0..360, so 725 gives n 2 and becomes 5, and -30 gives n 0 and becomes
		// 330.
		if (angle > 360) {
			int n = (int)(angle/360);
			angle  = angle - 360*n;
		} else if (angle < 0) {
			int n = (int)(angle/360);
			
			angle  = angle + 360*(n+1);
		}
		// fRadius is in world units around the centre's world position, and z comes from the
		// centre.
		vtTemp.x = center.position.x + fRadius * Mathf.Cos(angle * Mathf.Deg2Rad);
		vtTemp.y = center.position.y + fRadius * Mathf.Sin(angle * Mathf.Deg2Rad);
		vtTemp.z = center.position.z;
		return vtTemp;
	}

}
