
/// <summary>
/// The analytics events; the name of each is the event name sent (twAnalyticsManager.AnalyticsEvent).
/// </summary>
public enum twAnalyticsTag
{
	Event,
	AVALUE_1,
	Ads,
	ads,
	BdLevel,
	BdPlayer,
	charactUnlock,
	heroUpgraded,
	shop,
	Click_Highscore,
	Click_HighscoreBackClick,
	Click_HighscoreRetry,
	Impression_Highscore,
	Click_MainScreenByTaskQuiken,
	DailyTaskCompleted,
	iDailytask,
	Task,
	Keys,
	Towngift,
	Tutorial,
	KU,
	Pharse2,
	TW_SALES_CASTLES_REACHED,
	ZHANGG,
}
