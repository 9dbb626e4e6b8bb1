/*
 * Pooled star effect. StartEffect places the star child at a world position and turns it on.
 * ShowParticle sets the object, the star and InUse to the same state, and on hide puts the star at
 * its parent's local origin.
 */
using UnityEngine;

public class twParticleHighScoreStar : twParticleBase {
	public GameObject particlestar;
	// Use this for initialization

	public void StartEffect(Vector3 vtpos)
	{
		InUse = true;
		this.gameObject.SetActive (true);
		// Only the star child moves here, not this object; on hide it is reset through
		// localPosition.
		particlestar.transform.position = vtpos;
		particlestar.SetActive (true);
	}

	public override void ShowParticle(bool bShow){

		this.gameObject.SetActive (bShow);
		particlestar.SetActive (bShow);
		if (!bShow) {
			particlestar.transform.localPosition = Vector3.zero;
		}
		InUse = bShow;
	}
}
