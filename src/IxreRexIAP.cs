/*
 * Builds in-memory lookup tables of upgrade levels and purchasable packs from two JSON strings,
 * all inside the constructor. Item data fills a two-level map from item tag to upgrade level. Pack
 * data is split by each row's bundletag field into typed dictionaries, and every kept entry is
 * also registered by bundle name in one combined map that GetIAPItemInfo searches.
 * Virtual-currency, static-pack and reward rows are kept only when twIAPManager returns pack info
 * for their tag. init and deInit do nothing, so the tables are ready as soon as construction
 * returns.
 */
using UnityEngine;
using System.Collections;
using twMiniJSON;
using System.Collections.Generic;
using System;

public class IxreRexIAP:IAPInterface
{
	/// <summary>
	/// Item tag to (upgrade level to entry); filled once in the constructor and read by
	/// GetIAPUpgrade.
	/// </summary>
	Dictionary<ConstPurcahsUnit_Item.ItemTag,Dictionary<int,IAPUpgradeItem>> dictupgradeinfo=new Dictionary<ConstPurcahsUnit_Item.ItemTag, Dictionary<int, IAPUpgradeItem>>();
	Dictionary<ConstPurcahsUnit_Pack.PackTag,IAPStaticPackInfo> dictStaticPackInfo=new Dictionary<ConstPurcahsUnit_Pack.PackTag, IAPStaticPackInfo> ();
	Dictionary<ConstPurcahsUnit_Pack.PackTag,IAPVirtualCurrencyItem> dictVCItemInfo=new Dictionary<ConstPurcahsUnit_Pack.PackTag, IAPVirtualCurrencyItem> ();
	/// <summary>
	/// Keyed by bundle name rather than pack tag, since these rows are never matched to a tag.
	/// </summary>
	Dictionary<string,IAPLibaoPack> dictLibaoInfo=new Dictionary<string, IAPLibaoPack> ();
	Dictionary<string,IAPDynamicItem> dictDynamicPurchasInfo=new Dictionary<string, IAPDynamicItem> ();
	Dictionary<ConstPurcahsUnit_Pack.PackTag,IAPSysRewardItem> dictSysRewardInfo=new Dictionary<ConstPurcahsUnit_Pack.PackTag, IAPSysRewardItem> ();
	/// <summary>
	/// Every kept pack of any kind, keyed by bundle name; a second kept row with the same name
	/// makes Dictionary.Add throw during construction.
	/// </summary>
	Dictionary<string,IAPBaseItem> dictAllofItems=new Dictionary<string, IAPBaseItem> ();

	/// <summary>
	/// A null or empty itemdata returns before anything is parsed, so every table stays empty even
	/// when packdata has content. Any exception thrown while parsing escapes the constructor.
	/// </summary>
	public IxreRexIAP (string itemdata, string packdata)
	{

		if (string.IsNullOrEmpty (itemdata)) {
			return;
		}

		dictupgradeinfo.Clear ();
		// Each field is read with "as string", so a missing key or a value of another type becomes
		// null, and int.Parse then throws.
		Hashtable itemjsonObj = twMiniJSON.MiniJSON.jsonDecode (itemdata) as Hashtable;
		ArrayList uplist = itemjsonObj ["DataList"] as ArrayList;
		foreach (Hashtable itemData in uplist) {
			IAPUpgradeItem upitem = new IAPUpgradeItem 	();
			upitem.bundlename = itemData ["name"] as string;
			upitem.name = itemData ["title"] as string;
			upitem.desc = itemData ["desc"] as string;
			upitem.icon = itemData ["icon"] as string;
			upitem.upgradelevel = int.Parse (itemData ["upgradelevel"] as string);
			string costtypeStr = itemData ["costtype"] as string;
			upitem.costtype = VirtualCurrency.ReturnCurrencyType (costtypeStr);
			upitem.costprice = int.Parse (itemData ["price"] as string);

			string itemtag = itemData ["item"] as string;
			// Matches the item text against enum names case-sensitively; with no match, itemtag
			// keeps the enum's default (zero) value, so unknown items are filed under that tag.
			foreach (object e in Enum.GetValues (typeof(ConstPurcahsUnit_Item.ItemTag))) {
				if (e.ToString ().Equals (itemtag)) {
					upitem.itemtag = (ConstPurcahsUnit_Item.ItemTag)e;
					break;
				}
			}

			// Levels are grouped per tag; a repeated level for the same tag makes Add throw.
			Dictionary<int,IAPUpgradeItem> dictUpgradeLevels = null;
			if (!dictupgradeinfo.TryGetValue (upitem.itemtag, out dictUpgradeLevels)) {

				dictUpgradeLevels = new Dictionary<int, IAPUpgradeItem> ();
				dictUpgradeLevels.Add (upitem.upgradelevel, upitem);
				dictupgradeinfo.Add (upitem.itemtag, dictUpgradeLevels);
			} else {
				dictUpgradeLevels.Add (upitem.upgradelevel, upitem);
			}
		}

		dictStaticPackInfo.Clear ();
		// packdata gets no empty check; if it does not decode to a Hashtable, indexing the null
		// result throws.
		itemjsonObj = twMiniJSON.MiniJSON.jsonDecode (packdata) as Hashtable;
		uplist = itemjsonObj ["DataList"] as ArrayList;
		string bundletagstr;
		foreach (Hashtable itemData in uplist) {
			// Rows are dispatched by exact, case-sensitive bundletag text. A row with any other
			// value, such as upgrade or placeableCharacter, is skipped, and a row without
			// bundletag throws on Equals.
			bundletagstr = itemData ["bundletag"] as string;
			if (bundletagstr.Equals ("virtualCurrency")) {
				IAPVirtualCurrencyItem item = new IAPVirtualCurrencyItem ();

				item.itemname = itemData ["bundlename"] as string;
				item.itemtype = bundletag.virtualCurrency;

				item.name = itemData ["title"] as string;
				item.desc = itemData ["desc"] as string;
				item.icon = itemData ["icon"] as string;
				// Discount fields are optional: when DiscountIconActive is absent, the flag stays
				// false and the icon and text stay null. The flag is lowercased first, so "TRUE"
				// becomes "true" and is shown.
				if (itemData ["DiscountIconActive"] != null) {
					string showDiscountstr = itemData ["DiscountIconActive"] as string;
					showDiscountstr = showDiscountstr.ToLower ();
					if (showDiscountstr.Equals ("true")) {
						item.bShowdiscount = true;
					} else {
						item.bShowdiscount = false;
					}
					item.discounticon = itemData ["DiscountIconName"] as string;
					item.discounttext = itemData ["DiscountText"] as string;
				}
				item.productID = itemData ["productID"] as string;

				string costtypestr = itemData ["costtype"] as string;
				item.costtype = VirtualCurrency.ReturnCurrencyType (costtypestr);
				item.costprice = int.Parse (itemData ["price"] as string);


				costtypestr = itemData ["rewardtype"] as string;
				item.rewardtype = VirtualCurrency.ReturnCurrencyType (costtypestr);
				item.rewardvalue = int.Parse (itemData ["single_rewardvalue"] as string);
					
				string repeatablestr = itemData ["repeatable"] as string;
				// Unlike the discount flag, this compares exactly, so only upper-case "TRUE" makes
				// the item repeatable; "true" gives false.
				if (repeatablestr.Equals ("TRUE")) {
					item.repeatable = true;
				} else {
					item.repeatable = false;
				}

				// The bundle name doubles as the pack tag. With no enum match, bundleTag stays at
				// its default value, so several unmatched rows share one tag.
				string packtypestr = itemData ["bundlename"] as string;
				foreach (object e in Enum.GetValues (typeof(ConstPurcahsUnit_Pack.PackTag))) {
					if (e.ToString ().Equals (packtypestr)) {
						item.bundleTag = (ConstPurcahsUnit_Pack.PackTag)e;
						break;
					}
				}
				// Only the first row for each tag is kept, and later rows with that tag are
				// dropped without error. The row is also dropped when the manager has no pack for
				// the tag. When it is kept, its JSON title, desc and icon are overwritten from the
				// manager's pack.
				IAPVirtualCurrencyItem existItem = null;
				if (!dictVCItemInfo.TryGetValue (item.bundleTag, out existItem)) {
					ConstPurcahsUnit_Pack cppInfo = Singleton<twIAPManager>.Instance.GetVirtualPack (item.bundleTag);
					if (cppInfo != null) {
						item.name = cppInfo._title;
						item.desc = cppInfo._desc;
						item.icon = cppInfo._icon;

						dictVCItemInfo.Add (item.bundleTag, item);
						dictAllofItems.Add (item.itemname, item);
					}
				} 
					
			} else if (bundletagstr.Equals ("staticPack")) {

				IAPStaticPackInfo item = new IAPStaticPackInfo ();

				item.itemname = itemData ["bundlename"] as string;
				item.itemtype = bundletag.staticPack;

				item.name = itemData ["title"] as string;
				item.desc = itemData ["desc"] as string;
				item.icon = itemData ["icon"] as string;

				if (itemData ["DiscountIconActive"] != null) {
					string showDiscountstr = itemData ["DiscountIconActive"] as string;
					showDiscountstr = showDiscountstr.ToLower ();
					if (showDiscountstr.Equals ("true")) {
						item.bShowdiscount = true;
					} else {
						item.bShowdiscount = false;
					}
					item.discounticon = itemData ["DiscountIconName"] as string;
					item.discounttext = itemData ["DiscountText"] as string;
				}

				item.productID = itemData ["productID"] as string;

				string costtypestr = itemData ["costtype"] as string;
				item.costtype = VirtualCurrency.ReturnCurrencyType (costtypestr);
				item.costprice = int.Parse (itemData ["price"] as string);


				costtypestr = itemData ["rewardtype"] as string;
				item.rewardtype = VirtualCurrency.ReturnCurrencyType (costtypestr);
				item.rewardvalue = int.Parse (itemData ["single_rewardvalue"] as string);

				string repeatablestr = itemData ["repeatable"] as string;
				if (repeatablestr.Equals ("TRUE")) {
					item.repeatable = true;
				} else {
					item.repeatable = false;
				}


				string packtypestr = itemData ["bundlename"] as string;
				foreach (object e in Enum.GetValues (typeof(ConstPurcahsUnit_Pack.PackTag))) {
					if (e.ToString ().Equals (packtypestr)) {
						item.bundleTag = (ConstPurcahsUnit_Pack.PackTag)e;
						break;
					}
				}

				// Same first-row-per-tag and manager-lookup rule as the virtual-currency branch,
				// including the overwrite of title, desc and icon.
				IAPStaticPackInfo existitem = null;
				if (!dictStaticPackInfo.TryGetValue (item.bundleTag, out existitem)) {
					ConstPurcahsUnit_Pack cppInfo = Singleton<twIAPManager>.Instance.GetVirtualPack (item.bundleTag);
					if (cppInfo != null) {
						item.name = cppInfo._title;
						item.desc = cppInfo._desc;
						item.icon = cppInfo._icon;

						dictStaticPackInfo.Add (item.bundleTag, item);
						dictAllofItems.Add (item.itemname, item);
					}
				} 

					
			} else if (bundletagstr.Equals ("Libao")) {
				// These rows are keyed by bundle name only: there are no discount fields, no pack
				// tag and no manager lookup, so the JSON title, desc and icon stay.
				// single_rewardvalue may be absent, which leaves rewardvalue at 0.
				IAPLibaoPack item = new IAPLibaoPack ();
				item.itemname = itemData ["bundlename"] as string;
				item.itemtype = bundletag.Libao;

				item.name = itemData ["title"] as string;
				item.desc = itemData ["desc"] as string;
				item.icon = itemData ["icon"] as string;
				item.productID = itemData ["productID"] as string;

				string costtypestr = itemData ["costtype"] as string;
				item.costtype = VirtualCurrency.ReturnCurrencyType (costtypestr);
				item.costprice = int.Parse (itemData ["price"] as string);

				costtypestr = itemData ["rewardtype"] as string;
				item.rewardtype = VirtualCurrency.ReturnCurrencyType (costtypestr);
				if (itemData ["single_rewardvalue"] != null) {
					item.rewardvalue = int.Parse (itemData ["single_rewardvalue"] as string);
				}

				string repeatablestr = itemData ["repeatable"] as string;
				if (repeatablestr.Equals ("TRUE")) {
					item.repeatable = true;
				} else {
					item.repeatable = false;
				}

				// A repeated bundle name makes Add throw here instead of being skipped.
				dictLibaoInfo.Add (item.itemname, item);
				dictAllofItems.Add (item.itemname, item);
			} else if (bundletagstr.Equals ("DynamicPack")) {
				// Parsed the same way as the Libao rows above, but stored in their own table.
				IAPDynamicItem item = new IAPDynamicItem ();
				item.itemname = itemData ["bundlename"] as string;
				item.itemtype = bundletag.DynamicPack;

				item.name = itemData ["title"] as string;
				item.desc = itemData ["desc"] as string;
				item.icon = itemData ["icon"] as string;
				item.productID = itemData ["productID"] as string;

				string costtypestr = itemData ["costtype"] as string;
				item.costtype = VirtualCurrency.ReturnCurrencyType (costtypestr);
				item.costprice = int.Parse (itemData ["price"] as string);

				costtypestr = itemData ["rewardtype"] as string;
				item.rewardtype = VirtualCurrency.ReturnCurrencyType (costtypestr);
				if (itemData ["single_rewardvalue"] != null) {
					item.rewardvalue = int.Parse (itemData ["single_rewardvalue"] as string);
				}

				string repeatablestr = itemData ["repeatable"] as string;
				if (repeatablestr.Equals ("TRUE")) {
					item.repeatable = true;
				} else {
					item.repeatable = false;
				}

				dictDynamicPurchasInfo.Add (item.itemname, item);
				dictAllofItems.Add (item.itemname, item);
			}else if(bundletagstr.Equals("reward")){

				// Follows the tag and manager rules of the static-pack branch but has no discount
				// fields. Here single_rewardvalue is required, and int.Parse throws without it.
				IAPSysRewardItem item = new IAPSysRewardItem ();

				item.itemname = itemData ["bundlename"] as string;
				item.itemtype = bundletag.reward;

				item.name = itemData ["title"] as string;
				item.desc = itemData ["desc"] as string;
				item.icon = itemData ["icon"] as string;

				item.productID = itemData ["productID"] as string;

				string costtypestr = itemData ["costtype"] as string;
				item.costtype = VirtualCurrency.ReturnCurrencyType (costtypestr);
				item.costprice = int.Parse (itemData ["price"] as string);


				costtypestr = itemData ["rewardtype"] as string;
				item.rewardtype = VirtualCurrency.ReturnCurrencyType (costtypestr);
				item.rewardvalue = int.Parse (itemData ["single_rewardvalue"] as string);

				string repeatablestr = itemData ["repeatable"] as string;
				if (repeatablestr.Equals ("TRUE")) {
					item.repeatable = true;
				} else {
					item.repeatable = false;
				}


				string packtypestr = itemData ["bundlename"] as string;
				foreach (object e in Enum.GetValues (typeof(ConstPurcahsUnit_Pack.PackTag))) {
					if (e.ToString ().Equals (packtypestr)) {
						item.bundleTag = (ConstPurcahsUnit_Pack.PackTag)e;
						break;
					}
				}

				IAPSysRewardItem existitem = null;
				if (!dictSysRewardInfo.TryGetValue (item.bundleTag, out existitem)) {
					ConstPurcahsUnit_Pack cppInfo = Singleton<twIAPManager>.Instance.GetVirtualPack (item.bundleTag);
					if (cppInfo != null) {
						item.name = cppInfo._title;
						item.desc = cppInfo._desc;
						item.icon = cppInfo._icon;

						dictSysRewardInfo.Add (item.bundleTag, item);
						dictAllofItems.Add (item.itemname, item);
					}
				} 
			}
		}
	}

	/// <summary>
	/// Looks up the tag first, then the level; returns null when either is missing. For example, a
	/// tag listed with levels 1 and 2 returns null for level 3.
	/// </summary>
	public IAPUpgradeItem GetIAPUpgrade (ConstPurcahsUnit_Item.ItemTag tag, int level)
	{
		Dictionary<int,IAPUpgradeItem> dictUpgradeLevels = null;
		if (dictupgradeinfo.TryGetValue (tag, out dictUpgradeLevels)) {
			IAPUpgradeItem item = null;
			if (dictUpgradeLevels.TryGetValue (level, out item)) {
				return item;
			}

		}
		return null;
	}

	public void init ()
	{
	}

	public void deInit ()
	{
	}

	/// <summary>
	/// Returns the live dictionary rather than a copy, so a caller's changes alter what this object
	/// later reads.
	/// </summary>
	public Dictionary<ConstPurcahsUnit_Pack.PackTag,IAPStaticPackInfo> GetIAPStaticPackInfoDict ()
	{
		return dictStaticPackInfo;
	}

	public Dictionary<ConstPurcahsUnit_Pack.PackTag,IAPVirtualCurrencyItem> GetIAPVCItemDict ()
	{
		return dictVCItemInfo;
	}

	public Dictionary<string,IAPLibaoPack> GetLibaoDict ()
	{
		return dictLibaoInfo;
	}

	/// <summary>
	/// Returns null for an unknown name and for any row dropped during parsing; a null name makes
	/// TryGetValue throw.
	/// </summary>
	public IAPBaseItem GetIAPItemInfo (string itemname)
	{
		IAPBaseItem iapbaseItem = null;
		dictAllofItems.TryGetValue (itemname, out iapbaseItem);
		return iapbaseItem;
	}
}
