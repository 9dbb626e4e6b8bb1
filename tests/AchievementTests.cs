/*
 * Tests Achievement.setProgress on two achievements made in place, then a restart. Two
 * Isolated.Run calls on one save folder act as two starts on one device, so the claim made by
 * MenuJobsTests.ClaimAchievement must still hold when ClaimedLevelIsKept boots again.
 */
using Xunit;

public class AchievementTests
{
	[Fact]
	public void AnEventKeepsItsBestValueADistanceAddsUpAndAnotherConditionIsNotCounted()
	{
		Achievement ach = new Achievement("A", "Score", "100", "200", "", "EVENEMENT", "", "", "");
		Assert.True(ach.setProgress("Score", 150));
		Assert.False(ach.setProgress("Other", 1000));
		ach.setProgress("Score", 50);
		Assert.Equal(150, ach.progress);

		Achievement distance = new Achievement("D", "Run", "100", "", "", "DISTANCE", "", "", "");
		// 60 alone returns false. The second 60 returns true, because the values add up.
		Assert.False(distance.setProgress("Run", 60));
		Assert.True(distance.setProgress("Run", 60));
	}

	[Fact]
	public void AClaimedLevelIsStillTakenAfterARestart()
	{
		string save = Isolated.NewSaveFolder();
		Isolated.Run(MenuJobsTests.ClaimAchievement, save);
		Isolated.Run(ClaimedLevelIsKept, save);
	}

	static void ClaimedLevelIsKept()
	{
		Program.Boot();
		Achievement ach = Singleton<twAchieveManager>.Instance.trackedAch.Find(a => a.conditionID == "EnemiesKilled");
		Assert.Equal(1, ach.currentLevel);
		Assert.False(ach.isCollectable());
	}
}
