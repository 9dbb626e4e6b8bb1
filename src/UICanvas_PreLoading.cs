/*
 * Loading screen shown while the twLoading scene loads. Awake limits rotation to portrait
 * orientations, sets the lowest quality level and picks a random tip. It then starts a coroutine
 * that loads the scene in the background and animates the bar toward its progress. The scene is
 * activated only after the bar reaches full.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class UICanvas_PreLoading : MonoBehaviour
{

    public enum eLoadingBGTag
    {
        iLoading,
        iIxreRex,
    }


    public Image imgBackground;
    public Canvas panelContent;

    public Image ImageProgress;
    public Image ImageBar;

    public Text TextTipsInfo;

    public float width;
    private AsyncOperation m_Aop;

    Dictionary<int, string> myDic;

    Vector2 oriAchorPos = Vector2.zero;
    /// <summary>
    /// Left offset of the bar in anchored units; SetProgress adds the filled width to it.
    /// </summary>
    float ZeroX = 33;
    void Awake()
    {
        Screen.autorotateToLandscapeLeft = false;
        Screen.autorotateToLandscapeRight = false;
        Screen.autorotateToPortraitUpsideDown = true;
        Screen.autorotateToPortrait = true;

        Screen.orientation = ScreenOrientation.AutoRotation;

        QualitySettings.SetQualityLevel(0);
        // Keeps the bar's starting anchored y, which SetProgress reuses while changing only x.
        oriAchorPos = ImageProgress.rectTransform.anchoredPosition;

         
        showTips();
       
        this.SetProgress(0.0f);
        StartCoroutine(LoadingSceneProc());
    }


    void showTips()
    {
        myDic = new Dictionary<int, string>();
        myDic.Add(0, "提示:每日完成10个任务，有额外的惊喜！");
        myDic.Add(1, "提示:得分的高低决定了水晶的收益");
        myDic.Add(2, "提示:游戏中暂停可以查看当前的任务");
        myDic.Add(3, "提示:游戏城堡中的资源奖励越往后越高");
        myDic.Add(4, "提示:角色属性需要得到城堡中的道具奖励才会生效");
        myDic.Add(5, "提示:游戏中的晶石收集得越多，得分也就越高");
        myDic.Add(6, "提示:使用高级货币可以满血复活");

        // The eighth tip is added only on iOS.
        if(Application.platform == RuntimePlatform.IPhonePlayer)
                 myDic.Add(7, "提示:消费任意金额去除插屏广告");

        // Subtracting 0.0001 keeps the floored value below Count: with seven tips, Range(0,
        // 6.9999) floors to 0 through 6, matching the keys.
        int iindex = Mathf.FloorToInt(Random.Range(0f,myDic.Count - 0.0001f));
        string tips = "提示:每日完成10个任务，有额外的惊喜！";
        myDic.TryGetValue(iindex, out tips);
        TextTipsInfo.text = tips;
    }
    public void ShowContent(bool bshow)
    {
        if(bshow)
        {
            this.panelContent.gameObject.SetActive(true);
            showTips();
            this.SetProgress (0.0f);
        }
         else
        {
            this.SetProgress (0.0f);
            this.panelContent.gameObject.SetActive(false);
        }
    }

    void OnDisable()
    {
        this.SetProgress(0.0f);
    }
    public void SetProgress(float fprogress)
    {
        // Values outside 0 to 1 are ignored, so a last step that float rounding pushes past 1.0
        // leaves the bar as it was.
        if (fprogress < 0.0f || fprogress > 1.0f)
            return; 
        
        // Example: width 500 and progress 0.5 give a bar 250 wide at x 283.
        float progresswidth = width * fprogress;
        oriAchorPos.x = ZeroX+progresswidth;
        ImageProgress.rectTransform.sizeDelta = new Vector2(progresswidth, ImageProgress.rectTransform.sizeDelta.y);
        ImageProgress.rectTransform.anchoredPosition = oriAchorPos;
    }

    IEnumerator LoadingSceneProc()
    {
       
        float displayProgress = 0.0f;
        float toProgress = 0.0f;

        m_Aop = Application.LoadLevelAsync("twLoading");
        // With activation held back, Unity's reported progress stops at 0.9, hence the threshold
        // below; the bar then ramps to full before activation is released.
        m_Aop.allowSceneActivation = false;

        while (m_Aop.progress < 0.9f)
        {
            toProgress = m_Aop.progress;
            while (displayProgress < toProgress)
            {
                // The shown value climbs 0.01 per frame, so a full bar takes at least a hundred
                // frames.
                displayProgress += 0.01f;
                SetProgress(displayProgress);

                yield return new WaitForEndOfFrame();
            }
            yield return null;
        }

        toProgress = 1.0f;
        while (displayProgress < toProgress)
        {
            displayProgress += 0.01f;
            SetProgress(displayProgress);

            yield return new WaitForEndOfFrame();
        }

        m_Aop.allowSceneActivation = true;
    }
}
