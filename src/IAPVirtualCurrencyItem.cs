/*
 * Virtual-currency pack with a pack tag; affordability and reward delivery both come from the base
 * item unchanged.
 */
using UnityEngine;



public class IAPVirtualCurrencyItem:IAPBaseItem
{
	public ConstPurcahsUnit_Pack.PackTag bundleTag;
	public IAPVirtualCurrencyItem ()
	{
	}

	public override bool CanPurchased ()
	{

		return  base.CanPurchased ();
	}

	public override void DeliverItems ()
	{
		base.DeliverItems ();
	}
}
