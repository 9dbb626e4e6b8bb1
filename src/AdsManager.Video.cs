using System;
using UnityEngine;

/// <summary>
/// AdsManager's calls: the rewarded video and the interstitials.
/// The network answers through HandleShowVideoAdResult / HandleInterstitialClose, and the other networks follow
/// in sp_order / cp_order when it fails. On Android the activity holds the networks.
/// </summary>
public partial class AdsManager
{
    /// <summary>
    /// Shows a rewarded video; callBack(true) once it was watched to the end, callBack(false) when no network had one.
    /// </summary>
    public void ShowVideoAd(Action<bool> callBack)
    {
        showResultCallback = callBack;
        spFailedCount = 0;
        _videoTime = Time.realtimeSinceStartup;
        createNewAdsSpListByProbability();
        AdConfiguration.StartCallDisplayAd();
        if (Application.platform == RuntimePlatform.Android)
        {
            SendToAndroid("ShowVideoAd");
        }
        else
        {
            baseSpAds.ShowVideoAds();
        }
    }

    /// <summary>
    /// Shows an interstitial when the ad switches allow one (cpType not 0), the player is past the new-user protection,
    /// and the screen's odds (one in N) draw it; callBack runs once it is closed, or at once when none is shown.
    /// </summary>
    public void ShowGeneralInterstitial(Action callBack = null, cpAdsMode showWithCp = cpAdsMode.ShopScreen)
    {
        int odds = cp_ty_probability;
        if (showWithCp == cpAdsMode.PauseScreen)
        {
            odds = cp_zt_probability;
        }
        else if (showWithCp == cpAdsMode.EndScreen)
        {
            odds = cp_js_probability;
        }
        if (cpType == 0 || isNewUser || odds <= 0 || UnityEngine.Random.Range(0, odds) != 0)
        {
            if (callBack != null)
            {
                callBack();
            }
            return;
        }
        showInterstitialCallback = callBack;
        createNewAdsCpListByProbability();
        if (Application.platform == RuntimePlatform.Android)
        {
            cpFailedCount = 0;
            SendToAndroid("ShowInterstitial");
        }
        else
        {
            ShowInterstitial(callBack, showWithCp.ToString());
        }
    }

    private static void SendToAndroid(string methodName)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call(methodName);
    }
}
