// The screen an interstitial is asked from: PauseScreen takes the odds cp_zt_probability, EndScreen cp_js_probability,
// the others cp_ty_probability.
public enum cpAdsMode
{
	ShopScreen,
	TaskScreen,
	ScarfScreen,
	PauseScreen,
	EndScreen,
}
