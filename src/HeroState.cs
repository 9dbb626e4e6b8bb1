/*
 * HeroState components hold one hero's prefab references. After InitHeroState has run on the
 * component for the currently shown hero, they apply that hero's level data and the active scarf's
 * data to the item and skill objects handed to them. HeroStateManager is a singleton that calls
 * SetAsPersistant in Awake, keeps the HeroState prefabs and the bind-skill prefabs, and reads and
 * writes hero level, unlock and selection state through twGameProgress. The Get...Plus methods
 * read only fields that InitHeroState fills, so that call has to come first. The main-menu show
 * objects are handed in from outside through SetHeroMainMenuShowList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// TagetHeroClass
public class HeroState : MonoBehaviour {
    /// <summary>
    /// Identifies which hero this component describes; InitHeroState and the manager's lookups
    /// match on it.
    /// </summary>
    [HideInInspector]
    public HeroStateIndex HeroSetIndex;
    // current data
    HeroData curHeroData;
    // current level
    int iCurrentLevel;
    // current level data
    HeroData.LevelAllData curAllLevelAllData;
    // hero description data
    HeroDesData curHeroDesc;
    // scarf data
    ScarfRecord curScarf;

    [HideInInspector]
    public GameObject MenuShow;
    [HideInInspector]
    public GameObject GameRun;

    /// <summary>
    /// Overwritten by InitHeroState with the value on the manager's prefab for the same
    /// HeroSetIndex.
    /// </summary>
    public string sRebirthWhriteBG;

    [HideInInspector]
    HeroSkillTag _skill;
    /// <summary>
    /// Read-only view of _skill, which only InitHeroState sets, by casting the description's
    /// SkillID.
    /// </summary>
    public HeroSkillTag HeroSkill {
        get {
            return _skill;
        }
    }
    // initial All hero state parameter form there
    public void InitHeroState() {
        // Only the component whose HeroSetIndex equals the saved shown hero loads data; on any
        // other component the fields the Plus methods read stay unset.
        if(twGameProgress.GetCurrentShowHero()== (int)HeroSetIndex) {
            // Lookups use the manager's CurrentShowHeroIndex, which its Awake and setter keep
            // written to twGameProgress, so it matches the guard above.
            curHeroData = Singleton<HeroInfoSet>.Instance.GetHeroData((int)Singleton<HeroStateManager>.Instance.CurrentShowHeroIndex);
            curHeroDesc = Singleton<HeroInfoSet>.Instance.GetHeroDescription((int)Singleton<HeroStateManager>.Instance.CurrentShowHeroIndex);
            // This is the saved level of the shown hero, and it selects the per-level row used by
            // every Plus method.
            iCurrentLevel = Singleton<HeroStateManager>.Instance.CurrentHeroLevel;
            curAllLevelAllData = curHeroData.GetLevelAllData(iCurrentLevel);
            // The scarf comes from ScarfManager's active scarf, whichever hero is shown.
            curScarf = Singleton<HeroInfoSet>.Instance.GetScarfInfo(Singleton<ScarfManager>.Instance.GetCurrentActiveScarf());
            _skill = (HeroSkillTag)curHeroDesc.SkillID;
            sRebirthWhriteBG = Singleton<HeroStateManager>.Instance.GetHeroStatePrefab(HeroSetIndex).sRebirthWhriteBG;
        }
    }
    //**here we bind skill to hero
    public twBindSkillItem GetBindSkill() {
        return Singleton<HeroStateManager>.Instance.GetSkillItem(_skill);
    }

    /// <summary>
    /// Both bonuses are added onto the current value rather than assigned, so calling this twice on
    /// one item adds them twice.
    /// </summary>
    public void GetCoinBagPlus(twCoinBag item) {
        item.BagValue += (int)curAllLevelAllData.Crystal_Effect;
        item.BagValue += curScarf.Crystal_Effect;
    }

    public void GetCoinMagentPlus(twCoinMagnet item) {
        item.BaseDuration += (int)curAllLevelAllData.Magnet_Effect;
        item.BaseDuration += (int)curScarf.Magnet_time;
    }

    public void GetGodMidasPlus(twGodMidas item) {
        item.EnnemyTurnedCount += (int)curAllLevelAllData.Wand_Effect;
        item.EnnemyTurnedCount += curScarf.Wand_Effect;
    }

    /// <summary>
    /// Only the level's heart effect applies here; no scarf bonus is added.
    /// </summary>
    public void GetHPReoveryPlus(twHeartRecovery item) {
        item.HpRecovered += (int)curAllLevelAllData.Heart_Effect;
    }

    public int GetHPPlus() {
        return curScarf.Heard_LimitPlus;
    }

    /// <summary>
    /// Adds the level limit bonus and the scarf limit bonus on top of the item's current maximum.
    /// </summary>
    public void GetHPContainerPlus(twHeartContainer hc) {
        hc.MaxContainer += curAllLevelAllData.Heart_LimitPlus;
        hc.MaxContainer += curScarf.Heard_LimitPlus;
    }

    /// <summary>
    /// The skill methods assign duration and cooldown outright, so repeated calls give the same
    /// result.
    /// </summary>
    public void GetInvincibilityPlus(twInvincibility item) {
        item.BaseDuration = curAllLevelAllData.SkillDuratnion;
        item.BaseCoolDown = curAllLevelAllData.SkillCDTime;
    }

    public void GetInsaneMadnessPlus(twInsaneMadness item) {
        item.BaseDuration = curAllLevelAllData.SkillDuratnion;
        item.BaseCoolDown = curAllLevelAllData.SkillCDTime;
    }

    public void GetReboundBallPlus(twReboundBall item) {
        item.BaseDuration = curAllLevelAllData.SkillDuratnion;
        item.BaseCoolDown = curAllLevelAllData.SkillCDTime;
        // Integer half of MaxLevel: with MaxLevel 10 the half is 5, so level 5 gives one ball and
        // level 6 gives two; with MaxLevel 9 the half is 4, so level 5 already gives two.
        if(iCurrentLevel > (curHeroData.MaxLevel/2)) {
            item.BallCount = 2;
        } else {
            item.BallCount = 1;
        }
    }

    public void GetBowPlus(twBow item) {
        item.BaseDuration = curAllLevelAllData.SkillDuratnion;
        item.BaseCoolDown = curAllLevelAllData.SkillCDTime;
    }

    public void GetTrackyBowPlus(twTrackyBow item) {
        item.BaseDuration = curAllLevelAllData.SkillDuratnion;
        item.BaseCoolDown = curAllLevelAllData.SkillCDTime;
        // 10 plus 0.75 per level, capped at 30: level 20 gives 25, level 27 gives 30.25 which is
        // clamped to 30.
        item.ShotSpeed = (float)(10 + iCurrentLevel * 0.75f);
        if (item.ShotSpeed > 30) {
            item.ShotSpeed = 30;
        }
        // 1.5 minus 0.05 per level with a floor of 0.4: level 10 gives 1.0, level 23 gives 0.35
        // which is raised to 0.4.
        item.FireRate = (float)(1.5f - iCurrentLevel * 0.05f);
        if (item.FireRate < 0.4) {
            item.FireRate = 0.4f;
        }
    }

    public void GetFireGunPlus(twFireGun item) {
        item.BaseDuration = curAllLevelAllData.SkillDuratnion;
        item.BaseCoolDown = curAllLevelAllData.SkillCDTime;
        item.ShotSpeed = (float)(10 + iCurrentLevel * 0.75f);
        if (item.ShotSpeed > 30) {
            item.ShotSpeed = 30;
        }
        // Slower decline than the bow, 0.03 per level with a floor of 0.8: level 10 gives 1.2,
        // level 24 gives 0.78 which is raised to 0.8.
        item.FireRate = (float)(1.5f - iCurrentLevel * 0.03f);
        if (item.FireRate < 0.8f) {
            item.FireRate = 0.8f;
        }
        // Integer division by 4, then even counts are bumped to odd and the total is capped at 3:
        // levels 0-7 give 1, 8-15 give 3, and 16-19 give 4, then 5, then 3, so the result is 1 or
        // 3.
        item.ShootingCount = (int)(iCurrentLevel / 4);
        if ((item.ShootingCount % 2) != 1) {
            item.ShootingCount += 1;
        }
        if (item.ShootingCount > 3) {
            item.ShootingCount = 3;
        }

    }

    public int GetScorePlus(int ori) {
        float tmp = ori;
        // Level and scarf rates add before multiplying, and the cast truncates: 1000 with rates
        // 0.1 and 0.05 gives 1150.
        tmp *= (1 + curAllLevelAllData.Score_add + curScarf.Score_Add);
        return (int)tmp;
    }

    /// <summary>
    /// The same combined rate that GetScorePlus uses, without the leading 1.
    /// </summary>
    public float GetSorePlusRate()
    {
        return curAllLevelAllData.Score_add + curScarf.Score_Add;
    }

    /// <summary>
    /// Scales the input down by 200, applies the combined rate, truncates and never returns less
    /// than 5: 3000 gives 15, then 18 with a 0.2 rate; 500 gives 2.5, truncated to 2, then raised
    /// to 5.
    /// </summary>
    public int GetCrystalPlus(int ori) {
        float tmp = ori;
        tmp /= 200;
        tmp *= (1 + curAllLevelAllData.Crystal_add + curScarf.Crystal_Add);
        return Mathf.Max(5, (int)tmp);
    }
}


public class HeroStateManager : Singleton<HeroStateManager> {
    /// <summary>
    /// GetMainMenuHeroPrefab indexes this list by position; the other lookups match on
    /// HeroSetIndex.
    /// </summary>
    public List<HeroState> lsHeroState;

    List<HeroMainMenuShow> lsheroMainMenuShow;

    /// <summary>
    /// Searched front to back by _skillTag, so the first prefab with a given tag wins.
    /// </summary>
    public List<twBindSkillItem> lsBindSkillPrefab;

    HeroStateIndex _currentRunHero = HeroStateIndex.AntPrince;
    /// <summary>
    /// Reads and writes the level of the shown hero, not the run hero.
    /// </summary>
    public int CurrentHeroLevel {
        get {
            return twGameProgress.GetHeroLevel((int)_curShowHero);
        }
        set {
            twGameProgress.SetHeroLevel((int)_curShowHero, value);
        }
    }

    /// <summary>
    /// The getter reads the saved value from twGameProgress on every access.
    /// </summary>
    public HeroStateIndex CurrentRunHeroIndex {
        get {
            return (HeroStateIndex)twGameProgress.GetCurrentRunHero();
        }
        set {
            _currentRunHero = value;
            twGameProgress.SetCurrentRunHero((int)value);
        }
    }

    /// <summary>
    /// Starts as NULL; Awake replaces it with the saved value.
    /// </summary>
    HeroStateIndex _curShowHero = HeroStateIndex.NULL;
    public HeroStateIndex CurrentShowHeroIndex {
        get {
            return _curShowHero;
        }
        set {
            // Writes to twGameProgress only when the value changes; a locked hero is still stored,
            // and unlock status is read separately through CurrentShowHeroUnlocked.
            if (_curShowHero != value) {
                _curShowHero = value;
                twGameProgress.SetCurrentShowHero((int)value);
                // check if this hero has been unlocked
                if (twGameProgress.GetHeroUnlocked((int)value)) {
                    _curShowHero = value;
                }
            }
        }
    }

    public bool CurrentShowHeroUnlocked {
        get {
            return twGameProgress.GetHeroUnlocked((int)_curShowHero);
        }
        set {
            twGameProgress.SetHeroUnlocked((int)_curShowHero, value);
        }
    }

    public bool GetHeroUnlocked(HeroStateIndex heroid) {
        return twGameProgress.GetHeroUnlocked((int)heroid);
    }

    /// <summary>
    /// A saved NULL falls back to AntPrince, and that fallback is saved so twGameProgress and this
    /// field agree.
    /// </summary>
    void Awake() {
        SetAsPersistant();
        _curShowHero = (HeroStateIndex)twGameProgress.GetCurrentShowHero();
        if (_curShowHero == HeroStateIndex.NULL) {
            _curShowHero = HeroStateIndex.AntPrince;
            twGameProgress.SetCurrentShowHero((int)_curShowHero);
        }
    }

    public int GetHeroLevel(HeroStateIndex heroindex) {
        return twGameProgress.GetHeroLevel((int)heroindex);
    }

    public void SetHeroLevel(HeroStateIndex heroindex, int iLevel) {
        twGameProgress.SetHeroLevel((int)heroindex, iLevel);
    }

    public twBindSkillItem GetSkillItem(HeroSkillTag tag) {
        int ilength = lsBindSkillPrefab.Count;
        for (int i = 0; i < ilength; i++) {
            if (lsBindSkillPrefab[i]._skillTag == tag) {
                return lsBindSkillPrefab[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the in-game prefab of the shown hero, or null if no HeroState has its index.
    /// </summary>
    public GameObject GetInGameHeroPrefab() {
        for (int i = 0; i < lsHeroState.Count; i++) {
            if (lsHeroState[i].HeroSetIndex == CurrentShowHeroIndex) {
                return lsHeroState[i].GameRun;
            }
        }
        return null;
    }

    public GameObject GetCurrentMainMenuHeroPrefab() {
        for (int i = 0; i < lsHeroState.Count; i++) {
            if (lsHeroState[i].HeroSetIndex == CurrentShowHeroIndex) {
                return lsHeroState[i].MenuShow;
            }
        }
        return null;
    }

    /// <summary>
    /// A null argument is ignored; MainMenuHeroView.OnDestroy empties its list in place before
    /// passing null, so the manager keeps a reference to an emptied list.
    /// </summary>
    public void SetHeroMainMenuShowList(List<HeroMainMenuShow> lshm) {
        if (lshm != null) {
            lsheroMainMenuShow = lshm;
        }
    }

    /// <summary>
    /// Matches on _curShowHero and needs SetHeroMainMenuShowList to have supplied a list.
    /// </summary>
    public HeroMainMenuShow GetCurrentMainMenuHero() {
        int ilength = lsheroMainMenuShow.Count;
        for (int i = 0; i < ilength; i++) {
            if (lsheroMainMenuShow[i].HeroIndex == _curShowHero) {
                return lsheroMainMenuShow[i];
            }
        }
        return null;
    }

    public HeroMainMenuShow GetMainMenuHeroShowObject(int iIndex) {
        int ilen = lsheroMainMenuShow.Count;
        for (int i = 0; i < ilen; i++) {
            if ((int)lsheroMainMenuShow[i].HeroIndex == iIndex) {
                return lsheroMainMenuShow[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Positional lookup, so MainMenuHeroView.Start can walk indexes 0 to Count-1 to collect every
    /// menu prefab.
    /// </summary>
    public GameObject GetMainMenuHeroPrefab(int iIndex) {
        if (iIndex >= 0 && iIndex < lsHeroState.Count) {
            return lsHeroState[iIndex].MenuShow;
        }
        return null;
    }

    public HeroState GetHeroStatePrefab(HeroStateIndex index) {
        int ilength = lsHeroState.Count;
        for (int i = 0; i < ilength; i++) {
            if (lsHeroState[i].HeroSetIndex == index) {
                return lsHeroState[i];
            }
        }
        return null;
    }

    public Sprite GetSkillIcon(HeroSkillTag tag) {
        int ilength = lsBindSkillPrefab.Count;
        for (int i = 0; i < ilength; i++) {
            if (lsBindSkillPrefab[i]._skillTag == tag) {
                return lsBindSkillPrefab[i].HUDImage;
            }
        }
        // When no bind-skill prefab has the tag, a fixed sprite from SpriteContainer is returned
        // instead.
        return SpriteContainer.GetSprite("bd_jineng_001");
    }

    public bool HeroCanUpgrade(HeroStateIndex index) {
        HeroData heroData = null;
        HeroData.LevelSingleData plvSingle = null;
        int curlv = 0;
        int maxlv = 0;
        heroData = Singleton<HeroInfoSet>.Instance.GetHeroData((int)index);
        curlv = GetHeroLevel(index);
        maxlv = heroData.MaxLevel;
        // Only the next level is checked: at level 4 of 5 the level-5 cost decides; at level 5 of
        // 5 the result is false.
        if (curlv + 1 <= maxlv) {
            plvSingle = heroData.GetLevelSingleData(curlv + 1);
            if (VirtualCurrency.HaveEnoughCurrency(plvSingle.costtype, plvSingle.CostNum)) {
                return true;
            }
        }
        return false;
    }
}
