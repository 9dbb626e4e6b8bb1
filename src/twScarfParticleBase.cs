/*
 * Base for scarf effects, tagged by particletag. StartShowEffect turns on every listed GameObject
 * and sets every listed playground particle system emitting, and StopEffect reverses both. Both
 * methods are virtual, so subclasses can replace either step.
 */
using UnityEngine;
using System.Collections.Generic;

public class twScarfParticleBase : MonoBehaviour {
    public ScarfEffectTag particletag;

    public List<ParticlePlayground.PlaygroundParticlesC> particles;
    public List<GameObject> goparticles;  
    public Vector3 offset;  

    public bool bUsed;
    protected twHero _hero;

    public virtual void StartShowEffect()
    {
        if (goparticles.Count > 0)
        {
            goparticles.ForEach(pc => { pc.SetActive(true); });
        } 

        if (particles.Count > 0)
        {
            particles.ForEach(pc => { pc.Emit(true); });
        }

    }
    public virtual void StopEffect()
    {
        if (goparticles.Count > 0)
        {
            goparticles.ForEach(pc => { pc.SetActive(false); });
        } 
        if (particles.Count > 0)
        {
            particles.ForEach(pc => { pc.Emit(false); });
        }
    }
}
