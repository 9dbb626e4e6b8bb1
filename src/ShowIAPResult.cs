// The billing's answer, parsed by name in IAPManager.HandleShowPayResult: SUCCEED delivers the goods (twIAPManager),
// OK marks the player as a paying user (IAPManager), FAILED is a purchase not paid.
public enum ShowIAPResult
{
	OK,
	SUCCEED,
	FAILED,
}
