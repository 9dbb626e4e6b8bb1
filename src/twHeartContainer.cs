/*
 * Raises the hero's maximum health once and then removes itself. Equipping adds this component to
 * a hero that lacks one and copies its two amounts. Start applies them at once, caps maximum
 * health at 10, clamps current health, tells the HUD to redraw containers and hearts, then takes
 * the item out of the inventory and destroys it.
 */
using UnityEngine;

public class twHeartContainer : twItems
{
    [Header("Heart Container")]
    public int MaxContainer = 1;
    public int HPrestored = 1;

    private void Awake()
    {
        itemName = "生命上限加成";
    }

    private void Start()
    {
        // Only acts when attached to a hero; on any other object the component stays unused.
        if (GetComponent<twHero>() != null)
        {

            twHero h = GetComponent<twHero>();
            h.GetHPContainerPlus(this);
            h.MaxHp += MaxContainer;
            h.CurrentHp += HPrestored;
            
            // Example: MaxHp 10, CurrentHp 9 and both amounts 1 give MaxHp 11, capped to 10, and
            // CurrentHp 10.
            if (h.MaxHp > 10)
            {
                h.MaxHp = 10;
            }
            if (h.CurrentHp >= h.MaxHp)
            {
                h.CurrentHp = h.MaxHp;
            }

            Singleton<twUIManager>.Instance.InGameHudCallBack.Invoke(twUICanvasInGameHud.CallBackTag.ResetHeartContainer, twGameManager.GetGameManager().Hero.MaxHp.ToString());
            Singleton<twUIManager>.Instance.InGameHudCallBack.Invoke(twUICanvasInGameHud.CallBackTag.ResetHearts, string.Empty);

            h.twInventory.Remove(this);
            Destroy(this);
        }
    }

    public override twItems twEquip(twHero h)
    {
        // Achievement progress is reported on every call, even when the hero already has a
        // container and null is returned.
        Singleton<twAchieveManager>.Instance.setProgress("ContainerEquipped", 1);
        twHeartContainer resitem = null;
        if (h.GetComponent<twHeartContainer>() == null)
        {
            resitem = (twHeartContainer)(base.twEquip(h));
            resitem.MaxContainer = this.MaxContainer;
            resitem.HPrestored = this.HPrestored;
            return resitem;
        }
        else
        {
            return resitem;
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // HUD slots are rebuilt only while a hero exists and the game is not quitting.
        if (twGameManager.GetGameManager().Hero != null)
        {
            if (!twGameManager.isQuitting)
            {
                Singleton<twUIManager>.Instance.InGameHud.ResetItemsSlot();
            }
        }
    }
}
