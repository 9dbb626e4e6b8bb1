/*
 * Gauge items implement JaugeBurst with the effect triggered by a gauge burst.
 */
using UnityEngine;

public abstract class twJaugeItem : twItems
{

    public abstract void JaugeBurst();

}
