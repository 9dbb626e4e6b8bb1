using System;
using System.Globalization;
using UnityEngine;

// One achievement of the achievement data: a condition followed over the games, with up to three levels.
// Each level has its target (conditionValues) and feature (rewardIDs); its diamonds come from the reward packs.
public class Achievement
{
	// diamonds of level 1, 2 and 3, as twUIWidgtsAchiveItem shows and pays them
	private static readonly ConstPurcahsUnit_Pack.PackTag[] REWARDPACKS = new ConstPurcahsUnit_Pack.PackTag[] {
		ConstPurcahsUnit_Pack.PackTag.DIAMOND_MEDIUM_REWARD_PACK,
		ConstPurcahsUnit_Pack.PackTag.DAMOND_BIG_REWARD_PACK,
		ConstPurcahsUnit_Pack.PackTag.DIAMOND_HUGE_REWARD_PACK };

	public string id;
	public string conditionID;
	public float[] conditionValues = new float[3];
	public achievementType type;
	public string[] rewardIDs = new string[3];

	public float progress;
	public int currentLevel;	// levels whose reward was taken
	public int maxLevel;		// levels with a target

	public Achievement(string id, string conditionID, string conditionValue1, string conditionValue2, string conditionValue3,
	                   string type, string rewardID1, string rewardID2, string rewardID3)
	{
		this.id = id;
		this.conditionID = conditionID;
		conditionValues[0] = ParseValue(conditionValue1);
		conditionValues[1] = ParseValue(conditionValue2);
		conditionValues[2] = ParseValue(conditionValue3);
		this.type = (achievementType)Enum.Parse(typeof(achievementType), type.Trim(), true);
		rewardIDs[0] = rewardID1;
		rewardIDs[1] = rewardID2;
		rewardIDs[2] = rewardID3;

		while (maxLevel < conditionValues.Length && conditionValues[maxLevel] > 0)
		{
			maxLevel++;
		}
	}

	static float ParseValue(string value)
	{
		float f = 0;
		float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out f);
		return f;
	}

	// feeds the value to this achievement when the condition is its own; says whether the current level's target is reached
	public bool setProgress(string condition, float value)
	{
		if (condition != conditionID)
		{
			return false;
		}

		if (type == achievementType.DISTANCE)
		{
			progress += value;
		}
		else if (value > progress)
		{
			progress = value;
		}
		return isCompleted();
	}

	// the current level's target is reached, or every level was taken
	public bool isCompleted()
	{
		return currentLevel >= maxLevel || progress >= conditionValues[currentLevel];
	}

	public bool isAllCompleted()
	{
		return currentLevel >= maxLevel;
	}

	// a reached level whose reward was not taken yet
	public bool isCollectable()
	{
		return currentLevel < maxLevel && progress >= conditionValues[currentLevel];
	}

	public bool haveNewReward()
	{
		return isCollectable();
	}

	// takes the reached level's reward: the achievement moves on to its next level, saved at once
	public void grantReward()
	{
		if (isCollectable())
		{
			currentLevel++;
			twGameManager.GetGameManager().GameStats.SaveGameStat();
		}
	}

	// diamonds of the level last taken
	public int CurrentRewardDiamondCount()
	{
		int level = Mathf.Clamp(currentLevel - 1, 0, REWARDPACKS.Length - 1);
		IAPBaseItem pack = Singleton<twIAPManager>.Instance.GetIAPItemInfo(REWARDPACKS[level].ToString());
		if (pack == null)
		{
			return 0;
		}
		return pack.rewardvalue;
	}
}
