/*
 * One-shot item. When Start runs on the hero, it raises max HP by one up to MaxContainer and heals
 * by HPrestored. It then refreshes the HUD hearts, removes itself from the inventory and destroys
 * itself.
 */
using UnityEngine;

public class HeartContainer : Items
{
	[Header("Heart Container")]

    [Range(4, 7)]
    public int[] MaxContainerPerLevel = new int[5];
    [HideInInspector]
	public int MaxContainer = 4;

    [Tooltip("HP restored when taking a heart container, per item level")]
    [Range(0, 2)]
    public int[] HPRestoredPerLevel = new int[5];
    [HideInInspector]
	public int HPrestored = 1;

	void Start()
	{
		// Both values come from the same level index, and levels 0 and 1 share index 0.
		if (!levelChecked && upgradeLevel < 6) 
		{
			if (upgradeLevel == 0) {
				MaxContainer = MaxContainerPerLevel[0];
				HPrestored = HPRestoredPerLevel[0];
			} else {
				MaxContainer = MaxContainerPerLevel[upgradeLevel - 1];
				HPrestored = HPRestoredPerLevel[upgradeLevel - 1];
			}
			GetComponent<StringInfo>().parameters.Add(MaxContainer.ToString());
			GetComponent<StringInfo>().parameters.Add(HPrestored.ToString());
			LevelIsChecked();
		}

		if (GetComponent<twHero>() != null)
		{
			twHero hero = GetComponent<twHero>();
			hero.MaxHp += 1;
			hero.CurrentHp += HPrestored;
			// The cap applies after the increase. MaxHp 4 with MaxContainer 4 becomes 5 and then 4
			// again, while CurrentHp 2 with HPrestored 1 becomes 3.
			if(hero.MaxHp > MaxContainer)
			{
				hero.MaxHp = MaxContainer;
			}
			// Clamped against the capped MaxHp, so healing never leaves more hearts than
			// containers.
			if(hero.CurrentHp >= hero.MaxHp)
			{
				hero.CurrentHp = hero.MaxHp;
			}
			Singleton<twUIManager>.Instance.InGameHudCallBack.Invoke(twUICanvasInGameHud.CallBackTag.ResetHeartContainer, twGameManager.GetGameManager().Hero.MaxHp.ToString());
			Singleton<twUIManager>.Instance.InGameHudCallBack.Invoke(twUICanvasInGameHud.CallBackTag.ResetHearts, string.Empty);
			hero.Inventory.Remove (this);
			Destroy (this);
		}

	}
		
	public override Items Equip(twHero h)
	{
		Singleton<twAchieveManager>.Instance.setProgress ("ContainerEquipped", 1);

		if (h.GetComponent<HeartContainer>() == null)
		{
			HeartContainer clone = (HeartContainer)base.Equip (h);
			clone.MaxContainer = MaxContainer;
			clone.HPrestored = HPrestored;
			clone.LevelIsChecked();
			return clone;
		}

		// A HeartContainer still on the hero blocks a new copy, but the achievement progress above
		// is still set.
		return null;
	}

	public override StringInfo GetNextLevelStringInfo()
	{
		if (upgradeLevel < MaxLevel) {

			StringInfo stringInfo = gameObject.AddComponent<StringInfo>();
			stringInfo.parameters.Add(MaxContainerPerLevel[upgradeLevel].ToString());
			stringInfo.parameters.Add(HPRestoredPerLevel[upgradeLevel].ToString());
			return stringInfo;

		} else {
			return null;

		}
	}
}
