using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// The progress kept between starts (rtbk.gd): best results, games played, pattern packs, tutorials, the daily tasks'
// counters, the achievements and the daily tasks. Loaded when it wakes, through SaveLoad and GameStatsSerialized.
public class GameStats : MonoBehaviour
{
	public int GlobalMaxScore;
	public float GlobalMaxDistance;
	public int GlobalMaxCoin;
	public float GlobalMaxTime;
	public int FinishedGamesNb;

	public List<int> PPackUnlocked = new List<int>() { 0 };
	[Tooltip("Patterns played from the start; the patterns of the unlocked packs are added to them")]
	public List<Pattern> UnlockedPatterns = new List<Pattern>();

	public bool TutoPlayed;
	public bool TutoShopPlayed;

	public int TaskCount;			// daily task rounds finished today; one more once the daily chest is taken
	public int TaskAdTimeCount;		// ads watched to bring the next round closer
	public long TaskCompleteTime;	// ticks when the last round was finished
	public long createTaskTime;		// ticks when the last tasks were picked

	private List<Pattern> startPatterns;
	private bool bAchieveRestored = false;

	void Awake()
	{
		startPatterns = new List<Pattern>(UnlockedPatterns);

		SaveLoad.GameStats = null;
		SaveLoad.Load();
		if (SaveLoad.GameStats == null)
		{
			SaveLoad.GameStats = new GameStatsSerialized();
		}
		ReadStats(SaveLoad.GameStats);
	}

	void Start()
	{
		AddUnlockedPackPatterns();

		twDailyTasksManager.Instance.dilyTaskCompletes.Clear();
		twDailyTasksManager.Instance.dilyTaskCompletes.AddRange(SaveLoad.GameStats.dilyTaskCompletes);
		twDailyTasksManager.Instance.initDailyTasks();

		StartCoroutine(RestoreAchievements());
	}

	void ReadStats(GameStatsSerialized stats)
	{
		GlobalMaxScore = stats.HighScore;
		GlobalMaxDistance = stats.HighDistance;
		GlobalMaxCoin = stats.HighCoin;
		GlobalMaxTime = stats.HighTime;
		FinishedGamesNb = stats.FinishedGames;
		PPackUnlocked = new List<int>(stats.PPackUnlocked);
		// a tutorial once played stays played (twGameManager may have marked it already)
		TutoPlayed = TutoPlayed || stats.TutoPlayed;
		TutoShopPlayed = TutoShopPlayed || stats.TutoShopPlayed;
		TaskCount = stats.TaskCount;
		TaskAdTimeCount = stats.TaskAdTimeCount;
		TaskCompleteTime = stats.TaskCompleteTime;
		createTaskTime = stats.createTaskTime;
	}

	// the patterns of the unlocked packs
	void AddUnlockedPackPatterns()
	{
		if (PatternManager.instance == null)
		{
			return;
		}
		foreach (int i in PPackUnlocked)
		{
			if (i < PatternManager.instance.patternPacks.Count)
			{
				foreach (Pattern pattern in PatternManager.instance.patternPacks[i].patterns)
				{
					if (!UnlockedPatterns.Contains(pattern))
					{
						UnlockedPatterns.Add(pattern);
					}
				}
			}
		}
	}

	// the achievements are restored once twAchieveManager has taken them from HeroInfoSet (its Start)
	IEnumerator RestoreAchievements()
	{
		while (Singleton<twAchieveManager>.Instance == null || Singleton<twAchieveManager>.Instance.twAchieveRecord == null)
		{
			yield return null;
		}

		twAchieveManager achieve = Singleton<twAchieveManager>.Instance;
		foreach (AchievementData data in SaveLoad.GameStats.achData)
		{
			foreach (Achievement ach in achieve.trackedAch)
			{
				if (ach.id == data.id)
				{
					ach.progress = data.progress;
					ach.currentLevel = data.currentLevel;
				}
			}
		}
		foreach (string feature in SaveLoad.GameStats.unlockedFeat)
		{
			if (!achieve.unlockedFeatures.Contains(feature))
			{
				achieve.unlockedFeatures.Add(feature);
			}
		}
		bAchieveRestored = true;
		achieve.UpdateSaveInfo();

		_gEvent.GameStatsLoaded();
	}

	public void SubmitMaxScore(int score)
	{
		if (score > GlobalMaxScore)
		{
			GlobalMaxScore = score;
		}
	}

	public void SubmitMaxDistance(float distance)
	{
		if (distance > GlobalMaxDistance)
		{
			GlobalMaxDistance = distance;
		}
	}

	public void SubmitMaxCoin(int coin)
	{
		if (coin > GlobalMaxCoin)
		{
			GlobalMaxCoin = coin;
		}
	}

	public void SubmitMaxTime(float time)
	{
		if (time > GlobalMaxTime)
		{
			GlobalMaxTime = time;
		}
	}

	public void SaveGameStat()
	{
		GameStatsSerialized stats = SaveLoad.GameStats;
		stats.HighScore = GlobalMaxScore;
		stats.HighDistance = GlobalMaxDistance;
		stats.HighCoin = GlobalMaxCoin;
		stats.HighTime = GlobalMaxTime;
		stats.FinishedGames = FinishedGamesNb;
		stats.PPackUnlocked = new List<int>(PPackUnlocked);
		stats.TutoPlayed = TutoPlayed;
		stats.TutoShopPlayed = TutoShopPlayed;
		stats.TaskCount = TaskCount;
		stats.TaskAdTimeCount = TaskAdTimeCount;
		stats.TaskCompleteTime = TaskCompleteTime;
		stats.createTaskTime = createTaskTime;

		// until they are restored, the achievements saved before are kept as they were
		if (bAchieveRestored)
		{
			twAchieveManager achieve = Singleton<twAchieveManager>.Instance;
			stats.achData = new List<AchievementData>();
			foreach (Achievement ach in achieve.trackedAch)
			{
				stats.achData.Add(new AchievementData(ach.id, ach.progress, ach.currentLevel));
			}
			stats.unlockedFeat = new List<string>(achieve.unlockedFeatures);
		}

		stats.dilyTaskData = new List<DailyTasksData>();
		foreach (DailyTasksRecord record in twDailyTasksManager.Instance.trackedDailyTask)
		{
			stats.dilyTaskData.Add(new DailyTasksData(record.ID, record.progress));
		}
		stats.dilyTaskCompletes = new List<string>(twDailyTasksManager.Instance.dilyTaskCompletes);

		SaveLoad.Save();
	}

	// starts the progress over (the achievements and today's tasks too) and saves it
	public void ResetSaveFile()
	{
		SaveLoad.GameStats = new GameStatsSerialized();
		ReadStats(SaveLoad.GameStats);
		UnlockedPatterns = new List<Pattern>(startPatterns);
		AddUnlockedPackPatterns();

		if (bAchieveRestored)
		{
			Singleton<twAchieveManager>.Instance.resetAchievements();
		}
		twDailyTasksManager.Instance.dilyTaskCompletes.Clear();

		SaveGameStat();
	}
}
