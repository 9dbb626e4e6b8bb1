/*
 * A spinning (helix) enemy: while it exists it is listed in HelixSoundManager.CurrentHelix, which
 * plays the helix loop louder as the camera nears it.
 */
using UnityEngine;

public class SpinningEnnemy : Ennemy {

	public override void Start()
	{
		base.Start();
		HelixSoundManager.Manager.CurrentHelix.Add(this);
	}

	public void OnDestroy()
	{
		HelixSoundManager.Manager.CurrentHelix.Remove(this);
	}
}
