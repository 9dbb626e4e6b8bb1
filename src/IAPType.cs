// The store IAPManager.Init binds to.
public enum IAPType
{
	IOS,
	ANDROID,
}
