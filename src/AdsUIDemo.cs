using UnityEngine;

/// <summary>
/// Button handlers that request a rewarded video and an end-screen interstitial through the
/// AdsManager singleton, ignoring the results.
/// </summary>
public class AdsUIDemo : MonoBehaviour
{
    public void btnShowAdVideo()
    {
        AdsManager.Instance.ShowVideoAd(HandleShowVideoResult);
    }

    private void HandleShowVideoResult(bool result)
    {
    }

    public void btnShowAdInterstitial()
    {
        AdsManager.Instance.ShowGeneralInterstitial(null, cpAdsMode.EndScreen);
    }
}
