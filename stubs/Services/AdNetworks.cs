// Stand-in for the ad networks: an ad is shown at once and answered watched to the end ("Success") to AdsManager's
// HandleShowVideoAdResult / HandleInterstitialClose; with NotReady (env GAME_ADS_NOT_READY=1, or set by the host or a test)
// they answer "Failed", the networks' "not ready".
using System;

namespace Services
{
	public static class AdNetworks
	{
		public static bool NotReady = Environment.GetEnvironmentVariable("GAME_ADS_NOT_READY") == "1";

		public static void ShowVideoAd()
		{
			com.unity3d.player.UnityPlayer.UnitySendMessage("AdsManager", "HandleShowVideoAdResult", NotReady ? "Failed" : "Success");
		}

		public static void ShowInterstitial()
		{
			com.unity3d.player.UnityPlayer.UnitySendMessage("AdsManager", "HandleInterstitialClose", NotReady ? "Failed" : "Success");
		}
	}
}
