/*
 * Base for pooled effects. InUse marks an instance as taken, and ShowParticle does nothing unless
 * a subclass overrides it.
 */
using UnityEngine;

public class twParticleBase : MonoBehaviour {
	public bool InUse = false;

	public virtual void ShowParticle(bool bShow)
	{
		
	}
}
