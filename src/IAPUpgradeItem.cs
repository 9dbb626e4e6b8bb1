/*
 * Plain record for one upgrade level of an item tag, holding its display text and the currency and
 * price it costs.
 */
using UnityEngine;
using SmartLocalization;


public  class IAPUpgradeItem
{
	public string bundlename;

	public string name;
	public string desc;
	public string icon;

	public ConstPurcahsUnit_Item.ItemTag itemtag;
	public int upgradelevel;
	public VirtualCurrency.CurrencyType costtype;
	public int costprice;
}
