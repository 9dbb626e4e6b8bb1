/*
 * A pooled upgrade-star effect whose InUse flag follows its visibility: StartEffect marks it taken
 * and moves the star to the given position, and ShowParticle(false) frees it and resets the star
 * to its local origin.
 */
using UnityEngine;

public class twParticleUpgradeStar : twParticleBase {
    public GameObject particlestar;

    public void StartEffect(Vector3 vtpos)
    {
        InUse = true;
        gameObject.SetActive(true);
        particlestar.transform.position = vtpos;
        particlestar.SetActive(true);
    }
    public override void ShowParticle(bool bShow)
    {
        gameObject.SetActive(bShow);
        particlestar.SetActive(bShow);
        if (!bShow)
        {
            particlestar.transform.localPosition = Vector3.zero;
        }
        InUse = bShow;
    }
     
}
