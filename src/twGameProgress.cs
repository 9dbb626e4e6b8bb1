/*
 * Stores the player's progress in one DataSaveLoad store, opened lazily from a file in
 * Application.persistentDataPath. Static getters and setters expose heroes, scarves, currencies,
 * item levels, lifetime totals, tutorial flags and raw keys. Most accessors call CheckData first,
 * so the store loads on first use even before the singleton wakes. Awake seeds a new save with
 * starting data and then migrates data written under an older version. Update writes changes back
 * while the last save succeeded, and pausing the app forces a save.
 */
using System;
using System.Collections.Generic;
using com.reign;
using UnityEngine;

public class twGameProgress : Singleton<twGameProgress>
{
    /// <summary>
    /// Shared by every accessor and assigned only by CheckData, and only while it is null.
    /// </summary>
    private static DataSaveLoad m_data;
    /// <summary>
    /// After a failed save, Update stops auto-saving until Save or a pause save succeeds.
    /// </summary>
    static bool m_lastSaveOk = true;
    /// <summary>
    /// Written as InstallVersion for new saves; UpgradeDataFormatVersion compares that key against
    /// older version strings.
    /// </summary>
    static string _currentVersion = "1.2.0 ";

    public twGameProgress()
    {
        
    }

    public static bool Initialized
    {
        // True once the singleton instance exists; most static accessors work without it because
        // they load the store themselves.
        get { return Singleton<twGameProgress>.instance != null; }
    }

    void Awake()
    {
        SetAsPersistant();
        CheckData();

        bool isNewGameProgress = false;
        // InitializeGameProgressData sets this flag, so seeding runs only while the flag is absent
        // or false.
        if (!GetBool("twGameData_initialized"))
        {
            isNewGameProgress = true;
            InitializeGameProgressData();
        }

        // Seeding must come before migration so that a fresh save already carries the current
        // InstallVersion, which is not 1.1.0, and skips the upgrade branch.
        UpgradeDataFormatVersion(isNewGameProgress);
    }

    static void CheckData()
    {
        if (m_data == null)
        {
            // Load runs right after construction, before any accessor reads the store.
            m_data = new DataSaveLoad(Application.persistentDataPath + "/twGameData.dat", true, "SAVE_ENCRYPTION_KEY_PLACEHOLDER");
            m_data.Load();
        }
    }

    /// <summary>
    /// Writes m_data directly, so CheckData must already have run, as Awake ensures. Unlocks hero
    /// 10001, makes it the running hero, and sets and unlocks scarf 10001. The hero unlock also
    /// sends a charactUnlock analytics event.
    /// </summary>
    static public void InitializeGameProgressData()
    {
        m_data.SetBool("twGameData_initialized", true);
        m_data.SetString("InstallVersion", _currentVersion);

        //unlock hero 1
        SetHeroUnlocked(10001, true);
        SetCurrentRunHero(10001);

        //unlock 1.
        SetHeroEquipedScarf(10001);
        SetScarfUnlocked(10001);

        AddCrystal(0);
        AddDiamond(0);
        AddSoulStone(0);
    }

    void UpgradeDataFormatVersion(bool isNewGameProgress = false)
    {
        // A save without InstallVersion reads as "null" and matches no upgrade branch.
        string curVersion = m_data.GetString("InstallVersion", "null");

        // A 1.1.0 save gets all six tutorial group steps marked complete and is restamped as
        // 1.2.0, so this branch runs once per save.
        if (curVersion.Equals("1.1.0"))
        {
            SetTutorialGroupKeyComplete(TutorialGroupTriggerKey.iFirstTaskDoubleReward, true);
            SetTutorialGroupKeyComplete(TutorialGroupTriggerKey.iMainGroupTutorialCompleted, true);
            SetTutorialGroupKeyComplete(TutorialGroupTriggerKey.iMainTutoRewardCompleted, true);
            SetTutorialGroupKeyComplete(TutorialGroupTriggerKey.iFirstTaskRefresh, true);
            SetTutorialGroupKeyComplete(TutorialGroupTriggerKey.iScarfTutorialCompleted, true);
            SetTutorialGroupKeyComplete(TutorialGroupTriggerKey.iTutorialLevelCompleted, true);

            curVersion = "1.2.0";
            m_data.SetString("InstallVersion", curVersion);
        }

    }

    void Update()
    {
        // Saves only when something changed, and stops retrying once a save has failed.
        if (m_data.ChangedSinceLastSave && m_lastSaveOk)
        {
            m_lastSaveOk = m_data.Save();
        }
    }

    /// <summary>
    /// A pause save runs even after a failed save, and its result resets m_lastSaveOk, which can
    /// switch Update saving back on.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            m_lastSaveOk = m_data.Save();
        }
    }

    public static int GetCurrentRunHero()
    {
        CheckData();
        // -1 means no running hero has been stored.
        return m_data.GetInt("CurrentRunHero", -1);
    }

    static public void SetCurrentRunHero(int iHeroID)
    {
        CheckData();
        m_data.SetInt("CurrentRunHero", iHeroID);
    }

    public static int GetCurrentShowHero()
    {
        CheckData();
        return m_data.GetInt("CurrentShowHero", -1);
    }

    static public void SetCurrentShowHero(int iHeroID)
    {
        CheckData();
        m_data.SetInt("CurrentShowHero", iHeroID);
    }

    public static void SetHeroLevel(int iHeroID, int iCurrentLevel)
    {
        CheckData();
        // Each hero has its own level key, and every call also sends a heroUpgraded analytics
        // event, even when the level is unchanged.
        m_data.SetInt("HeroCurrentLevel_" + iHeroID, iCurrentLevel);

        //send data
        twAnalyticsTag tag = twAnalyticsTag.heroUpgraded;
        Dictionary<string, object> dictParam = new Dictionary<string, object>();
        dictParam.Add("HeroCurrentLevel_" + iHeroID, iCurrentLevel);
        twAnalyticsManager.AnalyticsEvent(tag, dictParam);
    }

    public static int GetHeroLevel(int iHeroID)
    {
        CheckData();
        return m_data.GetInt("HeroCurrentLevel_" +iHeroID, 0);
    }

    public static void SetHeroUnlocked(int iHeroID, bool bUnlocked)
    {
        CheckData();
        m_data.SetBool("Hero_Unlocked_"+iHeroID, bUnlocked);

        // Only unlocking reports to analytics; locking writes the flag without an event.
        if (bUnlocked)
        {
            twAnalyticsTag tag = twAnalyticsTag.charactUnlock;
            Dictionary<string, object> dictParam = new Dictionary<string, object>();
            dictParam.Add("Hero_Unlocked", iHeroID);
            twAnalyticsManager.AnalyticsEvent(tag, dictParam);
        }
    }

    public static bool GetHeroUnlocked(int iHeroID)
    {
        CheckData();
        return m_data.GetBool("Hero_Unlocked_" + iHeroID, false);
    }

    public static void SetHeroEquipedScarf(int iScarfID)
    {
        CheckData();
        // The key carries no hero id, so one equipped scarf is stored for all heroes;
        // GetHeroEquipedScarf returns 0 when none is set.
        m_data.SetInt("Hero_EquipedScarf_", iScarfID);
    }

    public static int GetHeroEquipedScarf()
    {
        CheckData();
        return m_data.GetInt("Hero_EquipedScarf_", 0);
    }

    public static void SetScarfUnlocked(int iScarfID)
    {
        CheckData();
        m_data.SetBool("ScarfUnlocked_" + iScarfID, true);
    }

    public static bool GetScarfUnlocked(int iScarfID)
    {
        CheckData();
        return m_data.GetBool("ScarfUnlocked_" + iScarfID, false);
    }

    public static int GetCrystalNum()
    {
        CheckData();
        return m_data.GetInt("CrystalNum", 0);
    }

    public static void AddCrystal(int iAdd)
    {
        CheckData();
        // Zero or negative amounts are ignored, so this cannot be used to subtract.
        if(iAdd <= 0)
        {
            return;
        }
        int iCrystalNum = iAdd + m_data.GetInt("CrystalNum", 0);
        m_data.SetInt("CrystalNum", iCrystalNum);
    }

    public static void ReduceCrystal(int iReduce)
    {
        CheckData();
        if (iReduce <= 0)
        {
            return;
        }
        // A reduction larger than the balance is dropped without a write or any signal; for
        // example, 10 crystals minus 15 gives -5, so the balance stays 10. Callers must check
        // GetCrystalNum first.
        int iCrystalNum = m_data.GetInt("CrystalNum", 0) - iReduce;
        if(iCrystalNum >= 0)
        {
            m_data.SetInt("CrystalNum", iCrystalNum);
        }
    }

    public static int GetDiamondlNum()
    {
        CheckData();
        return m_data.GetInt("DiamondNum", 0);
    }

    public static void AddDiamond(int iAdd)
    {
        CheckData();
        if (iAdd <= 0)
        {
            return;
        }
        int iDiamondNum = iAdd + m_data.GetInt("DiamondNum", 0);
        m_data.SetInt("DiamondNum", iDiamondNum);
    }

    public static void ReduceDiamond(int iReduce)
    {
        CheckData();
        if (iReduce <= 0)
        {
            return;
        }
        // Same rule as ReduceCrystal, and ReduceSoulStone follows it too: a balance is never
        // written below zero.
        int iDiamondNum = m_data.GetInt("DiamondNum", 0) - iReduce;
        if(iDiamondNum >= 0)
        {
            m_data.SetInt("DiamondNum", iDiamondNum);
        }
      
    }

    public static int GetSoulStonelNum()
    {
        CheckData();
        return m_data.GetInt("SoulStoneNum", 0);
    }

    public static void AddSoulStone(int iAdd)
    {
        CheckData();
        if (iAdd <= 0)
        {
            return;
        }
        int iSoulStoneNum = iAdd + m_data.GetInt("SoulStoneNum", 0);
        m_data.SetInt("SoulStoneNum", iSoulStoneNum);
    }

    public static void ReduceSoulStone(int iReduce)
    {
        CheckData();
        if (iReduce <= 0)
        {
            return;
        }
        int iSoulStoneNum = m_data.GetInt("SoulStoneNum", 0) - iReduce;
        if(iSoulStoneNum >= 0)
        {
            m_data.SetInt("SoulStoneNum", iSoulStoneNum);
        }
    }

    /// <summary>
    /// The key is the enum member's name, so it shares one key space with every other stored key.
    /// </summary>
    public static int GetItemsCurrentLevel(ConstPurcahsUnit_Item.ItemTag itemid)
    {
        CheckData();
        if (string.IsNullOrEmpty(itemid.ToString()))
        {
            return 0;
        }
        return m_data.GetInt(itemid.ToString(), 0);
    }

    public static void SetItemsCurrentLevel(ConstPurcahsUnit_Item.ItemTag itemid, int iLevel)
    {
        CheckData();
        m_data.SetInt(itemid.ToString(), iLevel);
    }

    /// <summary>
    /// Like the other lifetime totals, this reads m_data without CheckData, so the store must
    /// already be loaded by Awake or an earlier accessor.
    /// </summary>
    public static int GetTotalGetCrystalNum()
    {
        return m_data.GetInt("TotaGetCrystalNum", 0);
    }

    /// <summary>
    /// Unlike AddCrystal, this adds any amount, including zero or a negative value.
    /// </summary>
    public static void PlusTotalGetCrystalNum(int iPlusNum)
    {
        int tempvalue = m_data.GetInt("TotaGetCrystalNum", 0);
        tempvalue += iPlusNum;
        m_data.SetInt("TotaGetCrystalNum", tempvalue);
    }

    public static void SetTotalGetCrystalNum(int iSetNum)
    {
        m_data.SetInt("TotaGetCrystalNum",iSetNum);
    }

    public static void ResetTotalGetCrystalNum()
    {
        m_data.SetInt("TotaGetCrystalNum", 0);
    }

    public static int GetTotalGetDiamondNum()
    {
        return m_data.GetInt("TotaGetDiamondNum", 0);
    }

    public static void PlusTotalGetDiamondNum(int iPlusNum)
    {
        int tempvalue = m_data.GetInt("TotaGetDiamondNum", 0);
        tempvalue += iPlusNum;
        m_data.SetInt("TotaGetDiamondNum", tempvalue);
    }

    public static void SetTotalGetDiamondNum(int iSetNum)
    {
        m_data.SetInt("TotaGetDiamondNum", iSetNum);
    }

    public static void ResetTotalGetDiamondNum()
    {
        m_data.SetInt("TotaGetDiamondNum", 0);
    }

    public static int GetTotalGetSoulStoneNum()
    {
        return m_data.GetInt("TotaGetSoulStoneNum", 0);
    }

    public static void PlusTotalGetSoulStoneNum(int iPlusNum)
    {
        int tempvalue = m_data.GetInt("TotaGetSoulStoneNum", 0);
        tempvalue += iPlusNum;
        m_data.SetInt("TotaGetSoulStoneNum", tempvalue);
    }

    public static void SetTotalGetSoulStoneNum(int iSetNum)
    {
        m_data.SetInt("TotaGetSoulStoneNum", iSetNum);
    }

    public static void ResetTotalGetSoulStoneNum()
    {
        m_data.SetInt("TotaGetSoulStoneNum", 0);
    }


    public static void SetToutorialActive(bool bactive)
    {
        m_data.SetBool("ToutorialActive", bactive);
    }

    /// <summary>
    /// Defaults to true when unset, so the tutorial runs until it is switched off; like the other
    /// Toutorial accessors, it skips CheckData.
    /// </summary>
    public static bool GetToutorialActive()
    {
        return m_data.GetBool("ToutorialActive", true);
    }

    /// <summary>
    /// Keys are enum member names, so members of ToutorialTriggerKey, TutorialGroupTriggerKey and
    /// TutorialGroupTriggerActiveKey that share a name read and write the same flag.
    /// </summary>
    public static bool GetToutorialKeyComplete(ToutorialTriggerKey key)
    {
        return m_data.GetBool(key.ToString(), false);
    }

    public static void SetToutorialKeyComplete(ToutorialTriggerKey key, bool bvalue)
    {
        m_data.SetBool(key.ToString(), bvalue);
    }

    public static void SetTutorialGroupActive(bool bactive)
    {
        CheckData();
        m_data.SetBool("TutorialGroupActive", bactive);
    }

    /// <summary>
    /// Defaults to true when unset, so the grouped tutorial starts active on a new save.
    /// </summary>
    public static bool GetTutorialGroupActive()
    {
        CheckData();
        return m_data.GetBool("TutorialGroupActive", true);
    }

    public static bool GetTutorialGroupKeyComplete(TutorialGroupTriggerKey key)
    {
        CheckData();
        return m_data.GetBool(key.ToString(), false);
    }

    public static void SetTutorialGroupKeyComplete(TutorialGroupTriggerKey key, bool bvalue)
    {
        CheckData();
        m_data.SetBool(key.ToString(), bvalue);
    }

    public static bool GetTutorialTriggerGroupActiveKeySettted(TutorialGroupTriggerActiveKey key)
    {
         CheckData();
         return m_data.GetBool(key.ToString(), false);
    }

    public static void SetTutorialTriggerGroupActiveKeySettted(TutorialGroupTriggerActiveKey key, bool bvalue)
    {
        CheckData();
        m_data.SetBool(key.ToString(), bvalue);
    }

    public static void DeleteKey(string key)
    {
        CheckData();
        m_data.DeleteKey(key);
    }
    
    /// <summary>
    /// Removes every key, including twGameData_initialized, so that flag reads false again.
    /// </summary>
    public static void DeleteAll()
    {
        CheckData();
        m_data.DeleteAll();
    }
    
    /// <summary>
    /// Records the result, so Update resumes auto-saving after a success or stops after a failure.
    /// </summary>
    public static void Save()
    {
        CheckData();
        m_lastSaveOk = m_data.Save();
    }
    
    public static void Load()
    {
        CheckData();
        m_data.Load();
    }

    /// <summary>
    /// The optional response callback receives the same value before the method returns, so
    /// callback-style and return-style callers share one path.
    /// </summary>
    public static int GetInt(string key, int defaultValue = 0, Action<int> response = null)
    {
        CheckData();
        int ret = m_data.GetInt(key, defaultValue);
        if (response != null)
            response(ret);
        return ret;
    }
    
    public static float GetFloat(string key, float defaultValue = 0, Action<float> response = null)
    {
        CheckData();
        float ret = m_data.GetFloat(key, defaultValue);
        if (response != null)
            response(ret);
        return ret;
    }
    
    public static string GetString(string key, string defaultValue = "", Action<string> response = null)
    {
        CheckData();
        string ret = m_data.GetString(key, defaultValue);
        if (response != null)
            response(ret);
        return ret;
    }
    
    public static bool GetBool(string key, bool defaultValue = false, Action<bool> response = null)
    {
        CheckData();
        bool ret = m_data.GetBool(key, defaultValue);
        if (response != null)
            response(ret);
        return ret;
    }

    public static void SetBool(string key, bool setValue)
    {
        CheckData();
        m_data.SetBool(key, setValue);
    }

    public static void SetInt(string key, int setValue)
    {
        CheckData();
        m_data.SetInt(key, setValue);
    }

    /// <summary>
    /// Tells whether the key is stored at all, which a Get with a default value cannot distinguish.
    /// </summary>
    public static bool HasKey(string key, Action<bool> response = null)
    {
        CheckData();
        bool ret = m_data.HasKey(key);
        if (response != null)
            response(ret);
        return ret;
    }
    
}
