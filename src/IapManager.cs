/*
 * Keeps one persistent purchase manager for the game, chooses a platform purchase backend and
 * passes purchase results back to callers. The first instance to wake survives scene loads and
 * builds the backend through Init, and later copies destroy themselves. ShowPay stores the
 * caller's callback and sends the product id to the backend. HandleShowPayResult later receives
 * the outcome as a string, fires the stored callbacks once and clears them. PurcahsUnitCategory
 * turns two JSON tables into lookups of upgradeable items, whose levels are saved through
 * twGameProgress, and of purchasable packs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class IAPManager : MonoBehaviour
{
    private static IAPManager _instance = null;

    public static IAPManager Instance
    {
        get { return _instance; }
    }



    private void Awake()
    {
        if (_instance == null)
        {
            DontDestroyOnLoad(this.gameObject);
            _instance = this;
            Init(IAPType.ANDROID);//转换到正式服时换成IAPType.IOS  IAPType.ANDROID
        }
        else {
            Destroy(this.gameObject);
        }
    }

    public void Init(IAPType IapType) {

        // Only IOS and ANDROID create a backend; any other value leaves the static baseIap as it
        // was and does not call its Init.
        switch (IapType)
        {
            case IAPType.IOS:
                baseIap = new UnityIOSIAP();
                break;
            case IAPType.ANDROID:
                baseIap = new UnityAndroidIAP();
                break;
            default:
                break;
        }
        if (baseIap != null) { baseIap.Init(); }


    }

    /// <summary>
    /// Multicast delegate: each ShowPay adds to it, so two calls made before a result arrives are
    /// both notified by the next HandleShowPayResult.
    /// </summary>
    System.Action<ShowIAPResult> showPayCallback;
    /// <summary>
    /// 支持多次绑定回调。
    /// </summary>
    public void ShowPay(string prodouctId, System.Action<ShowIAPResult> resultCallback = null)
    {
        // A call less than one second after the previous call is dropped. t1 is updated even for a
        // dropped call, so taps at 10.0, 10.5 and 11.2 seconds keep only the first, because 11.2
        // is measured against 10.5. Since t1 starts at 0, a call in the first second after startup
        // is also dropped.
        t2 = Time.realtimeSinceStartup;
        bool doubled = false;
        if (t2 - t1 < 1)
        {
            print("double click ");
            doubled = true;
        }
        t1 = t2;
        if (doubled)
        {
            return;
        }
        showPayCallback += resultCallback;
        baseIap.ShowPay(prodouctId);
    }
    /// <summary>
    /// These are static, so the backend and the click times are shared by all instances, including
    /// the destroyed duplicates.
    /// </summary>
    static BaseIAP baseIap;
    static float t1 = 0; static float t2 = 0;

    /// <summary>
    /// res must be the exact name of a ShowIAPResult member. Otherwise Enum.Parse throws and the
    /// exception is logged. The clearing line is then skipped, so the bound callbacks stay for the
    /// next result.
    /// </summary>
    public void HandleShowPayResult(string res)
    {

        try
        {
            ShowIAPResult result = (ShowIAPResult)Enum.Parse(typeof(ShowIAPResult), res);
            if (showPayCallback != null)
            {
                // The VIP flag is written only when a callback is waiting; an OK with nothing
                // bound changes no stored value.
                if (result == ShowIAPResult.OK)
                {
                    PlayerPrefs.SetInt("IsVIPUser", 1);
                }

                showPayCallback(result);
            }
            // Callbacks fire once: they are removed after each result, so a later purchase needs a
            // new ShowPay.
            showPayCallback = null;

        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }

    }
}

public class PurcahsUnitCategory
{

    private Dictionary<ConstPurcahsUnit_Item.ItemTag, ConstPurcahsUnit_Item> dictunit = new Dictionary<ConstPurcahsUnit_Item.ItemTag, ConstPurcahsUnit_Item>();

    private Dictionary<ConstPurcahsUnit_Pack.PackTag, ConstPurcahsUnit_Pack> dictpack = new Dictionary<ConstPurcahsUnit_Pack.PackTag, ConstPurcahsUnit_Pack>();


    public PurcahsUnitCategory(string itemtextdata, string packtextdata)
    {
        // Without item text both tables stay empty and the pack text is never read. When item text
        // is present, the pack text must also decode to an object with DataList.
        if (string.IsNullOrEmpty(itemtextdata))
            return;
        dictunit.Clear();
        Hashtable jsondata = twMiniJSON.MiniJSON.jsonDecode(itemtextdata) as Hashtable;
        ArrayList itemsets = jsondata["DataList"] as ArrayList;
        int i = 0;
        foreach (Hashtable item in itemsets)
        {
            ItemUpgrade upgrade = new ItemUpgrade();
            upgrade.upgradename = item["name"] as string;
            upgrade.upgradetitle = item["title"] as string;
            upgrade.upgradedesc = item["desc"] as string;
            upgrade.upgradeicon = item["icon"] as string;
            upgrade.upgradelevel = (int)(Int32.Parse(item["upgradelevel"] as string));
            string enumstr = item["item"] as string;
            // Matches the row's item string exactly against the enum member names. If nothing
            // matches, itemtag keeps its default, the first member HP_RECOVERY, and the row is
            // filed under that tag.
            foreach (var pitem in (ConstPurcahsUnit_Item.ItemTag[])System.Enum.GetValues(typeof(ConstPurcahsUnit_Item.ItemTag)))
            {
                if (pitem.ToString().Equals(enumstr))
                {
                    upgrade.itemtag = pitem;
                    break;
                }
            }
            ConstPurcahsUnit_Item unitItem = null;
            // Rows with the same tag form one unit, one row per level, kept in file order until
            // CheckItems sorts them.
            if (!dictunit.TryGetValue(upgrade.itemtag, out unitItem))
            {
                unitItem = new ConstPurcahsUnit_Item(upgrade.itemtag);
                dictunit.Add(upgrade.itemtag, unitItem);
            }
            unitItem.AddUpgradeItem(upgrade);
            i++;
        }
        foreach (var key in System.Enum.GetValues(typeof(ConstPurcahsUnit_Item.ItemTag)))
        {
            ConstPurcahsUnit_Item unit = null;
            if (dictunit.TryGetValue((ConstPurcahsUnit_Item.ItemTag)key, out unit) && unit != null && !unit.CheckItems())
            {
                Debug.Log("item buhefa ,failed" + unit.unitTag);
            }
        }
        dictpack.Clear();
        jsondata = twMiniJSON.MiniJSON.jsonDecode(packtextdata) as Hashtable;
        itemsets = jsondata["DataList"] as ArrayList;
        foreach (Hashtable item in itemsets)
        {
            ConstPurcahsUnit_Pack upgrade = new ConstPurcahsUnit_Pack();
            upgrade._name = item["name"] as string;
            upgrade._title = item["title"] as string;
            upgrade._desc = item["desc"] as string;
            upgrade._icon = item["icon"] as string;
            // Packs are matched by their name field. An unmatched name falls back to the first
            // PackTag member, and on duplicate tags only the first row is kept.
            string enumstr = item["name"] as string;


            foreach (var pitem in (ConstPurcahsUnit_Pack.PackTag[])System.Enum.GetValues(typeof(ConstPurcahsUnit_Pack.PackTag)))
            {
                if (pitem.ToString().Equals(enumstr))
                {
                    upgrade._packTag = pitem;
                    break;
                }
            }
            if (!dictpack.ContainsKey(upgrade._packTag))
                dictpack.Add(upgrade._packTag, upgrade);
            i++;
        }
    }
    public ConstPurcahsUnit_Item GetPurcasUnitItem(ConstPurcahsUnit_Item.ItemTag tag)
    {
        ConstPurcahsUnit_Item item = null;
        dictunit.TryGetValue(tag, out item);
        return item;
    }
    public ConstPurcahsUnit_Pack GetPurchasUnitPack(ConstPurcahsUnit_Pack.PackTag tag)
    {
        ConstPurcahsUnit_Pack pack = null;
        dictpack.TryGetValue(tag, out pack);
        return pack;
    }

}
public class ConstPurcahsUnit_Item
{
    public enum ItemTag
    {
        HP_RECOVERY,
        COIN_MAGNET,
        BOUNCING_BALL,
        HEART_CONTAINER,
        NEXT_SHOP_SALES,
        INVINCIBILITY,
        BOW,
        COIN_BAG,
        GOD_MIDAS,
        MADNESS,
        SLASH_BONUS
    }
    public ConstPurcahsUnit_Item(ItemTag tag)
    {
        unitTag = tag;
    }
    public ItemTag unitTag;
    public int MaxLevels;
    private int _currentlevel;
    ItemUpgradeCompare sortlist = new ItemUpgradeCompare();
    List<ItemUpgrade> lsugrade = new List<ItemUpgrade>();
    /// <summary>
    /// The getter reads the saved level again on every access, so the field only mirrors storage.
    /// The setter ignores negative values, values at or above MaxLevels and unchanged values; with
    /// MaxLevels 3 the level stays within 0 to 2 and indexes lsugrade from zero.
    /// </summary>
    public int CurrentLevel
    {
        get
        {
            _currentlevel = twGameProgress.GetItemsCurrentLevel(unitTag);
            return _currentlevel;
        }
        set
        {
            if (value >= MaxLevels || value < 0 || _currentlevel == value)
                return;

            _currentlevel = value;
            twGameProgress.SetItemsCurrentLevel(unitTag, _currentlevel);
        }
    }
    public ItemUpgrade GetCurrentUpgrade()
    {
        return lsugrade[CurrentLevel];
    }
    public ItemUpgrade GetNextUpgrade()
    {
        if (CurrentLevel >= MaxLevels - 1)
            return null;
        return lsugrade[CurrentLevel + 1];
    }
    public bool CanUpgrade()
    {
        return CurrentLevel >= MaxLevels ? false : true;
    }
    public void AddUpgradeItem(ItemUpgrade upgrade)
    {
        lsugrade.Add(upgrade);
    }
    /// <summary>
    /// The increment goes through the setter, so at the top level it is ignored and the level stays
    /// at MaxLevels - 1.
    /// </summary>
    public void UpgradeItem()
    {
        CurrentLevel++;
        if (CurrentLevel > MaxLevels)
            CurrentLevel = MaxLevels;

    }
    /// <summary>
    /// Sorts the rows by upgradelevel and requires them to be exactly 1, 2, 3 and so on. Levels 2,
    /// 1, 3 sort to 1, 2, 3 and pass with MaxLevels 3. Levels 1, 3 fail at index 1 and leave
    /// MaxLevels at 0.
    /// </summary>
    public bool CheckItems()
    {
        lsugrade.Sort(sortlist);
        for (int i = 0; i < lsugrade.Count; i++)
        {
            if (lsugrade[i].upgradelevel != i + 1)
                return false;
        }
        MaxLevels = lsugrade.Count;
        for (int i = 0; i < lsugrade.Count; i++)
        {
            lsugrade[i].maxlevel = MaxLevels;
        }
        _currentlevel = twGameProgress.GetItemsCurrentLevel(unitTag);
        return true;
    }
}
public class ItemUpgradeCompare : IComparer<ItemUpgrade>
{
    public int Compare(ItemUpgrade x, ItemUpgrade y)
    {
        if (x.upgradelevel > y.upgradelevel)
            return 1;
        else if (x.upgradelevel < y.upgradelevel)
            return -1;
        return 0;
    }
}
public class ItemUpgrade
{
    public ConstPurcahsUnit_Item.ItemTag itemtag;
    public string upgradename;
    public string upgradetitle;
    public string upgradedesc;
    public string upgradeicon;
    public int upgradelevel;
    public int maxlevel;
}

public class ConstPurcahsUnit_Pack
{
    public enum PackTag
    {
        DOUBLE_CION_PACK,
        COIN_TINY_PACK,
        COIN_SMALL_PACK,
        COIN_MEDIUM_PACK,
        COIN_BIG_PACK,
        COIN_HUGE_PACK,
        DIAMOND_SMALL_PACK,
        DIAMOND_BIG_PACK,
        DIAMOND_SMALL_BAG_PACK,
        DIAMOND_BIG_BAG_PACK,
        DIAMOND_SMALL_CHEST_PACK,
        DIAMOND_BIG_CHEST_PACK,
        DIAMOND_SMALL_REWARD_PACK,
        DIAMOND_MEDIUM_REWARD_PACK,
        DAMOND_BIG_REWARD_PACK,
        DIAMOND_HUGE_REWARD_PACK
    }
    public PackTag _packTag;
    public string _title;
    public string _name;
    public string _desc;
    public string _icon;
    public bool _firstpuchased;
    public bool _canrepeat = true;

}
