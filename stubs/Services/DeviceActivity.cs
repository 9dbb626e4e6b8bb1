// Stand-in for the game's Android activity (UnityPlayer.currentActivity): the Java methods the game calls on it.
namespace Services
{
	public class DeviceActivity
	{
		// The store's purchase screen (UnityAndroidIAP).
		public void BuyProduct(string productId)
		{
			Billing.BuyProduct(productId);
		}

		// The splash screen over the player: there is none here.
		public void HideSplash()
		{
		}

		// The back key's exit: ends the host's run.
		public void CallAppExit()
		{
			UnityEngine.Application.Quit();
		}

		// The ad networks' rewarded video and interstitial (AdsManager on Android).
		public void ShowVideoAd()
		{
			AdNetworks.ShowVideoAd();
		}

		public void ShowInterstitial()
		{
			AdNetworks.ShowInterstitial();
		}
	}
}
