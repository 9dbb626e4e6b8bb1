/*
 * Registers with PausingSoundManager after base setup and unregisters when destroyed, so only live
 * enemies affect that volume.
 */
using System.Collections.Generic;
using UnityEngine;

public class PausingEnnemy : Ennemy
{
    public override void Start()
    {
        base.Start();

        PausingSoundManager.Manager.CurrentPausingEnnemies.Add(this);
    }

    public void OnDestroy()
    {
        PausingSoundManager.Manager.CurrentPausingEnnemies.Remove(this);
    }
}
