/*
 * Pause overlay that slides a top and a bottom panel in and out with DOTween. Once it is shown, it
 * lists progress for the first two daily tasks. String keys arriving through OnCmdBoolCallBack
 * trigger show and hide. The bAnimTransition and bShowed flags drop a request while a slide is
 * running or when the overlay is already in the requested state. The home button confirms before
 * leaving the run, and OnBack goes through the same click path.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class twUICanvasPausing : twUICanvasBase
{
    Animator am;

    #region node
    public GameObject TopPanel;
    public GameObject BottomPanel;
    public GameObject BackButton;
    public GameObject SysButton;
    public Text txtTaskInfo1;
    public Text TextTaskInfo2;

    Button btnHome;
    Button btnSettings;
    #endregion
    #region fields

	RectTransform transTop;
	RectTransform transBottom;

    /// <summary>
    /// Both panels use this duration, so they move together and the bottom tween's completion can
    /// stand for both.
    /// </summary>
    const float ANIM_DURATION = 0.33f;
    /// <summary>
    /// bAnimTransition is true from the start of a slide until the bottom tween completes; bShowed
    /// changes only in those completion callbacks.
    /// </summary>
    bool bAnimTransition = false;
    bool bShowed = false;

    /// <summary>
    /// Anchored Y targets for the two panels; ShowScreen uses BottomShowPosLowY instead of
    /// BottomShowPosY when asked for the low layout.
    /// </summary>
    float TopHidePosY = 915f;
    float TopSHowPosY = -406f;
    float BottomHidePosY = -500f;
    float BottomShowPosY = -100f;
    float BottomShowPosLowY = -227f;
    #endregion

    #region framework funcs
    /// <summary>
    /// Ends by sliding the panels out rather than snapping them. For the first ANIM_DURATION
    /// seconds bAnimTransition is true, so show requests in that window are ignored.
    /// </summary>
    protected override void OnInitComplete()
    {
		base.OnInitComplete();
        dictText.TryGetValue("txtTaskInfo1", out txtTaskInfo1);
        dictText.TryGetValue("TextTaskInfo2", out TextTaskInfo2);
        InitButtonClick("btnHome", ref btnHome, OnBackClick);
        InitButtonClick("btnSettings", ref btnSettings, OnSettingsClick);
		OnCommonBoolCallBack = OnCmdBoolCallBack;

		transTop = TopPanel.GetComponent<RectTransform>();
		transBottom = BottomPanel.GetComponent<RectTransform>();
		HideScreen();
    }
    #endregion

    #region event handlers

	void HideScreen()
	{
		bAnimTransition = true;
		// Buttons disappear at the start of a hide but appear only after a show completes, so they
		// are never clickable while a panel is moving.
		BackButton.SetActive(false);
		SysButton.SetActive(false);
		transTop.DOAnchorPosY(TopHidePosY, ANIM_DURATION).Play();

		transBottom.DOAnchorPosY(BottomHidePosY, ANIM_DURATION).Play().OnComplete(
			() =>
			{
				bAnimTransition = false;
				bShowed = false;
			});
	}

    /// <summary>
    /// On confirm: if the tutorial level is complete, the manager is asked for the high-score
    /// screen. Otherwise tutorial progress is reset and the game goes straight to the title. Cancel
    /// does nothing.
    /// </summary>
    void OnBackClick(GameObject go)
    {
        if (go == btnHome.gameObject && btnHome.enabled)
        {
			Singleton<twUIManager>.instance.ShowTips(this, true, "提示", "你确认退出游戏返回主菜单吗?", false, string.Empty, "确认退出", "返回游戏", (bool bOK) =>
			{
				if (bOK)
                {
                    if (twUICanvasTutorialGroups.GetTutorialGroupKeyCompleted(TutorialGroupTriggerKey.iTutorialLevelCompleted))
                        Singleton<twUIManager>.instance.OnCanvasCmd.Invoke(this, twUICmd.iShowHighscore);
                    else
                    {
                        Singleton<twUIManager>.instance.CallCavasAction(twUICanvasTag.ToutorialGroup, "ResetProgress", string.Empty);
                        twGameManager.GetGameManager().FromGameToTitle();
                    }
                }

            }
			);
        }
    }
    void OnSettingsClick(GameObject go)
    {
        if (go == btnSettings.gameObject && btnSettings.enabled)
        {
            Singleton<twUIManager>.Instance.CallCavasAction(twUICanvasTag.Dlg_Settings, "UISettings", 0);
            SoundManager.GetSoundManager().PlayMenuTransition();
        }
    }
    /// <summary>
    /// Clears the task lines on fade-out so earlier progress is not shown before UpdateTaskProgress
    /// runs again.
    /// </summary>
    public override void FadeOutComplete()
    {
        base.FadeOutComplete();

        txtTaskInfo1.text = string.Empty;
        TextTaskInfo2.text = string.Empty;
    }
    public override void FadeInComplete()
    {
		base.FadeInComplete();
    }
    /// <summary>
    /// Reuses the click path by passing btnHome's own object, so the sender check passes but a
    /// disabled btnHome still blocks it.
    /// </summary>
    protected override void OnBack()
    {
        base.OnBack();
        OnBackClick(btnHome.gameObject);
    }
    #endregion
    //显示
	void ShowScreen(bool bLow = false)
	{
		bAnimTransition = true;
        // Example: bLow true moves the bottom panel to -227 instead of -100.
        float yPos = bLow ? BottomShowPosLowY : BottomShowPosY;
        transTop.DOAnchorPosY(TopSHowPosY, ANIM_DURATION).Play();
		transBottom.DOAnchorPosY(yPos, ANIM_DURATION).Play().OnComplete(
			() =>
			{
				BackButton.SetActive(true);
				SysButton.SetActive(true);
				bAnimTransition = false;
				bShowed = true;
				UpdateTaskProgress();
			}
		);
	}

    /// <summary>
    /// Fills at most two lines from the first two records; a third or later record is not shown.
    /// Example: progress 2 of Count 5 appears as the description followed by a colored "2/5". A
    /// null record leaves its line empty; an empty list shows a placeholder in the first line.
    /// </summary>
    void UpdateTaskProgress()
    {
        var list = twDailyTasksManager.Instance.getDailyTasksRecord();

        txtTaskInfo1.text = string.Empty;
        TextTaskInfo2.text = string.Empty;
        if (list.Count >= 1)
        {
            var DailyTasksRecordI = list[0];
            if(DailyTasksRecordI != null)
                txtTaskInfo1.text = DailyTasksRecordI.Description + " <color=#8efe0b> " + DailyTasksRecordI.progress + "/" + DailyTasksRecordI.Count + "</color>";
        }
        
        if (list.Count >= 2)
        {
            var DailyTasksRecordII = list[1];
            if (DailyTasksRecordII != null)
                TextTaskInfo2.text = DailyTasksRecordII.Description + " <color=#8efe0b> " + DailyTasksRecordII.progress + "/" + DailyTasksRecordII.Count + "</color>";
        }

        if (list.Count == 0)
            txtTaskInfo1.text = "暂无任务";
    }

	/// <summary>
	/// "PauseScreenPanelDown" and "PauseScreenPanelDownLow" show the overlay when it is hidden and
	/// idle; "Resume" hides it when it is shown and idle; "PauseScreenBase" takes no action.
	/// </summary>
	void OnCmdBoolCallBack(string key, bool brun)
	{
		if(key.Equals("PauseScreenPanelDown"))
		{
			if(!bAnimTransition && !bShowed)
			{
				ShowScreen(false);
			}
		}
        else if (key.Equals("PauseScreenPanelDownLow"))
        {
            if (!bAnimTransition && !bShowed)
            {
                ShowScreen(true);
            }
        }
        else if (key.Equals("PauseScreenBase"))
        {
            if (!bAnimTransition)
            {

            }
        }
		else if (key.Equals("Resume"))
		{
			if(!bAnimTransition && bShowed)
			{
				HideScreen();
			}
		}
	}
}
