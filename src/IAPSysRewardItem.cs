/*
 * Reward entry with a pack tag that can always be purchased, whatever its cost, and delivers
 * through the base rules.
 */
using UnityEngine;

public class IAPSysRewardItem:IAPBaseItem
{
	public ConstPurcahsUnit_Pack.PackTag  bundleTag;
	public IAPSysRewardItem ()
	{
	}

	public override bool CanPurchased ()
	{
		return true;
	}

	public override void DeliverItems ()
	{
		base.DeliverItems ();
	}

}
