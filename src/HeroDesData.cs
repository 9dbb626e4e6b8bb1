/*
 * One hero's display, skill, image and purchase-price entry.
 */
using UnityEngine;

public class HeroDesData{
	public int ID;
	public string Name;
	public string Description;
	public int SkillID;
	public string SkillName;
	public string SkillDescription;
	public VirtualCurrency.CurrencyType purchasType = VirtualCurrency.CurrencyType.Unkown;
	public int  costNum;
	public string roleImage_big;
	public string roleImage_samll;
}
