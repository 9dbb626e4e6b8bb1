// One ad network (0 = AppLovin, 1 = Unity, 2 = Chance in AdsManager's list): its answers come back through
// AdsManager.HandleShowVideoAdResult and AdsManager.HandleInterstitialClose.
public interface BaseAds
{
	void Init();
	void ShowVideoAds();
	void ShowInterstitial();
}
