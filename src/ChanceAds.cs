using System.Runtime.InteropServices;
using UnityEngine;

public class ChanceAds : BaseAds
{
    [DllImport("__Internal")]
    private static extern void _InitChance();

    [DllImport("__Internal")]
    private static extern void _showChanceVideoAd();

    [DllImport("__Internal")]
    private static extern void _showChanceInterstitial();

    public ChanceAds() { }

    public void Init()
    {
#if NOTPCVERSION
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Debug.LogError("Unity  畅思插 Init");
            _InitChance();
        }
#endif
    }

    public void ShowVideoAds()
    {
#if NOTPCVERSION
        Debug.Log("ShowVideoAds====>畅思视频广告接口的调用");
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Debug.LogError("Unity Show 畅思 Video Ad");
            _showChanceVideoAd();
        }
#endif
    }

    public void ShowInterstitial()
    {
#if NOTPCVERSION
        Debug.Log("ShowVideoAds====>畅思插屏广告接口的调用");
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Debug.LogError("Unity Show  畅思插 Interstitial");
            _showChanceInterstitial();
        }
#endif
    }
}
