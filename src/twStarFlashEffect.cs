/*
 * Shows a flash particle at a world position and toggles it with its host, keeping the inherited
 * InUse flag equal to whether it is shown.
 */
using UnityEngine;

public class twStarFlashEffect : twParticleBase {

    public GameObject Particleobj;

	public void StartEffect(Vector3 vtpos)
    {
        InUse = true;

        this.gameObject.SetActive(true);
        Particleobj.transform.position = vtpos;
        Particleobj.SetActive(true);
    }

    public override void ShowParticle(bool bShow)
    {
        this.gameObject.SetActive(bShow);
        Particleobj.SetActive(bShow);

        if (!bShow)
        {
            // Hiding also returns the particle child to its host's origin.
            Particleobj.transform.localPosition = Vector3.zero;
        }
        InUse = bShow;
    }
}
