/*
 * Base for hero items that hold shop sprites and unlock data and read their upgrade level from the
 * purchase manager. An item equips by adding a component of its own runtime type to the hero,
 * which each subclass then fills with its own fields.
 */
using UnityEngine;
using System.Collections.Generic;

#pragma warning disable 0168

public abstract class Items : MonoBehaviour {

	public Sprite ImageFeedbackAchat;

	public Sprite HUDImage;

	public int MaxLevel = 5;

	public string storeID = string.Empty;

	public string[] unlockedBy = new string[5];

	public string LocalizedNameId;

	public int Level;

	public ConstPurcahsUnit_Item.ItemTag itemtag;

	protected bool levelChecked = false;

	public bool isUnlocked(){
		if (Level >= 0) {
			return true;
		} else {
			return false;
		}
	}

    /// <summary>
    /// This is fetched from the purchase manager by itemtag on every access.
    /// </summary>
    public int upgradeLevel
    {
        get
        {
            return Singleton<twIAPManager>.Instance.GetVGCurrentLevel(itemtag);
        }
    }

	public void LevelIsChecked(){
		levelChecked = true;
	}
	
	public bool isUpgradeLocked(){

		// Levels at or past the end of unlockedBy have no achievement gate; otherwise the
		// achievement id at index upgradeLevel decides.
		if (upgradeLevel >= unlockedBy.Length) {
			return false;
		} else { 
			return !Singleton<twAchieveManager>.Instance.isUnlocked (unlockedBy [upgradeLevel]);
		}
	}

	public void setPrices(){
	}


	protected virtual void Awake() {
		this.Level = upgradeLevel;
	}

	/**
				 * Add this item to the hero's one
				 */
	public virtual Items Equip(twHero h){
		Items item = (Items)h.gameObject.AddComponent (GetType ());

		item.ImageFeedbackAchat = this.ImageFeedbackAchat;
		item.HUDImage = this.HUDImage;


		return item;
	}

	public virtual void UpdateItemProperties(){
	}

	public abstract StringInfo GetNextLevelStringInfo ();

	public virtual void OnDestroy(){

	}

	public void CleanUpInventory(twHero h){
		// Destroyed items compare equal to null in Unity, so rebuilding the list keeps only live
		// entries: [a, null, b] becomes [a, b].
		List<Items> items = new List<Items> ();
		foreach (Items i in h.Inventory) {
			if (i != null) {
				items.Add (i);
			}
		}
		h.Inventory = items;
	}


}
