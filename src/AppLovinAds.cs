using System.Runtime.InteropServices;
using UnityEngine;

public class AppLovinAds : BaseAds
{
    [DllImport("__Internal")]
    private static extern void _InitAL();

    [DllImport("__Internal")]
    private static extern void _showALVideoAd();

    [DllImport("__Internal")]
    private static extern void _showALInterstitial();

    public AppLovinAds() { }

    public void Init()
    {
#if NOTPCVERSION
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Debug.LogError("Unity  AppLovin Init");
            _InitAL();
        }
#endif
    }

    public void ShowVideoAds()
    {
#if NOTPCVERSION
        Debug.Log("ShowVideoAds====>AppLovin视频广告接口的调用");
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Debug.LogError("Unity Show  AppLovin Video");
            _showALVideoAd();
        }
#endif
    }

    public void ShowInterstitial()
    {
#if NOTPCVERSION
        Debug.Log("ShowVideoAds====>AppLovin插屏广告接口的调用");
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Debug.LogError("Unity Show  AppLovin Interstitial");
            _showALInterstitial();
        }
#endif
    }
}
