/*
 * Pack entry whose purchase check is the base currency test and whose delivery does nothing.
 */
using UnityEngine;

public class IAPLibaoPack : IAPBaseItem
{
	public IAPLibaoPack ()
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
