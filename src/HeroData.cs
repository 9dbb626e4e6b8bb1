/*
 * Parses one hero's per-level JSON table, checks that the levels run 0, 1, 2 … with no gaps, and
 * builds running totals for each level. The constructor reads the "LevelDataList" rows into
 * LevelSingleData and sorts them with LevelSingleCompare. It clears CanUse when a row lacks a name
 * or a positive ID, or when the level sequence is broken. Only valid data gets its ID, name and
 * max level recorded, and initLevelAllData then folds the rows with the + operator into
 * LevelAllData totals. GetLevelAllData and GetLevelSingleData look up these two lists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class HeroData
{
	private int m_id;
	/// <summary>
	/// Exposed as CanUse; when false, ID, name and max level stay at their defaults and the totals
	/// list stays empty.
	/// </summary>
	private bool m_blegitimate;
	private int m_imaxlevel;
	private HeroData.LevelSingleData m_LevelData;

	private string m_name = string.Empty;	
					
	private List< HeroData.LevelSingleData> lsLevelSingleData = new List<HeroData.LevelSingleData>();
	/// <summary>
	/// Entry i holds the totals for level 0 through level i.
	/// </summary>
	private List< HeroData.LevelAllData> lsLevelAllData = new List<HeroData.LevelAllData>();
	HeroData.LevelSingleCompare m_sortLevel = new HeroData.LevelSingleCompare();
	HeroData.LevelAllCompare m_sortAll = new HeroData.LevelAllCompare();


	public enum LevelUpCostType
	{
		Cost_type_crystal = 0,
		Cost_type_diamond = 1,
		Cost_type_both = 2,
		iNULL = -1,
	}

	public class LevelSingleData
	{
		public int id;
		public string name = string.Empty;
		public int Level;
		public float SkillCDTime;
		public float SkillDuratnion;
		public int CostNum;
		public VirtualCurrency.CurrencyType costtype = 
			VirtualCurrency.CurrencyType.Unkown;
		public float Magnet_Effect;
		public float Crystal_Effect;
		public float Wand_Effect;
		public float Heart_Effect;
		public float Wudi_Effect;
		public int Heart_LimitPlus;
		public float Score_add;
		public float Crystal_add;
		public float Discount;
	}

	/// <summary>
	/// Running totals over StartLevel..EndLevel, with costs kept per currency so that one range can
	/// need both.
	/// </summary>
	public class LevelAllData
	{
		public int id;
		public string name = string.Empty;
		public int StartLevel;
		public int EndLevel;
		public float SkillCDTime;
		public float SkillDuratnion;
		public int CostNum_Crystal;
		public int CostNum_Diamond;
		public LevelUpCostType costtype = LevelUpCostType.iNULL;
		public float Magnet_Effect;
		public float Crystal_Effect;
		public float Wand_Effect;
		public float Heart_Effect;
		public float Wudi_Effect;
		public int Heart_LimitPlus;
		public float Score_add;
		public float Crystal_add;
		public float Discount;
		
		/// <summary>
		/// Returns a new object and leaves both operands unchanged. A null total accepts only a
		/// level-0 row. A non-null total accepts only the row with Level equal to EndLevel + 1. Any
		/// other pair gives null. Effects, heart cap, score, crystal bonus and discount are summed.
		/// </summary>
		public static LevelAllData operator +(LevelAllData alldata,
		                                       LevelSingleData singledata)
		{
			LevelAllData newalldata = new LevelAllData();
			if (alldata == null && singledata.Level != 0)
			{
				return null;
			}
			if (alldata == null && singledata.Level == 0)
			{
				newalldata.id = singledata.id;
				newalldata.name = string.Copy(singledata.name);
				newalldata.StartLevel = 0;
				newalldata.EndLevel = singledata.Level;
				newalldata.SkillCDTime = singledata.SkillCDTime;
				newalldata.SkillDuratnion = singledata.SkillDuratnion;
				// A row with neither Crystal nor Diamond leaves costtype iNULL and both cost
				// counts at 0.
				if (singledata.costtype == VirtualCurrency.CurrencyType.Crystal)
				{
					newalldata.costtype = LevelUpCostType.Cost_type_crystal;
					newalldata.CostNum_Crystal = singledata.CostNum;
				}else if (singledata.costtype == VirtualCurrency.CurrencyType.Diamond)
				{
					newalldata.costtype = LevelUpCostType.Cost_type_diamond;
					newalldata.CostNum_Diamond = singledata.CostNum;
				}
				newalldata.Magnet_Effect = singledata.Magnet_Effect;
				newalldata.Crystal_Effect = singledata.Crystal_Effect;
				newalldata.Wand_Effect = singledata.Wand_Effect;
				newalldata.Heart_Effect = singledata.Heart_Effect;
				newalldata.Wudi_Effect = singledata.Wudi_Effect;
				newalldata.Heart_LimitPlus = singledata.Heart_LimitPlus;
				newalldata.Score_add = singledata.Score_add;
				newalldata.Crystal_add = singledata.Crystal_add;
				newalldata.Discount = singledata.Discount;
				return newalldata;
			}else if (alldata != null && alldata.EndLevel == (singledata.Level - 1))
			{
				newalldata.id = alldata.id;
				newalldata.name = string.Copy(alldata.name);
				newalldata.StartLevel = alldata.StartLevel;
				newalldata.EndLevel = singledata.Level;
				// The shorter of two positive cooldowns wins, otherwise the larger, so a zero
				// never wins: 8 and 6 give 6, and 0 and 6 give 6.
				if (alldata.SkillCDTime > 0 && singledata.SkillCDTime > 0)
				{
					newalldata.SkillCDTime = Mathf.Min(alldata.SkillCDTime, singledata.SkillCDTime);
				}else
				{
					newalldata.SkillCDTime = Mathf.Max(alldata.SkillCDTime, singledata.SkillCDTime);
				}
				newalldata.SkillDuratnion = Mathf.Max(alldata.SkillDuratnion, singledata.SkillDuratnion);
				newalldata.CostNum_Crystal = alldata.CostNum_Crystal;
				newalldata.CostNum_Diamond = alldata.CostNum_Diamond;
				if (singledata.costtype == VirtualCurrency.CurrencyType.Crystal)
				{
					newalldata.CostNum_Crystal = alldata.CostNum_Crystal+singledata.CostNum;
				}
				if (singledata.costtype == VirtualCurrency.CurrencyType.Diamond)
				{
					newalldata.CostNum_Diamond = alldata.CostNum_Diamond+singledata.CostNum;
				}
				// Cost type follows the totals, not the row: 100 crystal at level 0 plus 5 diamond
				// at level 1 gives Cost_type_both. If both totals are zero, it stays iNULL.
				if (newalldata.CostNum_Crystal > 0 && newalldata.CostNum_Diamond > 0)
				{
					newalldata.costtype = LevelUpCostType.Cost_type_both;
				}else 
				{
					if (newalldata.CostNum_Crystal > 0)
					{
						newalldata.costtype = LevelUpCostType.Cost_type_crystal;
					}
					if (newalldata.CostNum_Diamond > 0)
					{
						newalldata.costtype = LevelUpCostType.Cost_type_diamond;
					}
				}
				newalldata.Magnet_Effect = alldata.Magnet_Effect + singledata.Magnet_Effect;
				newalldata.Crystal_Effect = alldata.Crystal_Effect + singledata.Crystal_Effect;
				newalldata.Wand_Effect = alldata.Wand_Effect + singledata.Wand_Effect;
				newalldata.Heart_Effect = alldata.Heart_Effect + singledata.Heart_Effect;
				newalldata.Wudi_Effect = alldata.Wudi_Effect + singledata.Wudi_Effect;
				newalldata.Heart_LimitPlus = alldata.Heart_LimitPlus+singledata.Heart_LimitPlus;
				newalldata.Score_add = alldata.Score_add + singledata.Score_add;
				newalldata.Crystal_add = alldata.Crystal_add + singledata.Crystal_add;
				newalldata.Discount = alldata.Discount + singledata.Discount;
				return newalldata;
			}
			return null;
		}
	}
	
	/// <summary>
	/// Ascending Level order, which the constructor's level check relies on.
	/// </summary>
	public class LevelSingleCompare:IComparer<HeroData.LevelSingleData>
	{
		public int Compare(HeroData.LevelSingleData x, HeroData.LevelSingleData y)
		{
			if (x.Level > y.Level)
			{
				return(1);
			}else if (x.Level < y.Level)
			{
				return(-1);
			}else
			{
				return(0);
			}
		}
	}
	
	public class LevelAllCompare:IComparer<HeroData.LevelAllData>
	{
		public int Compare(HeroData.LevelAllData x, HeroData.LevelAllData y)
		{
			if (x.EndLevel > y.EndLevel)
			{
				return(1);
			}else if (x.EndLevel < y.EndLevel)
			{
				return(-1);
			}else
			{
				return(0);
			}
		}
	}

	/// <summary>
	/// Expects every field as a string. A missing or non-numeric field makes int.Parse or
	/// float.Parse throw out of the constructor instead of clearing CanUse.
	/// </summary>
	public HeroData(string textdata)
	{
		lsLevelSingleData.Clear();
		m_blegitimate = true;

		Hashtable Info = twMiniJSON.MiniJSON.jsonDecode(textdata) as Hashtable;
		ArrayList numGroup = Info["LevelDataList"] as ArrayList;
		int i = 0;
		foreach (Hashtable num in numGroup)
		{
			HeroData.LevelSingleData data = new HeroData.LevelSingleData();
			data.id = int.Parse(num["ID"] as string);
			data.name = num["Name"] as string;
			// Stops parsing, but the rows already added stay in the list.
			if (string.IsNullOrEmpty(data.name) || data.id <= 0)
			{
				m_blegitimate = false;
				break;
			}
			data.Level = int.Parse(num["LV"] as string);
			data.SkillCDTime = float.Parse(num["CD_skill"] as string, CultureInfo.InvariantCulture);
			data.SkillDuratnion = float.Parse(num["During_skill"] as string, CultureInfo.InvariantCulture); 
			// The crystal flag is checked first, so a row flagged for both currencies counts as
			// crystal. With neither flag set, CostNum stays 0.
			if (int.Parse(num["Cost_type_crystal"] as string)== 1)
			{
				data.costtype = VirtualCurrency.CurrencyType.Crystal;
				data.CostNum = int.Parse(num["Cost_num"] as string);
			}else if (int.Parse(num["Cost_type_diamond"] as string) == 1)
			{
				data.costtype = VirtualCurrency.CurrencyType.Diamond;
				data.CostNum = int.Parse(num["Cost_num"] as string);
			}
			data.Magnet_Effect = float.Parse(num["Magnet_time"] as string, CultureInfo.InvariantCulture);
			data.Crystal_Effect = float.Parse(num["Crystal"] as string, CultureInfo.InvariantCulture);
			data.Wand_Effect = float.Parse(num["Wand"] as string, CultureInfo.InvariantCulture);
			data.Heart_Effect = float.Parse(num["Heart"] as string, CultureInfo.InvariantCulture);
			data.Heart_LimitPlus = int.Parse(num["Heart_cap"] as string);
			data.Wudi_Effect = float.Parse(num["Invincible_time"] as string, CultureInfo.InvariantCulture);
			string ftemp = num["Score_add"] as string;
			// Percent strings become fractions: the GetStringFloat result is divided by 100, so 15
			// becomes 0.15.
			data.Score_add = _gFunction.GetStringFloat(ftemp) / 100.0f;
			
			ftemp = num["Crystal_add"] as string;
			data.Crystal_add = _gFunction.GetStringFloat(ftemp) / 100.0f;
			ftemp = num["Discount"] as string;
			data.Discount = _gFunction.GetStringFloat(ftemp) / 100.0f;
			
			lsLevelSingleData.Add(data);
			i++;
		}
		
		lsLevelSingleData.Sort(m_sortLevel);
		//判断lv是否正确
		int count = lsLevelSingleData.Count;
		// Index i must hold Level i. For example, 0,1,3 fails at index 2, and so does the
		// duplicate 0,1,1.
		for (i=0;i<count;i++)
		{
			if (lsLevelSingleData[i].Level != i)
			{
				m_blegitimate = false;
				break;
			}
		}
		// Also rejects an empty table, which the loop cannot catch.
		if (lsLevelSingleData.Count == 0 || lsLevelSingleData[lsLevelSingleData.Count-1].Level != (lsLevelSingleData.Count-1))
		{
			m_blegitimate = false;
		}
		if (m_blegitimate)
		{
			if (m_blegitimate && lsLevelSingleData.Count > 0)
			{
				// The ID and name come from the level-0 row only.
				m_id = lsLevelSingleData[0].id;
				m_name = 	lsLevelSingleData[0].name;
				m_imaxlevel = lsLevelSingleData[lsLevelSingleData.Count-1].Level;
			}
			//初始化AllData
			initLevelAllData();
		}
	}
	public int ID
	{
		get
		{
			return(m_id);
		}
	}
	
	public string Name
	{
		get
		{
			return(m_name);
		}
	}
	
	public bool CanUse
	{
		get 
		{
			return(m_blegitimate);
		}
	} 
	
	public int MaxLevel
	{
		get 
		{
			return(m_imaxlevel);
		}
	} 
	
	/// <summary>
	/// Level 0 returns index 0 without searching, which exists only when CanUse is true. Other
	/// levels return the level-0-based total ending there, or null.
	/// </summary>
	public HeroData.LevelAllData GetLevelAllData(int iLevel)
	{
		if (iLevel == 0)
		{
			return lsLevelAllData[0];
		}
		int count = lsLevelAllData.Count;
		for (int i=0;i<count;i++)
		{
			if (lsLevelAllData[i].StartLevel == 0 && lsLevelAllData[i].EndLevel == iLevel)
			{
				return lsLevelAllData[i];
			}
		}
		return null;
	}
	
	public HeroData.LevelSingleData GetLevelSingleData(int iLevel)
	{
		int count = lsLevelSingleData.Count;
		for (int i=0;i<count;i++)
		{
			if (lsLevelSingleData[i].Level == iLevel)
			{
				return lsLevelSingleData[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Entry 0 is null plus row 0, and entry i is entry i-1 plus row i. Because the constructor
	/// checks levels first, each step hits the operator's consecutive case.
	/// </summary>
	private void initLevelAllData()
	{
		lsLevelAllData.Clear();
		int count = lsLevelSingleData.Count;
		HeroData.LevelAllData alldata = null;
		for (int i=0;i<count;i++)
		{
			if (i==0)
			{
				// The cast selects the LevelAllData + operator for a null left operand.
				alldata = (HeroData.LevelAllData)null + lsLevelSingleData[i];
			}else
			{
				alldata = lsLevelAllData[i-1] + lsLevelSingleData[i];
			}
			lsLevelAllData.Add(alldata);
		}
		lsLevelAllData.Sort(m_sortAll);
	}
}
