/*
 * Decodes a JSON "DataList" array into ScarfRecord entries in file order. GetScarfData returns the
 * internal list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class ScarfData {

	private List<ScarfRecord> m_lsscarf = new List<ScarfRecord>();

	public ScarfData(string textdata)
	{
		m_lsscarf.Clear();
		Hashtable Info = twMiniJSON.MiniJSON.jsonDecode(textdata) as Hashtable;
		ArrayList numGroup = Info["DataList"] as ArrayList;
		int i = 0;
		foreach (Hashtable num in numGroup)
		{
			ScarfRecord data = new ScarfRecord();
			data.ID = int.Parse(num["ID"] as string);
			data.Name = num["Name"] as string;
			data.Description = num["Description"] as string;
			data.IconName = num["Icon_resources"] as string;
			// Crystal, diamond, stone and RMB are checked in that order, and each positive value
			// overrides the earlier ones. So RMB takes priority, and if none is positive the scarf
			// stays FREE.
			data.costtype = VirtualCurrency.CurrencyType.FREE;
			int tint = 0;
			tint = int.Parse(num["Cost_crystal"] as string);
			if (tint > 0)
			{
				data.costtype = VirtualCurrency.CurrencyType.Crystal;
				data.costNum = tint;
			}
			
			tint = int.Parse(num["Cost_diamond"] as string);
			if (tint > 0)
			{
				data.costtype = VirtualCurrency.CurrencyType.Diamond;
				data.costNum = tint;
			}
			
			tint = int.Parse(num["Cost_stone"] as string);
			if (tint > 0)
			{
				data.costtype = VirtualCurrency.CurrencyType.SoulStone;
				data.costNum = tint; 
			}
			
			tint = int.Parse(num["Cost_RMB"] as string);
			if (tint > 0)
			{
				data.costtype = VirtualCurrency.CurrencyType.RMB;
				data.costNum = tint; 
			}

			data.Magnet_time = float.Parse(num["Magnet_time"] as string, CultureInfo.InvariantCulture);
			// These fields are parsed as integers, so a decimal string makes int.Parse throw.
			data.Crystal_Effect = int.Parse(num["Crystal"] as string);
			data.Wand_Effect = int.Parse(num["Wand"] as string);
			data.Heard_LimitPlus = int.Parse(num["Heart"] as string);
			string ftemp = num["Score_add"] as string;
			// Score and crystal bonuses are scaled from percent to fraction (20 becomes 0.2).
			// Discount is stored as written.
			data.Score_Add = _gFunction.GetStringFloat(ftemp)/100.0f;

			ftemp = num["Crystal_add"] as string;
			data.Crystal_Add = _gFunction.GetStringFloat(ftemp)/100.0f;
			data.Discount = float.Parse(num["Discount"] as string, CultureInfo.InvariantCulture); 
			data.Fate_Hero = num["Fate_hero"] as string;
			data.Fate_Attr = num["Fate_attr"] as string;
			// Not read from the data.
			data.Fate_Num = 0;
			m_lsscarf.Add(data);
			i++;
		}
	}

	public List<ScarfRecord> GetScarfData()
	{
		return (m_lsscarf);
	}

}
