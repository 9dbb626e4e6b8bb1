/*
 * Static pack entry that also carries a pack tag; its purchase check and delivery both defer to
 * the base item.
 */
using UnityEngine;

public class IAPStaticPackInfo:IAPBaseItem
{
	public ConstPurcahsUnit_Pack.PackTag bundleTag;
	public IAPStaticPackInfo ()
	{
	}

	public override bool CanPurchased ()
	{
		return base.CanPurchased ();
	}

	public override void DeliverItems ()
	{
		base.DeliverItems ();
	}
}
