/*
 * Opens and closes UI canvases in the animation style chosen by each canvas's FadeType: instant
 * activation, a per-graphic alpha tween, or a scale pop. The public CanvasFadeIn and CanvasFadeOut
 * only dispatch. Each helper calls the canvas's before-fade hook, changes its active state, and
 * finally calls a completion hook and the optional callback. Scale tweens run on the canvas
 * transform as a two-step DOTween sequence. Each step lasts 0.15 s, so a scale open or close takes
 * 0.3 s in all.
 */
using UnityEngine;
using DG.Tweening;
using System;

public static class twUITweener
{
    //动画曲线
    //淡出时间
    const float FADE_DURATION = 0.333f;
    //动画缩放时间
    const float SCALE_DURATION = 0.15f;
    //显示动画大小
    const float SCALE_BIG_SIZE = 1.35f;
    //显示动画用的速度曲线
    const Ease SCALE_EASE_BIG = Ease.InOutBounce;
    //回复用的速度曲线
    const Ease SCALE_EASE_RESUME = Ease.InOutBounce;

    //变小动画
    private static Vector3 vtscale_minsize = new Vector3(0.5f, 0.5f, 0.5f);

    /// <summary>
    /// 淡入打开画面动画
    /// note:GraphicList must be order by the level of rendering,eg:panelListRect[0,1,2,3]
    /// </summary>
    /// <param name="canvas"></param>
    public static void CanvasFadeIn(twUICanvasBase canvas,Action callback=null)
    {
        if (canvas == null)
        {
            return;
        }

        // A FadeType outside these three cases does nothing, so neither the callback nor the
        // completion hook runs.
        switch (canvas.FadeType)
        {
            case UIFadeType.iNULL: CanvasFadeInActive(canvas, callback); break;
            case UIFadeType.iTransparent: CanvasFadeInTransparent(canvas,callback); break;
            case UIFadeType.iScale: CanvasFadeInScale(canvas, callback); break;
        }

    }
    /// <summary>
    /// 淡出关闭画面动画
    /// note:GraphicList must be order by the level of rendering,eg:panelListRect[0,1,2,3]
    /// </summary>
    /// <param name="canvas"></param>
    public static void CanvasFadeOut(twUICanvasBase canvas,Action callback=null)
    {
        if (canvas == null)
        {
            return;
        }
        switch (canvas.FadeType)
        {
            case UIFadeType.iNULL: CanvasFadeOutActive(canvas, callback); break;
            case UIFadeType.iTransparent: CanvasFadeOutTransparent(canvas, callback); break;
            case UIFadeType.iScale: CanvasFadeOutScale(canvas, callback); break;
        }

    }
    #region 子功能

    #region 渐变方式淡出
    /// <summary>
    /// note:GraphicList must be order by the level of rendering,eg:panelListRect[0,1,2,3]
    /// </summary>
    /// <param name="canvas"></param>
    /// <param name="callback"></param>
    private static void CanvasFadeInTransparent(twUICanvasBase canvas,Action callback=null)
    {
        if (canvas == null)
        {
            return;
        }
        //动画开始前的初期化调用
        canvas.BeforeFadeIn();
        //0、设置Active状态
        if (!canvas.gameObject.activeSelf)
        {
            canvas.gameObject.SetActive(true);
        }

        // Only the last graphic's tween gets the completion handler, so it fires once. With an
        // empty GraphicList no tween starts and the handler never fires.
        var i = 0;
        //1、全部图像，用渐变动画
        canvas.GraphicList.ForEach(gc =>
        {
            //最后一个的时候报调用动画完成Compleete
            if (i >= canvas.GraphicList.Count - 1)
            {
                gc.DOFade(1f, FADE_DURATION).Play().OnComplete(() =>
                {
                    if (callback != null)
                    {
                        callback();
                    }
                    canvas.OnFadeInCompleted();
                });
            }
            else
            {
                gc.DOFade(1f, FADE_DURATION).Play();
            }
            i++;
        });
    }

    /// <summary>
    /// note:GraphicList must be order by the level of rendering,eg:panelListRect[0,1,2,3]
    /// </summary>
    /// <param name="canvas"></param>
    /// <param name="callback"></param>
    private static void CanvasFadeOutTransparent(twUICanvasBase canvas,Action callback=null)
    {
        if (canvas == null)
        {
            return;
        }

        //动画开始前的初期化调用
        canvas.BeforeFadeOut();

        //0、设置Active状态
        if (!canvas.gameObject.activeSelf)
        {
            canvas.gameObject.SetActive(true);
        }

        var i = 0;

        canvas.GraphicList.ForEach(gc =>
        {

            if (i >= canvas.GraphicList.Count - 1)
            {
                gc.DOFade(0f, FADE_DURATION).Play().OnComplete(() =>
                {
                    if (callback != null)
                    {
                        callback();
                    }
                    canvas.OnFadeOutCompleted();
                    canvas.gameObject.SetActive(false);
                });
            }
            else
            {
                gc.DOFade(0f, FADE_DURATION).Play();
            }
            i++;
        });
    }
    #endregion
    #region Active方式淡出
    private static void CanvasFadeInActive(twUICanvasBase canvas, Action callback = null)
    {
        if (canvas == null)
        {
            return;
        }

        canvas.BeforeFadeIn();

        #region 子功能，用画面能否选中来区分
        // Active mode has no animation: the raycaster is enabled and the object activated, then
        // the callback runs before OnFadeInCompleted, all within this call.
        canvas.graphicraycast.enabled = true;
        #endregion
        //0、设置Active状态
        canvas.gameObject.SetActive(true);
        if (callback != null)
        {
            callback();
        }
        canvas.OnFadeInCompleted();
    }

    private static void CanvasFadeOutActive(twUICanvasBase canvas, Action callback = null)
    {
        if (canvas == null)
        {
            return;
        }

        canvas.BeforeFadeOut();

        #region 子功能，用画面能否选中来区分
        // Disabling the raycaster as well as the object stops the canvas from taking input; the
        // callback again runs before the completion hook.
        canvas.graphicraycast.enabled = false;
        #endregion

        //0、设置Active状态
        canvas.gameObject.SetActive(false);
        if (callback != null)
        {
            callback();
        }
        canvas.OnFadeOutCompleted();


    }
    #endregion
    #region 缩放方式淡出
    /// <summary>
    /// note:GraphicList must be order by the level of rendering,eg:panelListRect[0,1,2,3]
    /// </summary>
    /// <param name="canvas"></param>
    /// <param name="callback"></param>
    private static void CanvasFadeInScale(twUICanvasBase canvas,Action callback=null)
    {
        if (canvas == null)
        {
            return;
        }
        canvas.OnBeforeFadeIn();
        //最初把大小弄成最小
        canvas.transform.localScale = vtscale_minsize;
        //开启UI
        canvas.gameObject.SetActive(true);

        // Opening starts at scale 0.5, overshoots to 1.35 and settles at 1, with InOutBounce
        // easing on both steps.
        Sequence sq = DOTween.Sequence();
        sq.Append(canvas.transform.DOScale(SCALE_BIG_SIZE, SCALE_DURATION).SetEase(SCALE_EASE_BIG));
        sq.Append(canvas.transform.DOScale(1f, SCALE_DURATION).SetEase(SCALE_EASE_RESUME));

        //淡出到指定大小之后的调用	
        sq.SetAutoKill(true).Play().OnComplete(() =>
        {
            // Here the completion hook runs before the callback, the reverse of the active mode.
            canvas.OnFadeInCompleted();
            if (callback != null)
            {
                callback();
            }
        }
        );
    }
    /// <summary>
    /// note:GraphicList must be order by the level of rendering,eg:panelListRect[0,1,2,3]
    /// </summary>
    /// <param name="canvas"></param>
    /// <param name="callback"></param>
    private static void CanvasFadeOutScale(twUICanvasBase canvas,Action callback=null)
    {
        if (canvas == null)
        {
            return;
        }

        //动画开始前的初期化调用
        canvas.BeforeFadeOut();
        //开启UI
        canvas.gameObject.SetActive(true);

        // The canvas is made active so the closing tween can be seen, and it is deactivated only
        // when the sequence completes. The sequence goes from the current scale up to 1.35, then
        // down to 0.5, where the scale is left.
        Sequence sq = DOTween.Sequence();

        sq.Append(canvas.transform.DOScale(SCALE_BIG_SIZE, SCALE_DURATION).SetEase(SCALE_EASE_BIG));
        sq.Append(canvas.transform.DOScale(vtscale_minsize.x, SCALE_DURATION).SetEase(SCALE_EASE_RESUME));

        sq.SetAutoKill(true).Play().OnComplete(() =>
        {
            canvas.OnFadeOutCompleted();
            // Deactivation happens before the callback, so the callback sees the canvas inactive.
            canvas.gameObject.SetActive(false);
            if (callback != null)
            {
                callback();
            }
        }
        );
    }
    #endregion
    #endregion
}
