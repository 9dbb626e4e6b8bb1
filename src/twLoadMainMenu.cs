/*
 * Loading-scene controller. Awake allows only portrait rotation and drops quality to level 0, and
 * Start disables multitouch. The first FixedUpdate hides the Android splash screen and starts the
 * loading coroutines. LoadingIxrerexAndoid sets the loading background and hands over to
 * LoadingNext, which animates the progress bar for about a second and then loads the UGUITEST
 * scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

/// <summary>
/// 以前启动界面加载，现在改为纯粹的加载场景
/// </summary>
public class twLoadMainMenu : MonoBehaviour
{
    bool isLoading = false;

    void Awake()
    {
         
        Screen.autorotateToLandscapeLeft = false;
        Screen.autorotateToLandscapeRight = false;
        Screen.autorotateToPortraitUpsideDown = true;
        Screen.autorotateToPortrait = true;
        Screen.orientation = ScreenOrientation.AutoRotation;

        QualitySettings.SetQualityLevel(0);
    }

    void Start()
    {
        Input.multiTouchEnabled = false;
    }


    public void FixedUpdate()
    {
        // isLoading makes this body run on the first physics step only.
        if (!isLoading)
            {
                isLoading = true;
                // A failure in the Java call is logged, and loading still continues.
                try
                {
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                        jo.Call("HideSplash",new object[0]);
                    }
                }
                catch (System.Exception e)
                {
                    Debug.LogError(e.Message+";"+e.StackTrace);
                    
                }
            // Started on every platform, not only Android.
            StartCoroutine(LoadingIxrerexAndoid());
            }
    }
    IEnumerator LoadingIxrerex()
    {
        // This variant shows the other background for 1.5 seconds, then switches to the loading
        // image and continues with LoadingNext.
        Singleton<twUIManager>.Instance.CanvasLoading.SetBackgroundImage(twUICanvasLoading.eLoadingBGTag.iIxreRex);

        yield return new WaitForSeconds(1.5f);

        Singleton<twUIManager>.Instance.CanvasLoading.SetBackgroundImage(twUICanvasLoading.eLoadingBGTag.iLoading);
        StartCoroutine(LoadingNext());
        yield return null;
    }
    //Android 这个类没有加载背景Image，所以不需要过场
    IEnumerator LoadingIxrerexAndoid()
    {
        Singleton<twUIManager>.Instance.CanvasLoading.SetBackgroundImage(twUICanvasLoading.eLoadingBGTag.iLoading);

        StartCoroutine(LoadingNext());
        yield return null;
    }

    IEnumerator LoadingNext()
    {
        Singleton<twUIManager>.Instance.CanvasLoading.SetProgress(0);
        int iCount = 30;
        float step = 1.0f / iCount;            //loading条的等级
        float waitstep = 1.0f / iCount;        //上次步骤加载总共到下次加载的时间，不能等于零
        float progress = 0.0f;
        // Trace: progress is set to 0, 1/30, up to 29/30, with a 1/30 s wait after each step. The
        // bar ends near 0.97, and the scene loads after about one second of scaled time.
        for (int i = 0; i < iCount; i++)
        {
            if (progress > 1)
            {
                progress = 1.0f;
                Singleton<twUIManager>.Instance.CanvasLoading.SetProgress(progress);
                break;}
            Singleton<twUIManager>.Instance.CanvasLoading.SetProgress(progress);
            yield return new WaitForSeconds(waitstep);
            progress += step;
        }
        SceneManager.LoadScene("UGUITEST");
        yield return null;
    }
}
