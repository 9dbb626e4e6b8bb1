/*
 * Items whose effect subclasses supply in JaugeBurst.
 */
using UnityEngine;

public abstract class JaugeItem : Items
{
    public abstract void JaugeBurst();
}
