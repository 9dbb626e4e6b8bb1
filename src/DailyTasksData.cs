using System;

// What the save keeps of one daily task in progress (GameStatsSerialized.dilyTaskData).
[Serializable]
public class DailyTasksData
{
	public string ID;
	public int progress;

	public DailyTasksData(string id, int progress)
	{
		ID = id;
		this.progress = progress;
	}
}
