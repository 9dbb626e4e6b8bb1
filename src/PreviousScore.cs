/*
 * When the hero first enters this trigger, plays the sound for beating the previous best score,
 * then disables the collider so it fires only once.
 */
using UnityEngine;

public class PreviousScore : MonoBehaviour {

	public void OnTriggerEnter2D ( Collider2D col ) {
		if ( col.GetComponent<twHero>() != null ) {
			SoundManager.GetSoundManager().PlayPreviousScoreBeaten();
			GetComponent<Collider2D>().enabled = false;
		}
	}
}
