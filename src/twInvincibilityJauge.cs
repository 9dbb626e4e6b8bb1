/*
 * Gauge item that, when its gauge bursts, grants a twInvincibility lasting Duration seconds.
 */
using UnityEngine;

public class twInvincibilityJauge : twJaugeItem
{
    [Header("Invincibility Jauge")]
    public float Duration = 5f;

    public twInvincibilityJauge()
    {}

    public void Start()
    {

    }

    public override void JaugeBurst()
    {
        // A throwaway object carries the template invincibility, and twEquip puts an invincibility
        // on the hero from it. The temporary object can therefore be destroyed straight after.
        twInvincibility i = new GameObject().AddComponent<twInvincibility>();
        i.BaseDuration = Duration;
        i.twEquip(GetComponent<twHero>());
        Destroy(i.gameObject);
    }

    public override twItems twEquip(twHero h)
    {
        if (h.GetComponent<twInvincibilityJauge>() == null)
        {
            twInvincibilityJauge item = (twInvincibilityJauge)base.twEquip(h);
            item.Duration = Duration;
            return item;
        }
        else
        {
            // When a gauge is already equipped, only its Duration is updated and null is returned,
            // so callers must handle null.
            h.GetComponent<twInvincibilityJauge>().Duration = Duration;
            return null;
        }
    }
}
