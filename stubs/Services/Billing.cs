// Stand-in for the store's billing: every purchase is answered at once, unpaid ("FAILED"), to IAPManager.HandleShowPayResult,
// as the store answers the game. Answer is the store's reply to a product id; only a test replaces it.
using System;

namespace Services
{
	public static class Billing
	{
		public static Func<string, string> Answer = productId => "FAILED";

		public static void BuyProduct(string productId)
		{
			com.unity3d.player.UnityPlayer.UnitySendMessage("IAPManager", "HandleShowPayResult", Answer(productId));
		}
	}
}
