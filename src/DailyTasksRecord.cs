using System.Collections.Generic;

// One daily task of the daily tasks data: a target (Count) on a task group fed by the game's events, and its reward.
// Weight and isSpecial (the daily chest) come from RandomObject, for the random pick.
public class DailyTasksRecord : RandomObject
{
	public string ID = string.Empty;
	public string Name = string.Empty;
	public string Content = string.Empty;		// {0} receives the progress
	public string Description = string.Empty;
	public string Iconname = string.Empty;
	public int Quality;
	public string TaskGroup = string.Empty;
	public string gameType = string.Empty;		// "PerGame": the progress starts again with every game
	public int Count;
	public int trackyStep;						// the progress is announced in the game at every multiple of it
	public Dictionary<VirtualCurrency.CurrencyType, int> rewardes = new Dictionary<VirtualCurrency.CurrencyType, int>();

	public int progress;
	public int stepCount;						// last multiple of trackyStep announced

	// feeds the value when the group is this task's: EVENEMENT sets the progress, INCREMENTATION adds to it;
	// says whether the target is reached
	public bool setProgress(string group, int value, TaskType taskType)
	{
		if (group != TaskGroup)
		{
			return false;
		}

		if (taskType == TaskType.EVENEMENT)
		{
			progress = value;
		}
		else
		{
			progress += value;
		}

		if (progress >= Count)
		{
			progress = Count;
			return true;
		}
		return false;
	}

	public bool resetProgress(string id, int value)
	{
		if (id != ID)
		{
			return false;
		}
		progress = value;
		stepCount = 0;
		return true;
	}
}
