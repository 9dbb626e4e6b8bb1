/*
 * Ends the tutorial level with two choices, which OnInitComplete wires to the replay and exit
 * buttons. Replay logs a retry event, restores touch input, closes the dialog and asks the UI
 * manager to start a game. Exit logs a quit event, adds one play to the daily task, grants 400
 * crystals, and one second later closes the dialog and returns to the title screen. Both paths
 * close through OnBack, which also tells the UI manager to close this popup by its tag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using SmartLocalization;

public class twUIPopupDlgTutorialLevelCompleted : twUICanvasBase
{

    private Button btnReplay;
    private Button btnExit;
    protected override void OnInitComplete()
    {
        base.OnInitComplete();
        //重玩
        InitButtonClick("btnReplay", ref btnReplay, OnReplayClick);
        //退出
        InitButtonClick("btnExit", ref btnExit, OnExit);
    }
    private void OnReplayClick(GameObject go)
    {
        // The handler acts only when the clicked object is this button and the button is enabled.
        if (go == btnReplay.gameObject && btnReplay.enabled)
        {
            //发送统计
            var tag = twAnalyticsTag.Pharse2;
            var param = new Dictionary<string, object>();
            param.Add("TutorialLevel_Retry", "1");
            twAnalyticsManager.AnalyticsEvent(tag, param);

            _gEvent.ChangeTouchModeEnabled(true);
            OnBack();
            Singleton<twUIManager>.instance.OnCanvasCmd(this, twUICmd.iStartGame);
        }
    }
    /// <summary>
    /// Exit runs this with a one-second delay before it restores touch input, closes the dialog and
    /// leaves for the title.
    /// </summary>
    IEnumerator WaitProc()
    {
        yield return new WaitForSeconds(1f);
        _gEvent.ChangeTouchModeEnabled(true);
        OnBack();
        twGameManager.GetGameManager().FromGameToTitle();

        yield return null;
    }
    private void OnExit(GameObject go)
    {
        if (go == btnExit.gameObject && btnExit.enabled)
        {
            //发送统计
            var tag = twAnalyticsTag.Pharse2;
            var param = new Dictionary<string, object>();
            param.Add("TutorialLevel_Quit", "1");
            twAnalyticsManager.AnalyticsEvent(tag, param);

            //成就任务
            twDailyTasksManager.Instance.setProgress("_totalPlayTimes", 1, TaskType.INCREMENTATION, null);
            //奖励
            VirtualCurrency.AddCurrency(VirtualCurrency.CurrencyType.Crystal,400);

            btnExit.enabled = false;
            StartCoroutine(WaitProc());
        }
    }
    void OnDisable()
    {
        if (btnExit != null) btnExit.enabled = true;
    }
    public override void FadeInComplete()
    {
        base.FadeInComplete();

    }
    public override void FadeOutComplete()
    {
        base.FadeOutComplete();
    }
    protected override void OnBack()
    {
        base.OnBack();
        Singleton<twUIManager>.instance.ClosePopupDlg(twUICanvasTag.Dlg_TutorialLevelCompleted, true);
    }

}
