/*
 * Each frame, copies the X and Y of named Spine bones onto the local positions of linked
 * GameObjects so they follow the skeleton. Start looks each bone up by name once, and Update skips
 * entries whose bone stayed null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

/// <summary>
/// 获取骨骼的位置，并偏移给用来装备的UI
/// </summary>
public class GetSpineCompPosition : MonoBehaviour {
	public twHero _hero;
	public SkeletonAnimator skm;
	
	[Serializable]
	public class SpinRefStru
	{
		//spine骨骼名字
		public string spineName;
		//对应的UI装备名字
		public GameObject goHeroUse;
		public Spine.Bone spinebone;
		public Spine.Slot spineslot;
	};
	
	public List<SpinRefStru> lsRefStru;
	
	private Vector3 vtPos = Vector3.zero;
	// Use this for initialization
	void Start () {
		// Entries with no GameObject or an empty name keep a null bone, so Update ignores them.
		lsRefStru.ForEach (rs =>
		                   {
			if(rs.goHeroUse != null)
			if(!string.IsNullOrEmpty(rs.spineName))
			{
				rs.spinebone = skm.skeleton.FindBone(rs.spineName);
			}
		}
		                   );
	}
	
	// Update is called once per frame
	void Update () {
		lsRefStru.ForEach (rs =>
		                   {
			if (rs.spinebone == null) return;
			// vtPos is shared by all entries, so it is reset to keep z at 0 for each one.
			vtPos = Vector3.zero;
			vtPos.x = rs.spinebone.X ;
			vtPos.y = rs.spinebone.Y ;
			
			rs.goHeroUse.transform.localPosition = vtPos;
		}
		                   );
	}
}
