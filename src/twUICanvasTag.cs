
/// <summary>
/// The tag of each canvas (twUICanvasBase.CanvasTag), by which twUICanvasBase.GetCanvasByTag finds it.
/// </summary>
public enum twUICanvasTag
{
	NULL = 0,
	MainMenuHud,
	MainMenuStaticHud,
	InGameHud,
	Pausing,
	EndGame,
	HighScore,
	ShowShop,
	ShowScarf,
	GetHero,
	HeroUpgrade,
	TaskNAchieve,
	TaskDebug,
	Toutorial,
	ToutorialGroup,
	Dlg_FastPurchas,
	Dlg_GetCurrencyEffect,
	Dlg_HeroNScarfGetEffect,
	Dlg_MainTutorialReward,
	Dlg_Settings,
	Dlg_Task_Reward,
	Dlg_TutorialLevelCompleted,
	Dlg_UpgradeEffect,
	Dlg_User_Sign,
	Dlg_Waiting,
	Dlg_libaoBjVip,
	Dlg_libaoChaoZhi,
	Dlg_libaoRole,
	Dlg_libaoScarf,
	Dlg_libaoTeHui,
	Dlg_libaoXianShi,
	Dlg_libaoXinShou,
}
