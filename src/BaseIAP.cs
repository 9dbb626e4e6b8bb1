// One store's billing (UnityIOSIAP, UnityAndroidIAP): its answer comes back through IAPManager.HandleShowPayResult.
public interface BaseIAP
{
	void Init();
	void ShowPay(string prodouctId);
}
