// What a purchase through twIAPManager ends with.
public enum PurchasRetCode
{
	iSuccess,
	iFailed,
	iNotEnoughMoney,
	iUnknown,
}
