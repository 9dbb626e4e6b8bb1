// Tutorial milestones, each saved done under its name (twGameProgress.SetTutorialGroupKeyComplete).
public enum TutorialGroupTriggerKey
{
	iNULL,
	iMainGroupTutorialCompleted,
	iFirstTaskDoubleReward,
	iFirstTaskRefresh,
	iTutorialLevelCompleted,
	iMainTutoRewardCompleted,
	iScarfTutorialCompleted
}
