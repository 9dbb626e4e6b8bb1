/*
 * Pooled effect that moves to a world position and switches on its fire and glow children.
 * ShowParticle sets the object, both children and InUse to the same state, and on hide moves the
 * object back to the origin.
 */
using UnityEngine;

public class twParticalRimLight : twParticleBase {
	public GameObject ParticleFire;
	public GameObject ParticleGlow;

	public void StartEffect(Vector3 vtpos)
	{
		InUse = true;
		this.gameObject.SetActive (true);
		this.transform.position = vtpos;
		ParticleFire.SetActive (true);
		ParticleGlow.SetActive (true);
	}

	public override void ShowParticle(bool bShow)
	{
		this.gameObject.SetActive (bShow);
		ParticleFire.SetActive (bShow);
		ParticleGlow.SetActive (bShow);
		if (!bShow) {
			this.transform.position = Vector3.zero;
		}
		InUse = bShow;
	}
}
