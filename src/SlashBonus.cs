/*
 * Holds the sword item that raises the slash score coefficient. The first pickup installs a
 * SlashBonus on the hero through the base Equip. Later pickups add their coefficient to that
 * component, capped at MaxBonusCoeff, and count the swords owned. Start reads the per-level
 * tables, BonusCoeffPerSword exposes 1 plus the stacked amount, and GetNextLevelStringInfo reads
 * the next table entry for display.
 */
using UnityEngine;

public class SlashBonus : Items {

	[Tooltip("Bonus Coeff per item level - Base coeff == 1; Double point == 2")]
	[Header("SlashBonus")]
	public float[] BonusCoeffPerLevelPerSword = new float[5];
	
	[SerializeField] float bonusCoeffPerSword = 0.5f;
	public float BonusCoeffPerSword {
		get {
			// Adds the base coefficient of 1, so a stored 0.5 reads as 1.5.
			return 1f + bonusCoeffPerSword;
		}
	}
	
	public float[] MaxBonusCoeffPerLevel = new float[] {
		9999f,
		9999f,
		9999f,
		9999f,
		9999f
	};
	[HideInInspector] public float MaxBonusCoeff = 9999f;

	public int swordsOwned = 1;


	#region achievements
	public static int timeGot = 0;
	#endregion

	public void Start () {

		if (!levelChecked && upgradeLevel < 6) {
			// Levels 0 and 1 both read index 0 and level n reads index n-1, so index upgradeLevel
			// in GetNextLevelStringInfo is the next level's entry.
			if (upgradeLevel == 0) {
				bonusCoeffPerSword = BonusCoeffPerLevelPerSword[0];
				MaxBonusCoeff = MaxBonusCoeffPerLevel[0];
			} else {
				bonusCoeffPerSword = BonusCoeffPerLevelPerSword[upgradeLevel - 1];
				MaxBonusCoeff = MaxBonusCoeffPerLevel[upgradeLevel - 1];
			}
			// The coefficient is shown as a percentage, so 0.5 becomes "50".
			GetComponent<StringInfo>().parameters.Add((bonusCoeffPerSword * 100).ToString());
			GetComponent<StringInfo>().parameters.Add(MaxBonusCoeff.ToString());
			LevelIsChecked();
		}

		if (GetComponent<twHero>() != null) {
			GetComponent<twHero>().SpawnGoldenSowrd();
		}

	}

	public override Items Equip (twHero h) {
		timeGot++;

		if (h.GetComponent<SlashBonus>() == null) {
			SlashBonus newItem = (SlashBonus)base.Equip(h);
			newItem.bonusCoeffPerSword = bonusCoeffPerSword;
			newItem.MaxBonusCoeff = MaxBonusCoeff;
			newItem.LevelIsChecked();
			return newItem;
		} else {
			// For example, a held 0.5 plus a picked 0.5 gives 1.0 unless MaxBonusCoeff is lower.
			// This pickup is not equipped itself, and null is returned.
			h.GetComponent<SlashBonus>().bonusCoeffPerSword = Mathf.Min(h.GetComponent<SlashBonus>().bonusCoeffPerSword + bonusCoeffPerSword, h.GetComponent<SlashBonus>().MaxBonusCoeff);
			h.GetComponent<SlashBonus>().swordsOwned ++;
			Singleton<twAchieveManager>.Instance.setProgress("DoubleSlashGot", h.GetComponent<SlashBonus>().swordsOwned);
			CleanUpInventory(h);
		}
		return null;
	}


	public override StringInfo GetNextLevelStringInfo () {
		if (upgradeLevel < MaxLevel) {
			StringInfo strInfo = base.gameObject.AddComponent<StringInfo>();
			strInfo.parameters.Add((BonusCoeffPerLevelPerSword[upgradeLevel] * 100).ToString());
			strInfo.parameters.Add(MaxBonusCoeffPerLevel[upgradeLevel].ToString());
			return strInfo;
		} else {
			return null;
		}
	}
}
