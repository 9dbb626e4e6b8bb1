// Stand-in for the store's billing: every purchase is answered at once, unpaid ("FAILED"), to IAPManager.HandleShowPayResult,
// as the store answers the game; only a test may set AnswerPaid, which answers "SUCCEED".
namespace Services
{
	public static class Billing
	{
		public static bool AnswerPaid;

		public static void BuyProduct(string productId)
		{
			com.unity3d.player.UnityPlayer.UnitySendMessage("IAPManager", "HandleShowPayResult", AnswerPaid ? "SUCCEED" : "FAILED");
		}
	}
}
