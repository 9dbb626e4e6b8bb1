// The key tutorials (twUICanvasToutorial); each is saved done under its name.
public enum ToutorialTriggerKey
{
	iNULL,
	iScarfBtn,
	iScarfView,
	iPlaybtn,
	iUpgradeHeroBtn,
	iFirstMeetCurrencyChest,
	iFirstMeetItemChest
}
