using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;

public class twAchieveManager : Singleton<twAchieveManager> {
	public List<twAchieveRecord> twAchieveRecord;
    public List<Achievement> trackedAch = new List<Achievement>();
    // attributes
    public List<string> unlockedFeatures = new List<string>();    // anything in here apply to player
    public List<Achievement> achCompletedThisGame = new List<Achievement>(); // persist through one game session
	
	// Use this for initialization
	void Awake () {
		SetAsPersistant();
	}
	
	public void UpdateSaveInfo(){
		for(int i = 0 ; i < twAchieveRecord.Count ; i++ )
		{
			for(int j = 0 ; j < trackedAch.Count ; j++ )
			{
				if(trackedAch[j].id.Equals(twAchieveRecord[i]._id))
				{
					twAchieveRecord[i]._achieve = trackedAch[j];
					break;
				}
			}
		}
		if(HaveNewAchiementReward())
			_gEvent._achievementUpdate();
	}
    public void Start()
    {
        twAchieveRecord = Singleton<HeroInfoSet>.instance.lsAchieveRecord;
		trackedAch = Singleton<HeroInfoSet>.instance.lsAchievement;
        
        if (trackedAch != null)
        {
            foreach (Achievement ach in trackedAch)
            {
                if (ach.isCompleted())
                {
                    for (int i = 0; i < ach.rewardIDs.Length; i++)
                    {
                        if(ach.progress >= ach.conditionValues[i] && ach.rewardIDs[i] != string.Empty)
                            unlockedFeatures.Add(ach.rewardIDs[i]);
                    }
                }
            }
        }
    }

    private void OnEnable()
    {
        UpdateUnlockFeatures();
    }

    public bool HaveNewAchiementReward()
    {
        int count = trackedAch.Count;
        for (int i = 0; i != count; i++)
        {
            if (trackedAch[i].haveNewReward())
                return true;
        }
        return false;
    }

    // update unlock feature (i.e. powerup) at ending game scene
    // from powerup based on achievement completed
    private void UpdateUnlockFeatures()
    {
        foreach (Achievement ach in achCompletedThisGame)
        {
            unlockFeature(ach.rewardIDs[ach.currentLevel]);
            // go through all previlliage before max level
            for (int i = ach.currentLevel; i < ach.conditionValues.Length; i++)
            {
                if (ach.progress >= ach.conditionValues[i])      // only unlock what's acutally currently achieved but not unlocked (i.e. update version)
                    unlockFeature(ach.rewardIDs[i]);
            }
        }
        achCompletedThisGame.Clear();       // clear completed achievements, we still have scoreboard to track cumulative progress
    }
    private void OnDisable()
    {
    }

    public void unlockFeature(string featureName)
    {
        if (featureName != string.Empty)
        {
            unlockedFeatures.Add(featureName);
        }
    }

    public void resetAchievements()
    {
        foreach (Achievement ach in trackedAch)
        {
            ach.progress = 0;
            ach.currentLevel = 0;
        }

        unlockedFeatures.Clear();
    }

    public bool isUnlocked(string featureName)
    {
        // always unlocked if it's empty
        if (featureName == string.Empty)
        {
            return true;
        }

        return unlockedFeatures.Contains(featureName);
    }

    // clear this every game session
    public void resetAchCompleted()
    {
        achCompletedThisGame.Clear();
    }

    // set achievement progress, increment milestone if met
    public void setProgress(string condition, float value)
    {
        foreach (Achievement ach in trackedAch)
        {
            bool previousIsCompleted = ach.isCompleted();
            if (ach.setProgress(condition, value) && !achCompletedThisGame.Contains(ach) && !previousIsCompleted)     //only register completion with new achievement, updated old one not count
            {
                achCompletedThisGame.Add(ach);
            }
        }
    }

    // for control board, to invert XY coordinate
    public void DebugOutputGrid(string[,] grid)
    {
        string textOutput = string.Empty;
        for (int y = 0; y <= grid.GetUpperBound(1); y++)
        {
            for (int x = 0; x <= grid.GetUpperBound(0); x++)
            {
                // look along x axis
                textOutput += grid[x, y];

                textOutput += "|";
            }

            // add a new line at end of every column
            textOutput += "\n";
        }
        Debug.Log(textOutput);
    }

    public int achievementsToCollect()
    {
        int acc = 0;
        foreach (Achievement ach in trackedAch)
        {
            if (ach.isCollectable())
            {
                Debug.Log("AchievementManager.achievementsToCollect - name " + ach.id + " level " + ach.currentLevel + " max level " + ach.maxLevel);
                acc++;
            }

        }
        return acc;
    }
    
    public Achievement GetAchievementByFeature(string featureName)
    {
        foreach(Achievement ach in trackedAch)
        {
            foreach(string strfeature in ach.rewardIDs)
            {
                if(strfeature == featureName)
                {
                    return ach;
                }
            }
        }
        return null;
    }
}

public class AchievementCompare : IComparer<Achievement>
{
    public int Compare(Achievement x, Achievement y)
    {
        if (x.progress > y.progress)
            return -1;
        else if (x.progress < y.progress)
            return 1;
        return 0;
    }
}
