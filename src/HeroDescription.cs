/*
 * Decodes a JSON "DataList" array into HeroDesData records in file order and returns them through
 * GetDesData. Each record's price is resolved from three string fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeroDescription {
	
	private List<HeroDesData> lsHeroDesData = new List<HeroDesData>();
	
	public HeroDescription(string textdata)
	{
		lsHeroDesData.Clear();
		
		Hashtable Info = twMiniJSON.MiniJSON.jsonDecode(textdata) as Hashtable;
		ArrayList numGroup = Info["DataList"] as ArrayList;
		int i = 0;
		foreach (Hashtable num in numGroup)
		{
			HeroDesData data = new HeroDesData();
			data.ID = int.Parse(num["ID"] as string);
			data.Name = num["Name"] as string;
			data.Description = num["Description"] as string;
			data.SkillID = int.Parse(num["Skill_ID"] as string);

			data.SkillName = num["Skill_name"] as string;
			data.SkillDescription = num["Skill_description"] as string;
			data.roleImage_big = num["roleImage_big"] as string;
			data.roleImage_samll = num["roleImage_samll"] as string;

			// The price starts as FREE. Crystal, diamond and exchange values are checked in that
			// order, and each positive value overwrites the one before. For example, Buy_Crystal
			// 50 with Exchange_num 3 gives SoulStone at a cost of 3.
			data.purchasType = VirtualCurrency.CurrencyType.FREE;
			int tint = 0;
			tint = int.Parse(num["Buy_Crystal"] as string);
			if (tint > 0)
			{
				data.purchasType = VirtualCurrency.CurrencyType.Crystal;
				data.costNum = tint;
			}
			
			tint = int.Parse(num["Buy_diamond"] as string);
			if (tint > 0)
			{
				data.purchasType = VirtualCurrency.CurrencyType.Diamond;
				data.costNum = tint;
			}

			tint = int.Parse(num["Exchange_num"] as string);
			if (tint > 0)
			{
				data.purchasType = VirtualCurrency.CurrencyType.SoulStone;
				data.costNum = tint;
			}
			
			lsHeroDesData.Add(data);
			i++;
		}
	}
	
	/// <summary>
	/// Returns the internal list itself, so callers can change the parsed records.
	/// </summary>
	public List<HeroDesData> GetDesData()
	{
		return (lsHeroDesData);
	}
}
