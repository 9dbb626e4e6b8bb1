/*
 * One parsed scarf entry: a price in a single currency, bonuses with percentages stored as
 * fractions, and fate fields.
 */
using UnityEngine;

public class ScarfRecord
{
	public int ID;
	public string Name;
	public string Description;
	public string IconName;
	public float Magnet_time;
	public VirtualCurrency.CurrencyType costtype;
	public int costNum;
	public int Crystal_Effect;
	public int Wand_Effect;
	public int Heard_LimitPlus;
	public float Score_Add;
	public float Crystal_Add;
	public float Discount;
	public string Fate_Hero;
	public string Fate_Attr;
	public float Fate_Num;
}
