/*
 * Moves one or two transforms along given point lists with DOTween in repeating linear loops,
 * spins both, and turns on a particle container. SetEffectList starts it: it raises the sprites'
 * sort order, puts each mover at the first point of its path, stores the paths, and starts the
 * tweens only if the first path has more than three points. Each tween starts itself again on
 * completion while bshow is true. ShowParticle clears bshow and kills both tweens, which ends the
 * loop and the spin in Update.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;


public class twButtonEdgeEffect : twParticleBase {
	public GameObject particlecontrol;
	public Transform movingpath;
	public Transform movingpath2;
	public float rotatespeed = 0.1f;
	public float pathTimelong = 6.0f;
	List<Vector3> lsPath;
	List<Vector3> lsPath2;
	bool bshow;
	Tween tweenpos1;
	Tween tweenpos2;
	Vector3 eluar = Vector3.zero;
	Vector3 lastElura = Vector3.zero;

	public void SetEffectList(List<Vector3> lsvtPah,List<Vector3> lsvtPath2 = null)
	{
		// The container is turned on even when the path is null or too short to start movement.
		particlecontrol.gameObject.SetActive (true);
		if (lsvtPah != null) {
			SpriteRenderer srtemp = movingpath.gameObject.GetComponent<SpriteRenderer> ();
			SpriteRenderer srtemp2 = movingpath2.gameObject.GetComponent<SpriteRenderer> ();
			srtemp.sortingLayerName = "Default";
			srtemp.sortingOrder = 2000;
			srtemp2.sortingLayerName = "Default";
			srtemp2.sortingOrder = 2000;
			movingpath.position = lsvtPah [0];
			if (lsvtPath2 != null) {
				movingpath2.position = lsvtPath2 [0];
			}
			lsPath = lsvtPah;
			lsPath2 = lsvtPath2;
			int isize = lsPath.Count;
			// With three points or fewer, the movers are placed but no tween runs and Update does
			// not spin them.
			if (isize > 3) {
				bshow = true;
				PlayComp1 ();
				if (lsPath2 != null) {
					PlayComp2();
				}
			
			}
		}
	}

	void PlayComp1()
	{
		if (bshow) {
			// Linear path in full 3D with path resolution 10. OnComplete calls this method again,
			// so the mover jumps back to the start and repeats every pathTimelong seconds until
			// bshow is cleared.
			tweenpos1 = movingpath.DOPath (lsPath.ToArray (), pathTimelong, PathType.Linear, PathMode.Full3D, 10, null).Play ().OnComplete (PlayComp1);
		}
	}

	void PlayComp2()
	{
		if (bshow) {
			tweenpos2 = movingpath2.DOPath (lsPath2.ToArray (), pathTimelong, PathType.Linear, PathMode.Full3D, 10, null).Play ().OnComplete (PlayComp2);
		}
	}

	public override void ShowParticle(bool bShow)
	{
		particlecontrol.gameObject.SetActive (bShow);
		// Cleared so that no new loop starts and Update stops rotating. ShowParticle(true) turns
		// the container back on but starts no movement; SetEffectList must be called for that.
		bshow = false;            
		if (tweenpos1 != null) {
			tweenpos1.Kill ();
		}
		if (tweenpos2 != null) {
			tweenpos2.Kill ();
		}
	}
	void Update()
	{
		if (bshow) {
			// Rotation step for one frame around z, in degrees: rotatespeed times deltaTime. Both
			// movers turn by the same amount.
			lastElura.z = Time.deltaTime * rotatespeed;
			if (lastElura.z >= 360.0f) {
				lastElura.z = 0.0f;
			}
			movingpath.Rotate (lastElura);
			movingpath2.Rotate (lastElura);
		}
	}

}
