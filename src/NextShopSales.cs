/*
 * Shop discount item. Reduction is a price coefficient and NumberOfShop is how many shops it
 * lasts; Start reads both from per-level tables. Each UseTicket spends one shop, and the item
 * removes itself from the hero when the count reaches zero.
 */
using UnityEngine;
#pragma warning disable 0108 // to remove warning on "new"

public class NextShopSales : Items {

	/*
	 * Instance descriptor of the NextShopSales bonus
	 * A variable will decrement on each shop and when null the effect will disappear
	 * During this effect, the shop products are cheaper
	 */
	[Header ("NextShopSales")]
	[Tooltip("Reduction per Level - In coeff 1 == Full price; 0.5 = 50% off")]
	public float[] ReductionPerLevel = new float[5];

	[HideInInspector]
	public float Reduction = 0.5f;

	[Range(1,10)]
	[Tooltip("Number of shop per level in wich this item will take effect")]
	public int[] NumberOfShopPerLevel = new int[5];
	public int NumberOfShop = -1;



	public void Start(){
		if (!levelChecked && upgradeLevel < 6) {
			if (upgradeLevel == 0) {
				this.Reduction = ReductionPerLevel [0];
				NumberOfShop = NumberOfShopPerLevel [0];
			} else {
				this.Reduction = ReductionPerLevel [upgradeLevel - 1];
				NumberOfShop = NumberOfShopPerLevel [upgradeLevel - 1];
			}

			// Shown as percent off: Reduction 0.5 gives (1 - 0.5) * 100 = 50.
			GetComponent<StringInfo> ().parameters.Add (((1-Reduction)*100).ToString());
			GetComponent<StringInfo> ().parameters.Add (NumberOfShop.ToString());

			LevelIsChecked ();
		}
	}


	public override Items Equip (twHero h)
	{
		// Progress is recorded on every call, before the already-equipped check.
		Singleton<twAchieveManager>.Instance.setProgress ("BowEquipped", 1);
		if (h.GetComponent<NextShopSales> () == null) {
			NextShopSales inv = (NextShopSales)base.Equip (h);
			inv.Reduction = this.Reduction;
			inv.NumberOfShop = this.NumberOfShop;
			inv.LevelIsChecked ();
			return inv;
		}
		return null;
	}

	public void UseTicket(){
		NumberOfShop--;
		// Only an exact 0 ends the effect: starting from 2, the second call removes and destroys
		// the component.
		if (NumberOfShop == 0) {
			GetComponent<twHero> ().Inventory.Remove (this);
			Destroy (this);
		}
	}

	public override StringInfo GetNextLevelStringInfo ()
	{
		if (upgradeLevel < MaxLevel) {
			StringInfo si = gameObject.AddComponent<StringInfo> ();
			// Index upgradeLevel is the next level's entry, because Start uses upgradeLevel minus
			// one for the current level.
			si.parameters.Add (((1-ReductionPerLevel[upgradeLevel])*100).ToString());
			si.parameters.Add (NumberOfShopPerLevel[upgradeLevel].ToString());
			return si;
		}
		return null;
	}
}
