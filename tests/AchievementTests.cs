using Xunit;

public class AchievementTests
{
	[Fact]
	public void LevelsAreReachedInTurnAndTakenOnce()
	{
		Achievement ach = new Achievement("A", "Score", "100", "200", "", "EVENEMENT", "", "", "");
		Assert.Equal(2, ach.maxLevel);

		Assert.True(ach.setProgress("Score", 150));
		Assert.False(ach.setProgress("Other", 1000));
		ach.grantReward();
		ach.grantReward();
		Assert.Equal(1, ach.currentLevel);

		// an event keeps its best value; a distance adds up
		ach.setProgress("Score", 50);
		Assert.Equal(150, ach.progress);
		Achievement distance = new Achievement("D", "Run", "100", "", "", "DISTANCE", "", "", "");
		distance.setProgress("Run", 60);
		Assert.True(distance.setProgress("Run", 60));
	}
}
