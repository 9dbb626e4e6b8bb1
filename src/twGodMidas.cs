/*
 * Lets a gauge-driven item turn nearby enemies through a child twMidasHelper object. When the
 * gauge bursts and a crystal prefab is set, the item either adds to the enemy count of a helper
 * already under it, or creates a new child helper and copies its radius, drop percentages and
 * prefabs onto it. Equipping copies the same settings onto the hero's twGodMidas component,
 * creating one through the base class only when the hero has none, and then reports it to the
 * hero. Destroying the item also destroys the helper it created, and EndCount takes the item out
 * of the hero's inventory.
 */
using System;
using UnityEngine;

public class twGodMidas : twJaugeItem
{
    [Header("God Midas")]

    public int EnnemyTurnedCount = 5;
    public float Radius = 5;
    [Range(0, 1)] public float CrystalPercent = 0.7f;
    [Range(0, 1)] public float DiamondPercent = 0.2f;

    public GameObject CrystalPrefab;
    public GameObject DiamondPrefab;
    public GameObject SoulStonePrefab;
    public GameObject FeedbackMidasHelperPrefab;

    /// <summary>
    /// Set only when this item creates a helper itself. A helper found among the children is topped
    /// up but not stored here, so OnDestroy removes only a helper this item created.
    /// </summary>
    private twMidasHelper helper;

    private void Awake()
    {
        itemName = "魔法棒";
    }

    public override void JaugeBurst()
    {
        Debug.Log("GodMidas.JaugeBurst");
        // When no crystal prefab is assigned, the burst does nothing beyond the log line.
        if (CrystalPrefab != null)
        {
            SpawnMidasHelper();
        }
    }

    private void SpawnMidasHelper()
    {
        // An existing child helper only gets EnnemyTurnedCount added, for example 3 remaining plus
        // 5 gives 8, and its other settings keep their earlier values.
        if (GetComponentInChildren<twMidasHelper>())
        {
            twMidasHelper midasHelper = GetComponentInChildren<twMidasHelper>();
            midasHelper.EnnemyCount += EnnemyTurnedCount;
        }
        else
        {
            Debug.Log("GodMidas.SpawnMidasHelper");
            GameObject midasHelperObject = new GameObject("MidasHelper");
            midasHelperObject.transform.position = transform.position;
            // Parenting the helper to this object lets GetComponentInChildren find it on the next
            // burst instead of spawning a second one.
            midasHelperObject.transform.SetParent(transform);

            twMidasHelper midasHelper = midasHelperObject.AddComponent<twMidasHelper>();
            midasHelper.Radius = Radius;
            midasHelper.EnnemyCount = EnnemyTurnedCount;
            midasHelper.CrystalPercent = CrystalPercent;
            midasHelper.DiamondPercent = DiamondPercent;
            midasHelper.CrystalPrefab = CrystalPrefab;
            midasHelper.DiamondPrefab = DiamondPrefab;
            midasHelper.SoulStonePrefab = SoulStonePrefab;
            midasHelper.FeedbackMidasHelperPrefab = FeedbackMidasHelperPrefab;
            midasHelper.MidasItem = this;

            helper = midasHelper;
        }
    }

    public override void ResfreshSlot()
    {
        Singleton<twUIManager>.Instance.InGameHud.UpdateItemText(this, EnnemyTurnedCount.ToString());
    }

    public override twItems twEquip(twHero h)
    {
        twGodMidas godtemp = null;
        
        // Without a twGodMidas on the hero, the component comes from base.twEquip and is cast, so
        // it must be a twGodMidas. With one, the existing component is reused and all its settings
        // are overwritten by this item's values.
        if (h.GetComponent<twGodMidas>() == null)
        {
            godtemp = (twGodMidas)(base.twEquip(h));
            godtemp.CrystalPercent = this.CrystalPercent;
            godtemp.DiamondPercent = this.DiamondPercent;
            godtemp.CrystalPrefab = this.CrystalPrefab;
            godtemp.DiamondPrefab = this.DiamondPrefab;
            godtemp.SoulStonePrefab = this.SoulStonePrefab;
            godtemp.EnnemyTurnedCount = this.EnnemyTurnedCount;
            godtemp.Radius = this.Radius;
            godtemp.FeedbackMidasHelperPrefab = this.FeedbackMidasHelperPrefab;
        }
        else
        {
            godtemp = h.GetComponent<twGodMidas>();
            godtemp.CrystalPercent = this.CrystalPercent;
            godtemp.DiamondPercent = this.DiamondPercent;
            godtemp.CrystalPrefab = this.CrystalPrefab;
            godtemp.DiamondPrefab = this.DiamondPrefab;
            godtemp.SoulStonePrefab = this.SoulStonePrefab;
            godtemp.EnnemyTurnedCount = this.EnnemyTurnedCount;
            godtemp.Radius = this.Radius;
            godtemp.FeedbackMidasHelperPrefab = this.FeedbackMidasHelperPrefab;
        }
        h.GetGodMidasPlus(godtemp);
        return godtemp;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        // Destroys the helper's whole GameObject, not just its component.
        if (helper != null)
        {
            Destroy(helper.gameObject);
            helper = null;
        }
    }

    public void RemoveMidasHelper()
    {
        // Only drops the reference; the helper object stays, and a later OnDestroy will no longer
        // destroy it.
        if (helper != null)
        {
            helper = null;
        }
    }

    public void EndCount()
    {
        // Removes the item from the hero's inventory and then destroys only this component, not
        // its GameObject, before the HUD slots are rebuilt.
        twGameManager.GetGameManager().Hero.twInventory.Remove(this);
        Destroy(this);
        Singleton<twUIManager>.Instance.InGameHud.ResetItemsSlot();
    }


}
