using UnityEngine;
using UnityEngine.Advertisements;
using System;

public class UnityAds : BaseAds
{
    ShowOptions options;
    static Action<ShowResult> jf;
    public UnityAds() { }

    public void Init()
    {
#if NOTPCVERSION
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            string id = AdConfiguration.unityAdGameId;
            if (Advertisement.isSupported)
            {
                if (!Advertisement.isInitialized)
                {
                    Advertisement.Initialize(id, false);
                }
            }
            this.options = new ShowOptions
            {
                resultCallback = delegate (ShowResult g)
                {
                    if (g.ToString() == "Finished")
                    {
                        AdsManager.Instance.HandleShowVideoAdResult("Success");
                    }
                    else
                    {
                        AdsManager.Instance.HandleShowVideoAdResult(g.ToString());
                    }
                }
            };
        }
#endif
    }

    public void ShowVideoAds()
    {
#if NOTPCVERSION
        if (Advertisement.isInitialized && Advertisement.IsReady("rewardedVideo"))
        {
            Debug.Log("Unity Ads======>播放视频");
            Advertisement.Show("rewardedVideo", this.options);
        }
        else
        {
            Debug.Log("Unity Ads======>视频还没有准备好");
            AdsManager.Instance.HandleShowVideoAdResult("Failed");
        }
#endif
    }

    public void ShowInterstitial()
    {
        Debug.Log("Unity Ads No Interstitial");
        AdsManager.Instance.HandleInterstitialClose("Failed");
    }
}
