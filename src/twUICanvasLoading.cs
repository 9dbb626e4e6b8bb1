/*
 * Drives a loading screen with two backgrounds. SetBackgroundImage chooses the sprite and whether
 * the content panel (tip text and progress bar) is shown. ShowContent picks a random tip and
 * resets the bar. SetProgress sizes ImageProgress and shifts it by the same amount. OnInitComplete
 * must run first, because it caches ImageProgress and its starting anchored position, which
 * SetProgress uses.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class twUICanvasLoading : twUICanvasBase
{
    public enum eLoadingBGTag
    {
        iLoading = 0,
        iIxreRex = 1
    };

    public UnityEngine.UI.Image imgBackground;
    public Canvas panelContent;

    private UnityEngine.UI.Image ImageProgress;
    private UnityEngine.UI.Image ImageBar;
    private UnityEngine.UI.Text TextTipsInfo;
    public float width;
    private Vector2 oriAchorPos = Vector2.zero;

    public Sprite spLoading;
    public Sprite spIxrerex;

    /// <summary>
    /// The x of the bar's anchored position when progress is 0.
    /// </summary>
    private float ZeroX = 33;


    // Use this for initialization
    protected override void OnInitComplete()
    {
        base.OnInitComplete();
        dictImage.TryGetValue("ImageProgress", out ImageProgress);
        dictImage.TryGetValue("ImageBar", out ImageBar);
        dictText.TryGetValue("TextTipsInfo", out TextTipsInfo);

        // Only the y of this cached position is kept from the layout, because SetProgress
        // overwrites x on every call.
        oriAchorPos = ImageProgress.rectTransform.anchoredPosition;
    }

   Dictionary<int, string> myDic = null;

    void showTips()
    {
        // The dictionary is rebuilt on each call, with keys 0 to 7 (eight tips). Only key 7
        // depends on the platform.
        myDic = new Dictionary<int, string>();
        myDic.Add(0, "提示:每日完成10个任务，有额外的惊喜！");
        myDic.Add(1, "提示:得分的高低决定了水晶的收益");
        myDic.Add(2, "提示:游戏中暂停可以查看当前的任务");
        myDic.Add(3, "提示:游戏城堡中的资源奖励越往后越高");
        myDic.Add(4, "提示:角色属性需要得到城堡中的道具奖励才会生效");
        myDic.Add(5, "提示:游戏中的晶石收集得越多，得分也就越高");
        myDic.Add(6, "提示:使用高级货币可以满血复活");

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            myDic.Add(7, "提示:消费任意金额去除插屏广告");
        }
        else
        {
            myDic.Add(7, "提示:每日首次奖励翻倍领取消耗减半");
        }

        // The upper bound is Count minus a small amount, so the floored result stays in 0 to 7 and
        // never reaches 8. For example, with 8 tips it calls Range(0, 7.9999), which floors to at
        // most 7.
        int iNumber = Mathf.FloorToInt(UnityEngine.Random.Range(0.0f, ((float)myDic.Count - 0.0001f)));
        string tipstr = "提示:每日完成10个任务，有额外的惊喜！";
        myDic.TryGetValue(iNumber, out tipstr);
        TextTipsInfo.text = tipstr;
    }

    public void SetBackgroundImage(eLoadingBGTag bgtag)
    {
        // These are two independent checks. Any other enum value leaves the background and panel
        // unchanged.
        if (bgtag == eLoadingBGTag.iLoading)
        {
            imgBackground.sprite = spLoading;
            ShowContent(true);
        }

        if (bgtag == eLoadingBGTag.iIxreRex)
        {
            imgBackground.sprite = spIxrerex;
            ShowContent(false);
        }
            
    }

    public void ShowContent(bool bshow)
    {
        if (bshow)
        {
            panelContent.gameObject.SetActive(true);

            // dictText is still null before initialisation completes, and the tip is skipped in
            // that case.
            if (dictText != null)
            {
                showTips();
            }

            SetProgress(0);
        }
        else
        {
            SetProgress(0);
            panelContent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Resetting on disable makes the bar start empty the next time the screen appears.
    /// </summary>
    void OnDisable()
    {
        SetProgress(0);
    }

    public void SetProgress(float fprogress)
    {
        // Values outside 0 to 1 are ignored and leave the bar as it was.
        if (fprogress < 0 || fprogress > 1)
            return;

        // Example: with width 500 and progress 0.4, deltaI is 200. The bar's width becomes 200 and
        // its x becomes 33 + 200 = 233.
        float deltaI = width * fprogress;

        oriAchorPos.x = ZeroX + deltaI;

        ImageProgress.rectTransform.sizeDelta = new Vector2(deltaI, ImageProgress.rectTransform.sizeDelta.y);
        ImageProgress.rectTransform.anchoredPosition = oriAchorPos;
    }
}
