/*
 * Routes UI navigation commands for the main menu and in-game screens through one switch. Each
 * case fades canvases in or out through twUITweener and records the active canvas in
 * twUIManager.CurrentCanvas. In the main-menu cases it also pushes that canvas onto the main HUD's
 * browse history, so iBrowseHistoryBack can walk back. Most cases then report the move to the
 * static HUD with OnUICommand, and which canvas it receives depends on whether CurrentCanvas was
 * reassigned before or after that call. Some cases rely on each other's side effects, such as the
 * static HUD being faded out when the high-score canvas opens from the end-game screen and faded
 * back in when leaving it.
 */
using UnityEngine;
using SimpleJSON;
using SmartLocalization;

public class twUICmdDispatch
{
    /// <summary>
    /// iBackToMainHud and iBrowseHistoryBack read canvasSend.CanvasTag, so those commands need a
    /// non-null sender; iStartGame tests the sender for null before using it.
    /// </summary>
    public void CanvasCmd(twUICanvasBase canvasSend, twUICmd cmd)
    {
        // The static HUD is looked up by tag and cast, while the main HUD comes straight from
        // twUIManager; both are fetched for every command, even one that uses neither.
        twUICanvasMainStaticHud canvasStaticHud = (twUICanvasMainStaticHud)twUICanvasBase.GetCanvasByTag(twUICanvasTag.MainMenuStaticHud);
        twUICanvasMainHud canvasHud = Singleton<twUIManager>.Instance.MainMenuHud;

        switch (cmd)
        {
            ///////////////////////////////////////
            // Main UI Section
            ///////////////////////////////////////
            #region MainUISection

            // 從UI主頁 -> 顯示英雄
            case twUICmd.iShowGetHero:

                twUITweener.CanvasFadeIn(twUICanvasBase.GetCanvasByTag(twUICanvasTag.GetHero));
                twUITweener.CanvasFadeOut(canvasHud);

                // CurrentCanvas is set before AddBrowseHistory and OnUICommand because both read
                // it, so the history and the static HUD see the newly opened canvas.
                Singleton<twUIManager>.Instance.CurrentCanvas = twUICanvasBase.GetCanvasByTag(twUICanvasTag.GetHero);
                canvasHud.AddBrowseHistory(Singleton<twUIManager>.Instance.CurrentCanvas);

              
                canvasStaticHud.OnUICommand(Singleton<twUIManager>.Instance.CurrentCanvas, cmd);
                break;

            // 從英雄封面 or 英雄圍巾圖鑑 -> 返回UI主頁
            case twUICmd.iBackToMainHud:

                // Going home discards the whole browse history instead of stepping back through
                // it.
                canvasHud.ClearBrowseHistory();
                twUITweener.CanvasFadeOut(Singleton<twUIManager>.Instance.CurrentCanvas);
                // Coming from the high-score canvas, the static HUD is brought back as well, since
                // iShowHighscore fades it out when opened from the end-game screen.
                if (canvasSend.CanvasTag == twUICanvasTag.HighScore)
                {
                    twUITweener.CanvasFadeIn(canvasStaticHud);
                }
                twUITweener.CanvasFadeIn(canvasHud);
                // Unlike the opening cases, the static HUD is notified before CurrentCanvas is
                // reset, so it receives the canvas being left, not the main HUD.
                canvasStaticHud.OnUICommand(Singleton<twUIManager>.Instance.CurrentCanvas, cmd);

                Singleton<twUIManager>.Instance.CurrentCanvas = canvasHud;

                break;

            //從當前UI頁面 -> 歷史紀錄的上一頁 (往回)
            case twUICmd.iBrowseHistoryBack:
                // CurrentCanvas can be null here, because the branch below sets it to null after
                // history runs back to the main HUD.
                if (Singleton<twUIManager>.Instance.CurrentCanvas != null)
                {
                    twUITweener.CanvasFadeOut(Singleton<twUIManager>.Instance.CurrentCanvas);
                }

                // Getting the main HUD back from BrowseHistoryBack counts as the end of the
                // history: the list is cleared and CurrentCanvas becomes null rather than pointing
                // at the HUD.
                if (canvasHud.BrowseHistoryBack() == canvasHud)
                {
                    canvasHud.ClearBrowseHistory();
                    // Only a high-score sender fades the two HUDs back in on this path.
                    if (canvasSend.CanvasTag == twUICanvasTag.HighScore)
                    {
                        twUITweener.CanvasFadeIn(canvasStaticHud);
                        twUITweener.CanvasFadeIn(Singleton<twUIManager>.Instance.MainMenuHud);
                    }
                    canvasStaticHud.OnUICommand(Singleton<twUIManager>.Instance.CurrentCanvas, cmd);
                    Singleton<twUIManager>.Instance.CurrentCanvas = null;
                }
                else
                {
                    // Otherwise, whatever CurrentCanvas holds after the history step is faded in
                    // and reported to the static HUD.
                    twUITweener.CanvasFadeIn(Singleton<twUIManager>.Instance.CurrentCanvas);
                    canvasStaticHud.OnUICommand(Singleton<twUIManager>.Instance.CurrentCanvas, cmd);
                }
                break;

            // 升級英雄 或 檢視所有升級狀態
            case twUICmd.iUpgradeHero:
                twUITweener.CanvasFadeIn(twUICanvasBase.GetCanvasByTag(twUICanvasTag.HeroUpgrade));
                twUITweener.CanvasFadeOut(canvasHud);

                Singleton<twUIManager>.Instance.CurrentCanvas = twUICanvasBase.GetCanvasByTag(twUICanvasTag.HeroUpgrade);
                canvasHud.AddBrowseHistory(Singleton<twUIManager>.Instance.CurrentCanvas);

                canvasStaticHud.OnUICommand(Singleton<twUIManager>.Instance.CurrentCanvas, cmd);
                break;

            // 檢視所有圍巾獨有狀態
            case twUICmd.iGetScarf:
                // The scarf canvas is opened without a browse-history entry or a static-HUD
                // notice, so history-back navigation never returns to it; iScarfBackToMainHud
                // closes it.
                twUITweener.CanvasFadeIn(twUICanvasBase.GetCanvasByTag(twUICanvasTag.ShowScarf));

                Singleton<twUIManager>.Instance.CurrentCanvas = twUICanvasBase.GetCanvasByTag(twUICanvasTag.ShowScarf);
                twUITweener.CanvasFadeOut(canvasHud);

                break;

            // 從所有英雄圍巾獨有狀態 -> 回UI主頁
            case twUICmd.iScarfBackToMainHud:
                // The static HUD is notified while CurrentCanvas still holds the scarf canvas; the
                // reassignment comes after.
                twUITweener.CanvasFadeOut(Singleton<twUIManager>.Instance.CurrentCanvas);
                canvasStaticHud.OnUICommand(Singleton<twUIManager>.Instance.CurrentCanvas, cmd);
                Singleton<twUIManager>.Instance.CurrentCanvas = canvasHud;

                twUITweener.CanvasFadeIn(canvasStaticHud);
                twUITweener.CanvasFadeIn(canvasHud);

                break;

            // 從UI主頁 -> 任務詳細列表 or 成就詳細列表
            case twUICmd.iShowTaskNAhievement:
                // Re-sending this command from the task canvas itself does nothing, which also
                // keeps a duplicate entry out of the browse history.
                if (canvasSend == twUICanvasBase.GetCanvasByTag(twUICanvasTag.TaskNAchieve)) return;

                // The sender is faded out unless it is the main HUD, which this case fades out a
                // few lines below.
                if (canvasSend != canvasHud)
                {
                    twUITweener.CanvasFadeOut(canvasSend);
                }

                twUITweener.CanvasFadeIn(twUICanvasBase.GetCanvasByTag(twUICanvasTag.TaskNAchieve));

                Singleton<twUIManager>.Instance.CurrentCanvas = twUICanvasBase.GetCanvasByTag(twUICanvasTag.TaskNAchieve);
                canvasHud.AddBrowseHistory(Singleton<twUIManager>.Instance.CurrentCanvas);
                twUITweener.CanvasFadeOut(canvasHud);

                canvasStaticHud.OnUICommand(Singleton<twUIManager>.Instance.CurrentCanvas, cmd);
                break;

            // 從任務詳細列表 or 成就詳細列表 -> 回UI主頁
            case twUICmd.iTaskBackToMainHud:
                twUITweener.CanvasFadeOut(Singleton<twUIManager>.Instance.CurrentCanvas);
                Singleton<twUIManager>.Instance.CurrentCanvas = canvasHud;
                twUITweener.CanvasFadeIn(canvasHud);
                canvasStaticHud.OnUICommand(Singleton<twUIManager>.Instance.CurrentCanvas, cmd);
                break;


            // 從UI主頁 -> 購買商店
            case twUICmd.iShowShop:

                // Same re-entry guard as the task case, so the shop is never pushed onto the
                // history twice in a row.
                if (canvasSend == twUICanvasBase.GetCanvasByTag(twUICanvasTag.ShowShop))
                    return;

                if (canvasSend != canvasHud)
                {
                    twUITweener.CanvasFadeOut(canvasSend);
                }

                // When arriving from the scarf canvas, the static HUD is faded in, as
                // iScarfBackToMainHud also does when leaving that canvas.
                if 
                (
                    canvasSend == twUICanvasBase.GetCanvasByTag(twUICanvasTag.ShowScarf)
                )
                {
                    twUITweener.CanvasFadeIn(canvasStaticHud);
                }

                twUITweener.CanvasFadeIn(twUICanvasBase.GetCanvasByTag(twUICanvasTag.ShowShop));

                Singleton<twUIManager>.Instance.CurrentCanvas = twUICanvasBase.GetCanvasByTag(twUICanvasTag.ShowShop);
                canvasHud.AddBrowseHistory(Singleton<twUIManager>.Instance.CurrentCanvas);
                twUITweener.CanvasFadeOut(canvasHud);

                
                canvasStaticHud.OnUICommand(Singleton<twUIManager>.Instance.CurrentCanvas, cmd);
                break;

            // 從購買商店 -> 回UI主頁
            case twUICmd.iCloseShop:
                // No canvas changes for this command.
                break;

            case twUICmd.iStartGame:
                twUITweener.CanvasFadeOut(Singleton<twUIManager>.Instance.MainMenuHud);
                twUITweener.CanvasFadeOut(Singleton<twUIManager>.Instance.MainStaticHud);
                // The sender is optional for this command and is only faded out when present.
                if (canvasSend != null)
                {
                    twUITweener.CanvasFadeOut(canvasSend);
                }
                twUITweener.CanvasFadeIn(Singleton<twUIManager>.Instance.InGameHud);
                // The in-game HUD is told to stop its high-score highlight before the game manager
                // switches from title to game.
                Singleton<twUIManager>.Instance.InGameHudCallBack(twUICanvasInGameHud.CallBackTag.StopHighScoreGlitter, string.Empty);
                twGameManager.GetGameManager().FromTitleToGame();

                Singleton<twUIManager>.Instance.CurrentCanvas = Singleton<twUIManager>.Instance.InGameHud;
                break;

            case twUICmd.iMainMenuStartGame:
                // Only the two HUDs are faded; CurrentCanvas keeps its previous value.
                twUITweener.CanvasFadeOut(Singleton<twUIManager>.Instance.MainMenuHud);
                twUITweener.CanvasFadeOut(Singleton<twUIManager>.Instance.MainStaticHud);
                break;
            #endregion MainUISection

            ///////////////////////////////////////
            // In Game UI Section
            ///////////////////////////////////////
            #region InGameUI

            // 從主菜單 -> 遊戲中
            case twUICmd.iShowInGameHud:
                // The in-game HUD is switched on directly, without a fade.
                Singleton<twUIManager>.Instance.InGameHud.gameObject.SetActive(true);
                Singleton<twUIManager>.Instance.CurrentCanvas = twUICanvasBase.GetCanvasByTag(twUICanvasTag.InGameHud);
                break;

            // 從遊戲中 -> 顯示暫停圖面
            case twUICmd.iShowPausingScreen:
                // The in-game HUD is switched off at once instead of faded, while the pause canvas
                // fades in.
                Singleton<twUIManager>.Instance.InGameHud.gameObject.SetActive(false);
                twUITweener.CanvasFadeIn(twUICanvasBase.GetCanvasByTag(twUICanvasTag.Pausing));

                Singleton<twUIManager>.Instance.CurrentCanvas = twUICanvasBase.GetCanvasByTag(twUICanvasTag.Pausing);
                break;

            //從遊戲暫停畫面 -> 回到遊戲操作畫面
            case twUICmd.iBackToGameHud:
                // The Resume signal is sent only when the pause canvas is current; the null test
                // matters because iBrowseHistoryBack can leave CurrentCanvas null.
                if 
                (
                    Singleton<twUIManager>.Instance.CurrentCanvas != null &&
                    Singleton<twUIManager>.Instance.CurrentCanvas.CanvasTag == twUICanvasTag.Pausing
                )
                {
                    Singleton<twUIManager>.Instance.CurrentCanvas.OnCommonBoolCallBack("Resume", true);
                }
                twUITweener.CanvasFadeOut(Singleton<twUIManager>.Instance.CurrentCanvas);
                twUITweener.CanvasFadeOut(canvasStaticHud);
                twUITweener.CanvasFadeIn(Singleton<twUIManager>.Instance.InGameHud);

                // 需恢復UI為經歷顯示後的正常狀態
                canvasStaticHud.OnUICommand(Singleton<twUIManager>.Instance.CurrentCanvas, cmd);

                // Set last, so the static-HUD notice above receives the canvas being closed rather
                // than the in-game HUD.
                Singleton<twUIManager>.Instance.CurrentCanvas = Singleton<twUIManager>.Instance.InGameHud;
                break;

            // 從暫停畫面 -> 回到主選單畫面
            case twUICmd.iClosePausingToMainmenu:
                // CurrentCanvas is forced to the pause canvas first, so the fade-out targets it
                // whatever was current before.
                Singleton<twUIManager>.Instance.CurrentCanvas = twUICanvasBase.GetCanvasByTag(twUICanvasTag.Pausing);
                twUITweener.CanvasFadeOut(Singleton<twUIManager>.Instance.CurrentCanvas);
                twGameManager.GetGameManager().FromGameToTitle();

                break;

            // 從遊戲中 -> 顯示死亡圖面
            case twUICmd.iShowDeathScreen:
                twUITweener.CanvasFadeOut(Singleton<twUIManager>.Instance.InGameHud);
                twUITweener.CanvasFadeIn(twUICanvasBase.GetCanvasByTag(twUICanvasTag.EndGame));
                twUITweener.CanvasFadeIn(twUICanvasBase.GetCanvasByTag(twUICanvasTag.MainMenuStaticHud));

                Singleton<twUIManager>.Instance.CurrentCanvas = twUICanvasBase.GetCanvasByTag(twUICanvasTag.EndGame);
                canvasStaticHud.OnUICommand(Singleton<twUIManager>.Instance.CurrentCanvas, cmd);
                break;

            // 從遊戲死亡畫面 -> 切換至高分畫面
            case twUICmd.iShowHighscore:
                // 檢查 高分榜 canvas 是否已經開啟了
                if (Singleton<twUIManager>.Instance.CurrentCanvas == twUICanvasBase.GetCanvasByTag(twUICanvasTag.HighScore))
                {
                    return;
                }

                // 檢查是否由結算畫面發送
                if (canvasSend == twUICanvasBase.GetCanvasByTag(twUICanvasTag.EndGame))
                {
                    // This fade-out is what the HighScore checks in iBackToMainHud and
                    // iBrowseHistoryBack undo when they fade the static HUD back in.
                    twUITweener.CanvasFadeOut(twUICanvasBase.GetCanvasByTag(twUICanvasTag.MainMenuStaticHud));
                }

                // Each opening of the high-score canvas adds one play to the daily-task progress
                // key.
                twDailyTasksManager.Instance.setProgress("_totalPlayTimes", 1, TaskType.INCREMENTATION);

                twUITweener.CanvasFadeOut(Singleton<twUIManager>.Instance.InGameHud);
                // When reached after iShowDeathScreen, CurrentCanvas is the end-game canvas, so
                // this fades it out.
                twUITweener.CanvasFadeOut(Singleton<twUIManager>.Instance.CurrentCanvas);
                twUITweener.CanvasFadeIn(twUICanvasBase.GetCanvasByTag(twUICanvasTag.HighScore));

                Singleton<twUIManager>.Instance.CurrentCanvas = twUICanvasBase.GetCanvasByTag(twUICanvasTag.HighScore);
                break;

            // 關閉高分榜 -> 回到主選單
            case twUICmd.iCloseHighscore:
                // CurrentCanvas is not reassigned here; the game manager's return to title follows
                // the fade-out.
                twUITweener.CanvasFadeOut(Singleton<twUIManager>.Instance.CurrentCanvas);

                twGameManager.GetGameManager().FromGameToTitle();
                break;


            // 每日任務 切換面板
            case twUICmd.iSubTaskPanle:
                // Switching tabs inside the task canvas only updates CurrentCanvas and notifies
                // the static HUD; no canvas is faded.
                Singleton<twUIManager>.Instance.CurrentCanvas = twUICanvasBase.GetCanvasByTag(twUICanvasTag.TaskNAchieve);

                canvasStaticHud.OnUICommand(Singleton<twUIManager>.Instance.CurrentCanvas, cmd);
                break;
            // 成就 切換面板
            case twUICmd.iSubAhievementPanle:
                Singleton<twUIManager>.Instance.CurrentCanvas = twUICanvasBase.GetCanvasByTag(twUICanvasTag.TaskNAchieve);
                canvasStaticHud.OnUICommand(Singleton<twUIManager>.Instance.CurrentCanvas, cmd);
                break;

            // 钻石面板
            case twUICmd.iSubVirtualPackPanel:
                // The shop's sub-panels are handled like the task tabs: no fades, just the current
                // canvas and a static-HUD notice.
                Singleton<twUIManager>.Instance.CurrentCanvas = twUICanvasBase.GetCanvasByTag(twUICanvasTag.ShowShop);
                canvasStaticHud.OnUICommand(Singleton<twUIManager>.Instance.CurrentCanvas, cmd);
                break;

            // 升级面板
            case twUICmd.iSubVirtualUpgradePanel:
                Singleton<twUIManager>.Instance.CurrentCanvas = twUICanvasBase.GetCanvasByTag(twUICanvasTag.ShowShop);
                canvasStaticHud.OnUICommand(Singleton<twUIManager>.Instance.CurrentCanvas, cmd);
                break;

            // 从主菜单 -> 任务debug界面
            case twUICmd.iTaskDebug:
                // The debug canvas is opened without a browse-history entry, unlike the other
                // main-menu screens.
                twUITweener.CanvasFadeOut(Singleton<twUIManager>.Instance.MainMenuHud);
                twUITweener.CanvasFadeIn(twUICanvasBase.GetCanvasByTag(twUICanvasTag.TaskDebug));

                Singleton<twUIManager>.Instance.CurrentCanvas = twUICanvasBase.GetCanvasByTag(twUICanvasTag.TaskDebug);
                canvasStaticHud.OnUICommand(Singleton<twUIManager>.Instance.CurrentCanvas, cmd);
                break;
            #endregion InGameUI

            // Commands not listed above are ignored.
            default:
                break;
        }
    }
    
}
