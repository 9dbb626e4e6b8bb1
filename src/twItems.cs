using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base for all items. twEquip adds a component of the item's runtime type to the hero's GameObject
/// and copies its display fields. The bind, reward and refresh hooks do nothing by default, for
/// subclasses to override.
/// </summary>
public abstract class twItems : MonoBehaviour
{
    public enum twItemTag{HP_RECOVERY,COIN_MAGNET,BOUNCING_BALL,HEART_CONTAINER,INVINCIBILITY,BOW,COIN_BAG,GOD_MIDAS,MADNESS,REWARD_CRYTSTAL,REWARD_DIAMOND }
      
    public enum twItemType { iBindItem, iEquipItem , iRewardItem }

    public Sprite ImageFeedbackAchat;
    public Sprite HUDImage;
    //GUI usefull infos
    public string itemName;

    public twItemTag itemtag;
    public twItemType itemtype;

    protected twItems()
    {
      
    }

    //Each item Equip itself to given hero
    public virtual twItems twEquip(twHero h)
    {
        // GetType() yields the subclass, so a subclass calling base.twEquip can cast the result to
        // its own type. itemtag and itemtype are not copied.
        twItems e = (twItems)h.gameObject.AddComponent(GetType());
        e.ImageFeedbackAchat = ImageFeedbackAchat;
        e.HUDImage = HUDImage;
        e.itemName = itemName;
        return e;
    }

    //Each item Bind itself to the current item pattern
    public virtual twItems twBind(twHero h)
    {
        return null;
    }

    public virtual twItems twReward(twHero h)
    {
        return null;
    }

    public virtual void ResfreshSlot()
    {

    }

    public virtual void UpdateItemProperties()
    {
       
    }

    public virtual void OnDestroy()
    {
        
    }

    public void CleanUpInventory(twHero h)
    {
        List<twItems> list = new List<twItems>();
        foreach (twItems item in h.twInventory)
        {
            // Destroyed items also compare equal to null through Unity's overloaded ==, so they
            // are dropped along with real nulls.
            if(item !=null)
                list.Add(item);
        }
        h.twInventory = list;
    }
}
