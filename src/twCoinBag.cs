/*
 * Gauge item that drops a bag pickup above the hero's current pattern each time JaugeBurst is
 * called, at most LeftCounts times. twEquip copies the prefab and value onto the hero's single
 * twCoinBag, creating it through the base class if there is none, and registers it with the hero.
 * After the last bag, the component removes itself from the inventory half a second later and
 * resets the HUD slots.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class twCoinBag : twJaugeItem {

	private const float bagSpawnHeight = 5f;
	private const float bagHorizontalSpacing = 1.5f;

	public int BagValue = 1;

	public GameObject BagPrefab;

	/// <summary>
	/// twEquip does not reset this count, so equipping again onto an existing bag only changes its
	/// prefab and value.
	/// </summary>
	private int LeftCounts = 2;

	void Awake(){

		this.itemName="水晶袋";

	}

	public override void JaugeBurst(){
		if (this.BagPrefab != null) {
			SpawnBag();
		}
	}

	private void SpawnBag(){
		if (LeftCounts > 0) {
			Pattern pattern = twGameManager.GetGameManager().Hero.CurrentPattern;
			GameObject newBag = GameObject.Instantiate (this.BagPrefab);
			newBag.GetComponent<Coin> ().Value = this.BagValue;
			newBag.GetComponent<Bag> ().UpdateBagCounter ();

			if (pattern != null) {
				// Example: a pattern at y=20 with Height 10 puts the bag at y = 20 + 5 + 5 = 30.
				// Without a pattern, x is 0 and y is the hero's y plus 5.
				newBag.transform.position = pattern.transform.position + new Vector3 (0, pattern.Height / 2f + bagSpawnHeight, 0);
			} else {
				newBag.transform.position = new Vector3 (0, twGameManager.GetGameManager().Hero.transform.position.y + bagSpawnHeight, 0);
			}

			LeftCounts--;
			if (LeftCounts > 0) {
				Singleton<twUIManager>.Instance.InGameHud.UpdateItemText (this, LeftCounts.ToString ());
			} else {
				StartCoroutine (EndCountProc());
			}
		}
	}

    private IEnumerator EndCountProc() {
        yield return new WaitForSeconds(0.5f);
        this.EndCount();
        yield return null;

    }

	public override twItems twEquip(twHero h){
		twCoinBag current = null;

		if(h.GetComponent<twCoinBag>()==null){

			current = (twCoinBag)base.twEquip(h);
			current.BagPrefab = this.BagPrefab;
			current.BagValue = this.BagValue;

		}else{ 

			current = h.GetComponent<twCoinBag>();
			current.BagPrefab = this.BagPrefab;
			current.BagValue = this.BagValue;

		}

		h.GetCoinBagPlus (current);
		return current;
	}

	public override void ResfreshSlot(){

		Singleton<twUIManager>.Instance.InGameHud.UpdateItemText (this, LeftCounts.ToString());

	}

	protected void EndCount(){
		twGameManager.GetGameManager().Hero.twInventory.Remove(this);
		Destroy (this);
        Singleton<twUIManager>.Instance.InGameHud.ResetItemsSlot();
	}

}
