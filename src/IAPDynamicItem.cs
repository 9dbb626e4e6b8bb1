/*
 * Pack entry whose purchase check is the base currency test and whose delivery does nothing.
 */
using UnityEngine;

public class IAPDynamicItem : IAPBaseItem
{
	public IAPDynamicItem ()
	{
	}

	public override bool CanPurchased ()
	{
		return base.CanPurchased ();
	}

	public override void DeliverItems ()
	{
		
	}
}
