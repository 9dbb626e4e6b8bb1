/*
 * Plays a named animation, and an optional sound, when a twHero collider enters this trigger. With
 * PlayOnce set, only the first entry plays.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimationTrigger : MonoBehaviour
{
	public List<Animator> Animators = new List<Animator>();
	public string AnimationName;
	public bool PlayOnce = true;
	public string soundID = string.Empty;

	private bool played = false;

	public void OnTriggerEnter2D(Collider2D col)
	{
		if(col.GetComponent<twHero>() != null && ShouldBePlayed())
		{
			played = true;
			if(!string.IsNullOrEmpty(soundID))
			{
				SoundManager.GetSoundManager().playSoundWithID(soundID);
			}

			if(Animators.Count > 0)
			{
				foreach (Animator anim in Animators)
				{
					anim.Play(AnimationName);
				}
			}
			else
			{
				// With no animators listed, falls back to the first Animator found on this object
				// or its children.
				Animator anim = GetComponentInChildren<Animator>();
				if(anim != null)
				{
					anim.Play(AnimationName);
				}
			}
		}
	}
	
	private bool ShouldBePlayed()
	{
		if(PlayOnce)
		{
			return !played;
		}

		return true;
	}
}
