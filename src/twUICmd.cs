
/// <summary>
/// The commands canvases send to twUIManager.OnCanvasCmd (carried out by twUICmdDispatch).
/// </summary>
public enum twUICmd
{
	iShowGetHero,
	iBackToMainHud,
	iBrowseHistoryBack,
	iUpgradeHero,
	iGetScarf,
	iScarfBackToMainHud,
	iShowTaskNAhievement,
	iTaskBackToMainHud,
	iShowShop,
	iCloseShop,
	iStartGame,
	iMainMenuStartGame,
	iShowInGameHud,
	iShowPausingScreen,
	iBackToGameHud,
	iClosePausingToMainmenu,
	iShowDeathScreen,
	iShowHighscore,
	iCloseHighscore,
	iSubTaskPanle,
	iSubAhievementPanle,
	iSubVirtualPackPanel,
	iSubVirtualUpgradePanel,
	iTaskDebug,
	iCloseNotEnoughMoneyDlg,
}
