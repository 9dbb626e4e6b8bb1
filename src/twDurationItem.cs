/*
 * Base class for timed items that sit on the hero. FixedUpdate counts up currentDuration while the
 * game is playing and the hero is outside the shop, and reaching BaseDuration removes the item
 * from the inventory and resets the HUD slots. A second copy of the same type arriving on the hero
 * restarts the existing copy's timer and then discards itself.
 */
using UnityEngine;

public abstract class twDurationItem : twItems {

	[Header ("Duration Item")]
	public float BaseDuration = 30f;

	protected float currentDuration;
	protected twHero currentHero;

	public float TimeLeft {
		// Example: BaseDuration 30 after 12 seconds of counting leaves 18.
		get { return BaseDuration - currentDuration; }
	}

	protected virtual void Start(){
		if (GetComponent<twHero> () != null) {
			currentHero = GetComponent<twHero> ();
			bool alreadyOwned = false;
			foreach (twItems item in currentHero.twInventory) {
				// The exact type must match, so two different subclasses never reset each other's
				// timers.
				if (item is twDurationItem && item.GetType () == this.GetType () && item != this) {
					((twDurationItem)item).ResetTimer ();
					alreadyOwned = true;
				}
			}
			if (alreadyOwned) {
				currentHero.twInventory.Remove (this);
				Destroy (this);
			}
		}
	}

	protected void ResetTimer(){
		Debug.Log ("DurationItem.ResetTimer - Object " + this.name);
		currentDuration = 0f;
	}

	protected void ResetTimer(float baseDuration){
		Debug.Log ("DurationItem.ResetTimer - Object " + this.name);
		currentDuration = 0f;
		BaseDuration = baseDuration;
	}

	public virtual void FixedUpdate(){
		// A BaseDuration of -1 makes the item never run down or expire.
		if (currentHero != null && twGameManager.GetGameManager().CurrentGameStatus == twGameManager.GameStatus.Playing && BaseDuration != -1f && !currentHero.IsInShop) {
			currentDuration += Time.fixedDeltaTime;
			Singleton<twUIManager>.Instance.InGameHud.UpdateItemTimer (this);
			if (currentDuration >= BaseDuration) {
				EndTimer ();
			}
		}
	}

	protected virtual void EndTimer(){
		twGameManager.GetGameManager().Hero.twInventory.Remove(this);
		Destroy (this);
		Singleton<twUIManager>.Instance.InGameHud.ResetItemsSlot();
	}

}
