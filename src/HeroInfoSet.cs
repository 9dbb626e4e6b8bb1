/*
 * A persistent singleton that parses the static tables in Awake and serves lookups over them. It
 * keeps only hero level tables whose CanUse is true and sorts them by ID. When PLATFORM_TYPE is 1,
 * it reads descriptions and scarves from the inspector assets; otherwise it loads them from
 * Resources by name. It then parses achievements and daily tasks. Lookups scan the lists in order
 * and return the first match or null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class HeroInfoSet : Singleton<HeroInfoSet>
{
	public List<TextAsset> LevelData;
	
	public TextAsset DescriptionData;
	private List<HeroDesData> lsHeroDes;
	private HeroDescription herodes;

	public TextAsset ScarfInfoData;
	private ScarfData scarfdata;   //伙伴描述数据解析
	private List<ScarfRecord> lsScarfRecord;  //单一条描述数据
	
	public TextAsset AchieveData;
	private twAchieveData achievedata;
	public List<twAchieveRecord> lsAchieveRecord;
	public List<Achievement> lsAchievement;

	public TextAsset DailyTasksData;
	[HideInInspector]
	private DailyTasks dailytasks;

	/// <summary>
	/// Counts only heroes that passed validation.
	/// </summary>
	public int HeroCounts
	{
		get
		{
			return(lsHeroData.Count);
		}
	}

	public int ScarfCount
	{
		get
		{
			return (lsScarfRecord.Count);
		}
	}

	private List< HeroData> lsHeroData = new List<HeroData>();
	 	
	HeroInfoSet.HeroLevelCmpare levelcompare = new HeroInfoSet.HeroLevelCmpare();
	
	/// <summary>
	/// Sorts by ascending ID, so GetHeroDataByIndex walks heroes in ID order.
	/// </summary>
	public class HeroLevelCmpare:IComparer<HeroData>
	{
		public int Compare(HeroData x, HeroData y)
		{
			if (x.ID > y.ID)
			{
				return(1);
			}else if (x.ID < y.ID)
			{
				return(-1);
			}else
			{
				return(0);
			}
		}
	}
	
	void Awake()
	{
		SetAsPersistant();

		for (int i=0,count = LevelData.Count;i<count;i++)
		{
			// Each asset holds one hero's level table; invalid tables are dropped without notice.
			HeroData data = new HeroData(LevelData[i].text);
			if (data.CanUse)
			{
				lsHeroData.Add(data);
			}
		}
		lsHeroData.Sort(levelcompare);
		if(_gVariable.PLATFORM_TYPE == 1)
		{
			herodes = new HeroDescription(DescriptionData.text);
		}
		else //Android版
		{
			// On this path, DescriptionData is never read.
			TextAsset temp = (TextAsset)Resources.Load("herodescription_Android_",typeof(TextAsset));
			herodes = new HeroDescription(temp.text);
		}
		lsHeroDes = herodes.GetDesData();

		if (_gVariable.PLATFORM_TYPE == 1)
		{
			scarfdata = new ScarfData(this.ScarfInfoData.text);
		}
		else //Android版
		{
			TextAsset temp = (TextAsset)Resources.Load("scarf_Android_", typeof(TextAsset));
			scarfdata = new ScarfData(temp.text);
		}
		lsScarfRecord = scarfdata.GetScarfData();

		achievedata = new twAchieveData(this.AchieveData.text);
		lsAchieveRecord = achievedata.GetAchieveRecords();
		lsAchievement = achievedata.GetAchievements();

		// Daily tasks are parsed into the DailyTasks singleton rather than stored here.
		this.dailytasks = DailyTasks.instance;
		this.dailytasks.ParseJson(this.DailyTasksData.text);
	}
	
	void Start()
	{
	}
	
	public HeroData GetHeroData(int id)
	{
		int count = lsHeroData.Count;
		for(int i=0;i<count;i++)
		{
			if (lsHeroData[i].ID == id)
			{
				return (lsHeroData[i]);
			}
		}
		return (null);
	}
	
	public HeroData GetHeroData(string name)
	{
		int count = lsHeroData.Count;
		for (int i=0;i<count;i++)
		{
			if (lsHeroData[i].Name.Equals(name))
			{
				return(lsHeroData[i]);
			}
		}
		return (null);
	}
	
	/// <summary>
	/// An out-of-range index gives null instead of throwing.
	/// </summary>
	public HeroData GetHeroDataByIndex(int iIndex)
	{
		if (iIndex < 0 || iIndex >= lsHeroData.Count)
		{
			return(null);
		}
		return(lsHeroData[iIndex]);
	}

	public HeroDesData GetHeroDescription(int id)
	{
		int count = lsHeroDes.Count;
		for(int i=0;i<count;i++)
		{
			if (lsHeroDes[i].ID == id)
			{
				return (lsHeroDes[i]);
			}
		}
		return (null);
		
	}

	public HeroDesData GetHeroDescription(string name)
	{
		int count = lsHeroDes.Count;
		for (int i=0;i<count;i++)
		{
			if (lsHeroDes[i].Name.Equals(name))
			{
				return(lsHeroDes[i]);
			}
		}
		return (null);
	}

	/// <summary>
	/// Returns the parser's own list, so changes made by callers are visible here.
	/// </summary>
	public List<ScarfRecord> GetScarfList()
	{
		return (this.lsScarfRecord);
	}

	public ScarfRecord GetScarfInfo(int id)
	{
		int count = this.lsScarfRecord.Count;
		for (int i = 0; i < count; i ++)
		{
			if (this.lsScarfRecord[i].ID == id)
			{
				return(this.lsScarfRecord[i]);
			}
		}
		return (null);
	}

	public ScarfRecord GetScarfInfo(string name)
	{
		int count = this.lsScarfRecord.Count;
		for (int i = 0; i < count; i ++)
		{
			if (this.lsScarfRecord[i].Name.Equals(name))
			{
				return(this.lsScarfRecord[i]);
			}
		}
		return (null);
	}

	public ScarfRecord GetScarfInfoByIndex(int iIndex)
	{
		if (iIndex >= 0 && iIndex < lsScarfRecord.Count)
		{
			return (lsScarfRecord[iIndex]);
		}
		return (null);
	}
}
