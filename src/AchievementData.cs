using System;

// What the save keeps of one achievement (GameStatsSerialized.achData).
[Serializable]
public class AchievementData
{
	public string id;
	public float progress;
	public int currentLevel;

	public AchievementData(string id, float progress, int currentLevel)
	{
		this.id = id;
		this.progress = progress;
		this.currentLevel = currentLevel;
	}
}
