/*
 * Holds the fields shared by every purchasable pack entry and the default rules for both.
 * CanPurchased asks VirtualCurrency whether the cost can be paid. DeliverItems credits the reward,
 * so subclasses that call the base methods inherit both checks.
 */
using UnityEngine;

public enum bundletag {@static,virtualCurrency,upgrade,placeableCharacter,upgradeOffense,upgradeUtility,staticPack,Libao,DynamicPack, reward}

public class IAPBaseItem
{
	public string itemname;
	public bundletag itemtype;

	public string name;
	public string desc;
	public string icon;
	public bool bShowdiscount;
	public string discounticon;
	public string discounttext;

	public bool repeatable;
	public string productID;
	public VirtualCurrency.CurrencyType costtype;
	public int costprice;
	public VirtualCurrency.CurrencyType rewardtype;
	public int rewardvalue;
	public int ipackcount;


	public virtual bool CanPurchased(){
		return VirtualCurrency.HaveEnoughCurrency (costtype,costprice);
	}

	public virtual void DeliverItems(){
		// give player reward
		if (rewardtype == VirtualCurrency.CurrencyType.Diamond || rewardtype == VirtualCurrency.CurrencyType.Crystal || rewardtype == VirtualCurrency.CurrencyType.SoulStone) {
			VirtualCurrency.AddCurrency (rewardtype, rewardvalue);
		}
	}
}
