/*
 * Heals the hero once on pickup and then removes itself. Equipping adds this component only when
 * the hero lacks one, copies the heal amount and records daily-task progress. Start heals, clamps
 * health to MaxHp, then removes the item from the inventory and destroys it.
 */
using UnityEngine;

public class twHeartRecovery : twItems
{
    [Header("Heart Recovery")]
    public int HpRecovered = 1;
    public static int timeGot = 0; 

    private void Awake()
    {
        itemName = "生命恢复";
    }

    private void Start()
    {
        if (GetComponent<twHero>() != null)
        {
            twHero h = GetComponent<twHero>();
            // At full health nothing is healed and GetHPReoveryPlus is not called, but the item is
            // still consumed below.
            if (h.CurrentHp < h.MaxHp)
            {
                h.GetHPReoveryPlus(this);
                base.GetComponent<twHero>().CurrentHp += HpRecovered;
                // Example: CurrentHp 4, MaxHp 5 and HpRecovered 2 give 6, clamped to 5.
                if (base.GetComponent<twHero>().CurrentHp > base.GetComponent<twHero>().MaxHp)
                {
                    base.GetComponent<twHero>().CurrentHp = base.GetComponent<twHero>().MaxHp;
                }
                Singleton<twUIManager>.Instance.InGameHudCallBack.Invoke(twUICanvasInGameHud.CallBackTag.ResetHearts, string.Empty);
            }
            h.twInventory.Remove(this);
            Destroy(this);
        }
    }

    public override twItems twEquip(twHero h)
    {
        // If the hero already carries a twHeartRecovery, null is returned and neither the counter
        // nor task progress changes.
        if (h.GetComponent<twHeartRecovery>() == null)
        {
            twHeartRecovery resitem = (twHeartRecovery)base.twEquip(h);
            resitem.HpRecovered = this.HpRecovered;
            HeartRecovery.timeGot++;
            // Progress grows by HpRecovered, the amount this item would heal, not by the amount
            // Start actually heals.
            twDailyTasksManager.Instance.setProgress("_Hprecovered", HpRecovered, TaskType.INCREMENTATION, Singleton<twUIManager>.Instance.InGameHud._showTaskTrack);
            return resitem;
        }
        return null;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (twGameManager.GetGameManager().Hero != null)
        {
            if (!twGameManager.isQuitting)
            {
                Singleton<twUIManager>.Instance.InGameHud.ResetItemsSlot();
            }
        }
    }
}
