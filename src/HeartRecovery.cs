/*
 * One-shot heal. On the hero it adds HpRecovered, capped at MaxHp, and refreshes the hearts HUD.
 * It then removes and destroys itself even when no healing was needed.
 */
using UnityEngine;

public class HeartRecovery : Items
{
	[Header("Heart Recovery")]
	[Range(1, 3)]
	public int[] HpRecoveredPerLevel = new int [] {1,2,3 };
	public int HpRecovered = 1;

	public static int timeGot = 0;

	void Start()
	{
		// The bound of 4 fits the three-entry table, so levels 1 to 3 read indices 0 to 2.
		if (!levelChecked && upgradeLevel < 4) 
		{
			if (upgradeLevel == 0) {
				HpRecovered = HpRecoveredPerLevel [0];
			} else {
				HpRecovered = HpRecoveredPerLevel[upgradeLevel - 1];
			}
			GetComponent<StringInfo>().parameters.Add(HpRecovered.ToString());
			LevelIsChecked();
		}

		if (GetComponent<twHero>() != null)
		{
			twHero hero = GetComponent<twHero>();
			// For example, CurrentHp 2, MaxHp 4 and HpRecovered 3 give 5, which is clamped to 4.
			if (hero.CurrentHp < hero.MaxHp) {
				GetComponent<twHero> ().CurrentHp += HpRecovered;
				if (GetComponent<twHero> ().CurrentHp > GetComponent<twHero> ().MaxHp) {
					GetComponent<twHero> ().CurrentHp = GetComponent<twHero> ().MaxHp;
				}
				Singleton<twUIManager>.Instance.InGameHudCallBack.Invoke (twUICanvasInGameHud.CallBackTag.ResetHearts, string.Empty);
			}
			hero.Inventory.Remove (this);
			Destroy (this);
		}
	}

	public override Items Equip(twHero h)
	{
		if (h.GetComponent<HeartRecovery>() == null)
		{
			HeartRecovery clone = (HeartRecovery)base.Equip (h);
			clone.HpRecovered = HpRecovered;
			clone.LevelIsChecked();
            // Counts only pickups that produce a new copy on the hero.
            timeGot++;
			return clone;
		}
		return null;
	}

	public override StringInfo GetNextLevelStringInfo()
	{
		// Level 0 shows index 0, the value that levels 0 and 1 share. From level 1 on, index
		// upgradeLevel is the next level's entry.
		if (upgradeLevel == 0) 
		{
			StringInfo stringInfo = gameObject.AddComponent<StringInfo>();
			stringInfo.parameters.Add(HpRecoveredPerLevel[0].ToString());
			return stringInfo;
        } else if (upgradeLevel < MaxLevel) {
            StringInfo stringInfo = gameObject.AddComponent<StringInfo>();
            Debug.Log("HeartRecovery.GetNextLevelStringInfo - " + upgradeLevel + " max " + MaxLevel + "  length " + HpRecoveredPerLevel.Length);
			stringInfo.parameters.Add(HpRecoveredPerLevel[upgradeLevel].ToString());
			return stringInfo;

		} else {
			return null;

		}
	}
}
