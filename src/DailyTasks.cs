using System;
using System.Collections;
using System.Collections.Generic;

// The daily tasks: the tasks of the data, the daily chest (the special record), and the round shown now.
// Rules: a round is dailyTasksDisplayCount tasks picked at random among those not done today; the next round
// comes updateTaskHours after the last one was finished, adtime sooner for each ad watched (GameStats.TaskAdTimeCount);
// at most dailyTasksMaxUpdateCout rounds a day (GameStats.TaskCount). A new calendar day starts over.
public class DailyTasks
{
	private static DailyTasks _instance;

	public static DailyTasks instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new DailyTasks();
			}
			return _instance;
		}
	}

	private List<DailyTasksRecord> lsTasks = new List<DailyTasksRecord>();
	private List<DailyTasksRecord> lsSpecial = new List<DailyTasksRecord>();
	private List<DailyTasksRecord> lsCurrent = new List<DailyTasksRecord>();	// the round shown, tracked by twDailyTasksManager
	private bool bRestored = false;

	public void ParseJson(string text)
	{
		lsTasks.Clear();
		lsSpecial.Clear();
		lsCurrent.Clear();
		bRestored = false;

		Hashtable hash = twMiniJSON.MiniJSON.jsonDecode(text) as Hashtable;
		ArrayList arrData = hash["DataList"] as ArrayList;
		foreach (Hashtable h in arrData)
		{
			DailyTasksRecord record = new DailyTasksRecord();
			record.ID = h["ID"] as string;
			record.Name = h["Name"] as string;
			record.Content = h["Content"] as string;
			record.Description = h["Description"] as string;
			record.Iconname = h["Iconname"] as string;
			record.Quality = ParseInt(h["Quality"]);
			record.TaskGroup = h["TaskGroup"] as string;
			record.gameType = h["gameType"] as string;
			record.Count = ParseInt(h["Count"]);
			record.trackyStep = ParseInt(h["trackyStep"]);
			record.Weight = ParseInt(h["Weight"]);
			record.isSpecial = ParseInt(h["Special"]) == 1;
			AddReward(record, VirtualCurrency.CurrencyType.Crystal, h["Reward_crystal"]);
			AddReward(record, VirtualCurrency.CurrencyType.Diamond, h["Reward_diamond"]);
			AddReward(record, VirtualCurrency.CurrencyType.SoulStone, h["Reward_soulstone"]);

			if (record.isSpecial)
			{
				lsSpecial.Add(record);
			}
			else
			{
				lsTasks.Add(record);
			}
		}
	}

	static int ParseInt(object value)
	{
		int i = 0;
		int.TryParse(value as string, out i);
		return i;
	}

	static void AddReward(DailyTasksRecord record, VirtualCurrency.CurrencyType type, object value)
	{
		int amount = ParseInt(value);
		if (amount > 0)
		{
			record.rewardes.Add(type, amount);
		}
	}

	// the round shown now, always the same list; a new round is picked when the rules allow it
	public List<DailyTasksRecord> GetDailyTasksData()
	{
		GameStats stats = twGameManager.GetGameManager().GameStats;
		DateTime now = DateTime.Now;

		if (!bRestored)
		{
			bRestored = true;
			if (SaveLoad.GameStats != null)
			{
				foreach (DailyTasksData data in SaveLoad.GameStats.dilyTaskData)
				{
					DailyTasksRecord record = FindRecord(data.ID);
					if (record != null)
					{
						record.progress = data.progress;
						lsCurrent.Add(record);
					}
				}
			}
		}

		if (new DateTime(stats.createTaskTime).Date != now.Date)
		{
			stats.TaskCount = 0;
			stats.TaskAdTimeCount = 0;
			stats.TaskCompleteTime = 0;
			twDailyTasksManager.Instance.dilyTaskCompletes.Clear();
			lsCurrent.Clear();
		}

		if (lsCurrent.Count == 0 && stats.TaskCount < twDailyTasksManager.dailyTasksMaxUpdateCout)
		{
			DateTime nextRound = new DateTime(stats.TaskCompleteTime).AddHours(twDailyTasksManager.updateTaskHours);
			if (now.AddSeconds((double)stats.TaskAdTimeCount * twDailyTasksManager.adtime) >= nextRound)
			{
				List<DailyTasksRecord> picked = RandomHelper.GetRandomList(lsTasks, twDailyTasksManager.dailyTasksDisplayCount,
				                                                           GetRecordTasksData(twDailyTasksManager.Instance.dilyTaskCompletes));
				foreach (DailyTasksRecord record in picked)
				{
					record.resetProgress(record.ID, 0);
					lsCurrent.Add(record);
				}
			}
		}
		return lsCurrent;
	}

	public List<DailyTasksRecord> GetDailyTasksSpecialData()
	{
		return lsSpecial;
	}

	// swaps the task for another one not shown and not done today; returns the new task
	public DailyTasksRecord UpdateDailyTasksData(List<DailyTasksRecord> items, DailyTasksRecord updateItem)
	{
		int index = items.IndexOf(updateItem);
		if (index < 0)
		{
			return null;
		}

		List<DailyTasksRecord> exist = GetRecordTasksData(twDailyTasksManager.Instance.dilyTaskCompletes);
		exist.AddRange(items);
		List<DailyTasksRecord> picked = RandomHelper.GetRandomList(lsTasks, 1, exist);
		if (picked.Count == 0)
		{
			return null;
		}

		DailyTasksRecord record = picked[0];
		record.resetProgress(record.ID, 0);
		items[index] = record;
		return record;
	}

	// the tasks with these IDs, in the same order
	public List<DailyTasksRecord> GetRecordTasksData(List<string> ids)
	{
		List<DailyTasksRecord> records = new List<DailyTasksRecord>();
		foreach (string id in ids)
		{
			DailyTasksRecord record = FindRecord(id);
			if (record != null)
			{
				records.Add(record);
			}
		}
		return records;
	}

	DailyTasksRecord FindRecord(string id)
	{
		foreach (DailyTasksRecord record in lsTasks)
		{
			if (record.ID == id)
			{
				return record;
			}
		}
		return null;
	}
}
