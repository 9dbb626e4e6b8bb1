using System.Collections.Generic;

// The paid catalogue as twIAPManager reads it (IxreRexIAP builds it from the catalogue data).
public interface IAPInterface
{
	IAPUpgradeItem GetIAPUpgrade(ConstPurcahsUnit_Item.ItemTag tag, int level);
	IAPBaseItem GetIAPItemInfo(string itemname);
	Dictionary<ConstPurcahsUnit_Pack.PackTag, IAPStaticPackInfo> GetIAPStaticPackInfoDict();
	Dictionary<ConstPurcahsUnit_Pack.PackTag, IAPVirtualCurrencyItem> GetIAPVCItemDict();
	Dictionary<string, IAPLibaoPack> GetLibaoDict();
}
