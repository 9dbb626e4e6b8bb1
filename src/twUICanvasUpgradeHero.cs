/*
 * Drives the hero upgrade screen, showing the current hero's stats, the gains from the next level,
 * and two ways to level up. Widgets are looked up once in OnInitComplete. ShowCurrentHero then
 * pulls hero data from the singletons into the level fields, and ShowCurAllLevelData and
 * ShowNextLevelData render those fields. Both purchase callbacks raise the level, report progress
 * to the daily-task manager and re-run ShowCurrentHero. The nested TipsItem class toggles four tip
 * images so that only one is visible at a time, and hides each one after a timed coroutine runs
 * out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using twh3_hyper;
using DailyTask;
public class twUICanvasUpgradeHero : twUICanvasBase {
    Text titleHeroName,textHeroName,textLevelInfo,textSkillDesc,textScoreAdd_Prev,textScoreAdd_Cur,textCrystalAdd_Prev,
    textCrystalAdd_Cur,textMagnet_Effect,txtPrevAddMagnet_Effect,textCurAddMagnet_Effect,txtCrystal_Effect,txtPrevAddCrystal_Effect,
    txtCurAddCrystal_Effect,txtWand_Effect,txtPrevAddWand_Effect,txtCurWand_Effect,txtHeart_Effect,txtPrevAddHeart_Effect,txtCurAddHeart_Effect,txtWudi_Effect,
    txtPrevAddSkillDuratnion,txtCurAddSkillDuratnion,txtPrevAddSkillCDTime,txtCurAddSkillCDTime,upgrade_price,rmbupgrade_price;
    Image imgcost_Dimand,imgcost_Crystal,imgNextLvl_Magnet_Effect,imgCurLvl_Magnet_Effect,
     imgNextLvl_Crystal_Effect,imgCurLvl_Crystal_Effect,imgNextLvl_Wand_Effect,imgCurLvl_Wand_Effect,imgNextLvl_Heart_Effect,imgCurLvl_Heart_Effect,
     ImgHero,imgSkill;
    Button btnUpgrade,btn_RmbUpgrade;
    Button PanelMagentEffect,PanelCrystalBag,PanelWandEffect,PanelHeartRecover;
    Image PanelSkillTips_Magent,PanelSkillTips_CrystalBag,PanelSkillTips_Wand,PanelSkillTips_HPRecover;
    HeroData curHeroData;
    HeroDesData curHeroDesc;
    /// <summary>
    /// AllData values feed the hero's current figures and the bar fills, which are scaled against
    /// the max level. Next-level AllData fills the "next" bars.
    /// </summary>
    HeroData.LevelAllData curAllLevelAllData,curMaxLevelAllData,curNexLevelAllData;
    /// <summary>
    /// SingleData values feed the "+" gain column and the upgrade cost. ShowNextLevelData treats a
    /// null nextLevelSingleData as "no further level".
    /// </summary>
    HeroData.LevelSingleData nextLevelSingleData,prevLevelSingleData;
    int iMaxLevel;
    /// <summary>
    /// Copied into the static TipsItem._showTimelong only in OnInitComplete, so changing it later
    /// does not affect the tips.
    /// </summary>
    public float TipsShowTimelong = 1f;
    List<TipsItem> lstipsItem = new List<TipsItem>();
    int iCurrentLevel;
    /// <summary>
    /// Assigned each time ShowCurrentHero gets past its lock check. It is read by the RMB purchase
    /// and by the price label.
    /// </summary>
    IAPBaseItem _curPack;


    /// <summary>
    /// Mirrors _gEvent.SingletonInited. It gates every refresh, because ShowCurrentHero reads
    /// several singletons.
    /// </summary>
    bool m_bcanshow;
    /// <summary>
    /// The flag is refreshed before the check, so a canvas re-enabled after the singletons finish
    /// loading redraws at once. The task subscription here is paired with the removal in OnDisable,
    /// so re-enabling never adds the handler twice.
    /// </summary>
    private void OnEnable()
    {
        OnSingletonIitCompleted();
        if (m_bcanshow)
        {
            ShowCurrentHero();
        }
        if (twDailyTasksManager.Instance)
        {
            twDailyTasksManager.Instance.taskRecords += OnGameTaskComplete;
        }
    }
    private void OnDisable()
    {
        // ShowCurrentHero reloads the level from HeroStateManager, so clearing it here loses
        // nothing.
        iCurrentLevel = 0;
        if (twDailyTasksManager.Instance)
        {
            twDailyTasksManager.Instance.taskRecords -= OnGameTaskComplete;
        }
    }
    void OnGameTaskComplete(object sender, twDailyTasksEventArgs e)
    {
        // Only the level-up task group opens the reward dialog. The record is handed to the dialog
        // before it is shown, so the dialog has its data when it opens.
        if (e!=null && e.taskRecord.TaskGroup=="_totallevelUpTimes")
        {
            ((twUIPopupDlgTaskReward)GetCanvasByTag(twUICanvasTag.Dlg_Task_Reward)).SetParamDailyTasksRecord(e.taskRecord);
            Singleton<twUIManager>.Instance.CallCavasAction(twUICanvasTag.Dlg_Task_Reward,string.Empty,string.Empty,null);
        }
    }
    void OnSingletonIitCompleted()
    {
        m_bcanshow=_gEvent.SingletonInited;
    }
    /// <summary>
    /// Every Text, Image and Button field is filled by name from the base-class dictionaries. A
    /// name missing from a dictionary leaves its field null.
    /// </summary>
    protected override void OnInitComplete ()
    {
        base.OnInitComplete ();
        _titlename="升 级";
        dictText.TryGetValue("titleHeroName",out titleHeroName);
        dictText.TryGetValue("textHeroName",out textHeroName);
        dictText.TryGetValue("textLevelInfo",out textLevelInfo);
        dictText.TryGetValue("textSkillDesc",out textSkillDesc);
        dictText.TryGetValue("textScoreAdd_Prev",out textScoreAdd_Prev);
        dictText.TryGetValue("textScoreAdd_Cur",out textScoreAdd_Cur);
        dictText.TryGetValue("textCrystalAdd_Prev",out textCrystalAdd_Prev);
        dictText.TryGetValue("textCrystalAdd_Cur",out textCrystalAdd_Cur);
        dictText.TryGetValue("textMagnet_Effect",out textMagnet_Effect);
        dictText.TryGetValue("txtPrevAddMagnet_Effect",out txtPrevAddMagnet_Effect);
        dictText.TryGetValue("textCurAddMagnet_Effect",out textCurAddMagnet_Effect);
        dictText.TryGetValue("txtCrystal_Effect",out txtCrystal_Effect);
        dictText.TryGetValue("txtPrevAddCrystal_Effect",out txtPrevAddCrystal_Effect);
        dictText.TryGetValue("txtCurAddCrystal_Effect",out txtCurAddCrystal_Effect);
        dictText.TryGetValue("txtWand_Effect",out txtWand_Effect);
        dictText.TryGetValue("txtPrevAddWand_Effect",out txtPrevAddWand_Effect);
        dictText.TryGetValue("txtCurWand_Effect",out txtCurWand_Effect);
        dictText.TryGetValue("txtHeart_Effect",out txtHeart_Effect);
        dictText.TryGetValue("txtPrevAddHeart_Effect",out txtPrevAddHeart_Effect);
        dictText.TryGetValue("txtCurAddHeart_Effect",out txtCurAddHeart_Effect);
        dictText.TryGetValue("txtWudi_Effect",out txtWudi_Effect);
        dictText.TryGetValue("txtPrevAddSkillDuratnion",out txtPrevAddSkillDuratnion);
        dictText.TryGetValue("txtCurAddSkillDuratnion",out txtCurAddSkillDuratnion);
        dictText.TryGetValue("txtPrevAddSkillCDTime",out txtPrevAddSkillCDTime);
        dictText.TryGetValue("txtCurAddSkillCDTime",out txtCurAddSkillCDTime);
        dictText.TryGetValue("upgrade_price",out upgrade_price);
        dictText.TryGetValue("rmbupgrade_price",out rmbupgrade_price);
        dictImage.TryGetValue("imgcost_Dimand",out imgcost_Dimand);
        dictImage.TryGetValue("imgcost_Crystal",out imgcost_Crystal);
        dictImage.TryGetValue("imgNextLvl_Crystal_Effect",out imgNextLvl_Crystal_Effect);
        dictImage.TryGetValue("imgCurLvl_Crystal_Effect",out imgCurLvl_Crystal_Effect);
        dictImage.TryGetValue("imgNextLvl_Wand_Effect",out imgNextLvl_Wand_Effect);
        dictImage.TryGetValue("imgCurLvl_Wand_Effect",out imgCurLvl_Wand_Effect);
        dictImage.TryGetValue("imgNextLvl_Heart_Effect",out imgNextLvl_Heart_Effect);
        dictImage.TryGetValue("imgCurLvl_Heart_Effect",out imgCurLvl_Heart_Effect);
        dictImage.TryGetValue("imgNextLvl_Magnet_Effect",out imgNextLvl_Magnet_Effect);
        dictImage.TryGetValue("imgCurLvl_Magnet_Effect",out imgCurLvl_Magnet_Effect);
        dictImage.TryGetValue("imgSkill",out imgSkill);
        dictImage.TryGetValue("ImgHero",out ImgHero);
        InitButtonClick("btnUpgrade",ref btnUpgrade,OnUpgradeHeroClick);
        InitButtonClick("btn_RmbUpgrade",ref btn_RmbUpgrade,OnRMBUpgradeHeroClick);
        lstipsItem.Clear();
        // One MonoBehaviour hosts the coroutines of every tip. It is set before any tip can be
        // clicked, because Show(true) starts its timer on it.
        TipsItem._goCorutine=this;
        TipsItem._showTimelong = TipsShowTimelong;
        dictImage.TryGetValue("PanelSkillTips_Magent",out PanelSkillTips_Magent);
        dictImage.TryGetValue("PanelSkillTips_CrystalBag",out PanelSkillTips_CrystalBag);
        dictImage.TryGetValue("PanelSkillTips_Wand",out PanelSkillTips_Wand);
        dictImage.TryGetValue("PanelSkillTips_HPRecover",out PanelSkillTips_HPRecover);
        dictButton.TryGetValue("PanelMagentEffect",out PanelMagentEffect);
        dictButton.TryGetValue("PanelCrystalBag",out PanelCrystalBag);
        dictButton.TryGetValue("PanelWandEffect",out PanelWandEffect);
        dictButton.TryGetValue("PanelHeartRecover",out PanelHeartRecover);
        // Each TipsItem pairs a toggle button with its tip image. Its constructor hides the image
        // and registers the item in the static list that Show(true) walks.
        TipsItem ti = new TipsItem(TipsItem.tipsTag.Magent,PanelMagentEffect,PanelSkillTips_Magent);
        InitButtonClick(ti._button,ti.OnClick);
        lstipsItem.Add(ti);
        ti = new TipsItem(TipsItem.tipsTag.CrystalBag,PanelCrystalBag,PanelSkillTips_CrystalBag);
        InitButtonClick(ti._button,ti.OnClick);
        lstipsItem.Add(ti);
        ti = new TipsItem(TipsItem.tipsTag.Wand,PanelWandEffect,PanelSkillTips_Wand);
        InitButtonClick(ti._button,ti.OnClick);
        lstipsItem.Add(ti);
        ti = new TipsItem(TipsItem.tipsTag.HPRecover,PanelHeartRecover,PanelSkillTips_HPRecover);
        InitButtonClick(ti._button,ti.OnClick);
        lstipsItem.Add(ti);
        // This refresh runs after the lookups above, because ShowCurrentHero writes to those
        // widgets.
        if (m_bcanshow)
        {
            ShowCurrentHero();
        }
    }
    void ShowCurrentHero()
    {
        // A locked hero returns early and leaves whatever was drawn before.
        if (!Singleton<HeroStateManager>.instance.CurrentShowHeroUnlocked)
            return;
        curHeroData=Singleton<HeroInfoSet>.Instance.GetHeroData((int)Singleton<HeroStateManager>.instance.CurrentShowHeroIndex);
        curHeroDesc=Singleton<HeroInfoSet>.Instance.GetHeroDescription((int)Singleton<HeroStateManager>.instance.CurrentShowHeroIndex);
        iCurrentLevel=Singleton<HeroStateManager>.instance.CurrentHeroLevel;
        iMaxLevel=curHeroData.MaxLevel;


        curAllLevelAllData=curHeroData.GetLevelAllData(iCurrentLevel);
        curMaxLevelAllData=curHeroData.GetLevelAllData(iMaxLevel);
        // The level after the current one. At max level this may have no data, which
        // ShowNextLevelData covers with its null branch.
        curNexLevelAllData=curHeroData.GetLevelAllData(iCurrentLevel+1);
        nextLevelSingleData=curHeroData.GetLevelSingleData(iCurrentLevel+1);
        prevLevelSingleData=curHeroData.GetLevelSingleData(iCurrentLevel);
        ShowCurAllLevelData();
        // The buttons show only while a level remains. For example, level 10 of 10 hides both.
        if (iCurrentLevel<iMaxLevel)
        {
            btnUpgrade.gameObject.SetActive(true);
            btn_RmbUpgrade.gameObject.SetActive(true);
        }
        else
        {
            btnUpgrade.gameObject.SetActive(false);
            btn_RmbUpgrade.gameObject.SetActive(false);
        }
        ShowNextLevelData();
        // The RMB button always sells the "LEVELUP_MAX" pack, and its label shows that pack's cost
        // price.
        _curPack = Singleton<twIAPManager>.instance.GetIAPItemInfo("LEVELUP_MAX");
        rmbupgrade_price.text=_curPack.costprice+string.Empty;
    }
    void ShowCurAllLevelData()
    {
        titleHeroName.text=curAllLevelAllData.name;
        textHeroName.text=curAllLevelAllData.name;
        imgSkill.sprite = Singleton<HeroStateManager>.instance.GetSkillIcon((HeroSkillTag)curHeroDesc.SkillID);
        imgSkill.SetNativeSize();
        ImgHero.sprite = SpriteContainer.GetSprite(curHeroDesc.roleImage_samll);
        textLevelInfo.text=string.Format("第{0}级",iCurrentLevel);
        textSkillDesc.text=curHeroDesc.SkillDescription;
        // A fraction becomes a whole percentage. For example, a Score_add of 0.35 gives 35 after
        // ×100 and FloatToInt with 0 places, shown as "35%".
        textScoreAdd_Prev.text = string.Empty+_gFunction.FloatToInt(curAllLevelAllData.Score_add*100f,0)+"%";
        textCrystalAdd_Prev.text = string.Empty+_gFunction.FloatToInt(curAllLevelAllData.Crystal_add*100f,0)+"%";
        txtPrevAddMagnet_Effect.text = string.Empty+curAllLevelAllData.Magnet_Effect+"秒";
        txtPrevAddCrystal_Effect.text = string.Empty+(int)curAllLevelAllData.Crystal_Effect+"个";
        txtPrevAddWand_Effect.text = string.Empty+(int)curAllLevelAllData.Wand_Effect+"个";
        txtPrevAddHeart_Effect.text = string.Empty+(int)curAllLevelAllData.Heart_Effect;
        txtPrevAddSkillDuratnion.text = string.Empty+curAllLevelAllData.SkillDuratnion+"秒";
        txtPrevAddSkillCDTime.text = string.Empty+curAllLevelAllData.SkillCDTime+"秒";
        // Each bar fills by the ratio of the current value to the max-level value. A current value
        // half the max value fills half the bar.
        imgCurLvl_Magnet_Effect.fillAmount=curAllLevelAllData.Magnet_Effect/curMaxLevelAllData.Magnet_Effect;
        imgCurLvl_Crystal_Effect.fillAmount=curAllLevelAllData.Crystal_Effect/curMaxLevelAllData.Crystal_Effect;
        imgCurLvl_Wand_Effect.fillAmount=curAllLevelAllData.Wand_Effect/curMaxLevelAllData.Wand_Effect;
        imgCurLvl_Heart_Effect.fillAmount=curAllLevelAllData.Heart_Effect/curMaxLevelAllData.Heart_Effect;
    }
    void ShowNextLevelData()
    {
        // With no next level, the whole gain column is blanked and the next-level bars and cost
        // are left as they were.
        if (nextLevelSingleData==null)
        {
            textScoreAdd_Cur.text=string.Empty;
            textCrystalAdd_Cur.text=string.Empty;
            textCurAddMagnet_Effect.text=string.Empty;
            txtCurAddCrystal_Effect.text=string.Empty;
            txtCurWand_Effect.text=string.Empty;
            txtCurAddHeart_Effect.text=string.Empty;
            txtCurAddSkillDuratnion.text=string.Empty;
            txtCurAddSkillCDTime.text=string.Empty;
            return;
        }

        // Each gain is shown only when it is positive. A zero or negative entry blanks its label
        // rather than showing "+0".
        if (nextLevelSingleData.Score_add>0)
        {
            // FloatToInt with 2 places keeps two decimals of the percentage. For example, 0.015
            // gives 1.5, shown as "+1.50%" under the usual two-digit F format.
            textScoreAdd_Cur.text=string.Format("+{0:F}%",_gFunction.FloatToInt((nextLevelSingleData.Score_add*100),2));
        }
        else
        {
            textScoreAdd_Cur.text=string.Empty;
        }

        if (nextLevelSingleData.Crystal_add>0)
        {
            textCrystalAdd_Cur.text=string.Format("+{0:F}%",_gFunction.FloatToInt((nextLevelSingleData.Crystal_add*100),2));
        }
        else
        {
            textCrystalAdd_Cur.text=string.Empty;
        }
        if (nextLevelSingleData.Magnet_Effect>0)
        {
            textCurAddMagnet_Effect.text="+"+nextLevelSingleData.Magnet_Effect+"秒";
        }
        else
        {
            textCurAddMagnet_Effect.text=string.Empty;
        }

        if (nextLevelSingleData.Crystal_Effect>0)
        {
            txtCurAddCrystal_Effect.text="+"+(int)nextLevelSingleData.Crystal_Effect+"个";
        }
        else
        {
            txtCurAddCrystal_Effect.text=string.Empty;
        }
        if (nextLevelSingleData.Wand_Effect>0)
        {
            txtCurWand_Effect.text="+"+(int)nextLevelSingleData.Wand_Effect+"个";
        }
        else
        {
            txtCurWand_Effect.text=string.Empty;
        }
        if (nextLevelSingleData.Heart_Effect>0)
        {
            txtCurAddHeart_Effect.text="+"+(int)nextLevelSingleData.Heart_Effect;
        }
        else
        {
            txtCurAddHeart_Effect.text=string.Empty;
        }

        if (nextLevelSingleData.SkillDuratnion>0)
        {
            // Duration and cooldown gains are the difference between the next and the current
            // SingleData entries, not the next entry alone, yet the positivity test above checks
            // only the next entry.
            txtCurAddSkillDuratnion.text = string.Format("+{0:F}秒", (nextLevelSingleData.SkillDuratnion - prevLevelSingleData.SkillDuratnion));
        }
        else
        {
            txtCurAddSkillDuratnion.text=string.Empty;
        }

        if (nextLevelSingleData.SkillCDTime>0)
        {
            // No plus sign is added here, so the sign comes from the difference itself. For
            // example, 8 minus 10 renders as "-2.00秒".
            txtCurAddSkillCDTime.text = string.Format("{0:F}秒", (nextLevelSingleData.SkillCDTime - prevLevelSingleData.SkillCDTime));
        }
        else
        {
            txtCurAddSkillCDTime.text=string.Empty;
        }

        imgNextLvl_Magnet_Effect.fillAmount=curNexLevelAllData.Magnet_Effect/curMaxLevelAllData.Magnet_Effect;
        imgNextLvl_Crystal_Effect.fillAmount=curNexLevelAllData.Crystal_Effect/curMaxLevelAllData.Crystal_Effect;
        imgNextLvl_Wand_Effect.fillAmount=curNexLevelAllData.Wand_Effect/curMaxLevelAllData.Wand_Effect;
        imgNextLvl_Heart_Effect.fillAmount=curNexLevelAllData.Heart_Effect/curMaxLevelAllData.Heart_Effect;
        // Only Crystal and Diamond costs are handled. Any other currency type leaves the icons and
        // price from the previous display.
        if (nextLevelSingleData.costtype==VirtualCurrency.CurrencyType.Crystal)
        {
            imgcost_Crystal.gameObject.SetActive(true);
            imgcost_Dimand.gameObject.SetActive(false);
            upgrade_price.text=string.Empty+nextLevelSingleData.CostNum;
        }
        else if (nextLevelSingleData.costtype==VirtualCurrency.CurrencyType.Diamond)
        {
            imgcost_Crystal.gameObject.SetActive(false);
            imgcost_Dimand.gameObject.SetActive(true);
            upgrade_price.text=string.Empty+nextLevelSingleData.CostNum;
        }
    }
    void OnUpgradeHeroClick(GameObject go){
        // Checks that the click came from this button, since the handler signature receives the
        // clicked object.
        if (go==btnUpgrade.gameObject)
        {
            // Buys one level at the next level's currency type and amount. Everything below runs
            // only on a success code.
            Singleton<twIAPManager>.instance.PurchasDynamicItem("HeroUpgrade",nextLevelSingleData.costtype,nextLevelSingleData.CostNum,this,(ret)=>{
                if (ret==PurchasRetCode.iSuccess)
                {
                    Singleton<twUIManager>.instance.ShowPopupDlg(this, twUICanvasTag.Dlg_UpgradeEffect,null);
                    UpgradeHeroTask(1);
                    iCurrentLevel +=1;
                    // Reaching exactly the max level takes the else branch. For example, with a
                    // max of 10, level 9 becomes 10, is saved and redrawn, and ShowCurrentHero
                    // then hides both buttons.
                    if (iCurrentLevel>iMaxLevel)
                    {
                        btnUpgrade.gameObject.SetActive(false);
                        btn_RmbUpgrade.gameObject.SetActive(false);
                    }
                    else
                    {
                        Singleton<HeroStateManager>.instance.CurrentHeroLevel=iCurrentLevel;
                        ShowCurrentHero();
                    }
                    SoundManager.GetSoundManager().BdPlayUpgradeSuccess();
                }
            });
        }
    }
    void OnRMBUpgradeHeroClick(GameObject go){
        if (go==btn_RmbUpgrade.gameObject)
        {
            Singleton<twIAPManager>.Instance.PurchasIAPPack(_curPack,this,(ret)=>{
                if (ret==PurchasRetCode.iSuccess)
                {
                    Singleton<twUIManager>.instance.ShowPopupDlg(this, twUICanvasTag.Dlg_UpgradeEffect,null);
                    // The level-up count is taken before the stored level is overwritten below.
                    // For example, level 4 of max 10 credits 6 level-ups, and swapping these steps
                    // would credit 0.
                    UpgradeHeroTask(iMaxLevel-Singleton<HeroStateManager>.instance.CurrentHeroLevel);
                    iCurrentLevel=iMaxLevel;
                    btnUpgrade.gameObject.SetActive(false);
                    btn_RmbUpgrade.gameObject.SetActive(false);
                    Singleton<HeroStateManager>.instance.CurrentHeroLevel=iCurrentLevel;
                    ShowCurrentHero();
                    SoundManager.GetSoundManager().BdPlayKeyFull();
                }
            });
        }
    }
    void UpgradeHeroTask(int progressValue)
    {
        // The loop keeps the last record in the task list whose group matches.
        List<DailyTasksRecord> list=twDailyTasksManager.Instance.getDailyTasksRecord();
        DailyTasksRecord uptask=new DailyTasksRecord();
        foreach (DailyTasksRecord item in list)
        {
            if (item.TaskGroup=="_totallevelUpTimes")
            {
                uptask=item;
            }
        }
        // The check gates the progress call on the kept record's group. Progress is added to the
        // current count, not assigned.
        if(uptask.TaskGroup=="_totallevelUpTimes")
        {
            twDailyTasksManager.Instance.setProgress("_totallevelUpTimes",progressValue,TaskType.INCREMENTATION);
        }
    }
    public override void FadeInComplete(){
        base.FadeInComplete ();
    }
    public override void BeforeFadeIn(){
        base.BeforeFadeIn ();
    }
    public override void BeforeFadeOut(){
        base.BeforeFadeOut ();
    }
    public override  void FadeOutComplete(){
        base.FadeOutComplete ();
    }
    /// <summary>
    /// After the base back handling, the UI manager is told to return to the main HUD.
    /// </summary>
    protected override void OnBack()
    {
        base.OnBack ();
        Singleton<twUIManager>.instance.OnCanvasCmd((twUICanvasBase)this,twUICmd.iBackToMainHud);
    }

    class TipsItem{
        public enum tipsTag{
            Magent,
            CrystalBag,
            Wand,
            HPRecover,
            NULL = -1,
        }
        /// <summary>
        /// NULL (-1) marks "no tip" both for a fresh item and for the shared current-tag field.
        /// </summary>
        public tipsTag _tipstag = tipsTag.NULL;
        public Button _button;
        public Image _imgTips;
        /// <summary>
        /// This item's own visible state, flipped by OnClick and read by the timer.
        /// </summary>
        private bool _bshow;
        public TipsItem(tipsTag tag,Button btn,Image img)
        {
            _tipstag = tag;
            _button = btn;
            _imgTips = img;
            _bshow=false;
            wait=new WaitForSeconds(ftimesteplong);
            Show(_bshow);
            _lsItems.Add(this);
        }
        /// <summary>
        /// Shared by all items and names the tip shown now. The timer of any other tip sees a
        /// mismatch and hides itself.
        /// </summary>
        private static tipsTag _scurrentshowTag = tipsTag.NULL;
        /// <summary>
        /// Counts nominal timer steps of ftimesteplong each, not measured frame time. It is reset
        /// whenever a timer starts.
        /// </summary>
        private float ftimestep;
        /// <summary>
        /// Static, so it outlives a canvas and collects every item constructed until ResetItems
        /// clears it.
        /// </summary>
        static List<TipsItem> _lsItems = new List<TipsItem>();
        public static MonoBehaviour _goCorutine=null;
        public static float _showTimelong=0;
        /// <summary>
        /// The polling interval in seconds. The WaitForSeconds built from it is reused across loops
        /// instead of being created each step.
        /// </summary>
        static float ftimesteplong = 0.02f;
        private WaitForSeconds wait;
        public static void ResetItems()
        {
            _lsItems.Clear();
        }
        /// <summary>
        /// Ignores clicks from other objects and from disabled buttons. A click toggles the tip, so
        /// a second click hides it early.
        /// </summary>
        public void OnClick(GameObject go)
        {
            if (go==_button.gameObject && _button.enabled)
            {
                _bshow = !_bshow;
                Show(_bshow);
            }
        }
        void Show(bool bshow=true)
        {
            // Hides every registered tip first, including this one, then shows this one, so at
            // most one tip image is visible.
            if (bshow)
            {
                _lsItems.ForEach((ti)=>{
                    ti.Show(false);
                });
                _scurrentshowTag = _tipstag;
                _bshow=true;
                _imgTips.gameObject.SetActive(true);
                _goCorutine.StartCoroutine(selfDestoryProc());
            }
            else
            {
                // Clears the shared tag only if it still names this item, so hiding a stale tip
                // cannot wipe another tip's claim.
                if (_scurrentshowTag==_tipstag)
                {
                    _scurrentshowTag = tipsTag.NULL;
                }
                _bshow=false;
                _imgTips.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Used by the timer. Unlike Show(false) it leaves the shared tag alone.
        /// </summary>
        void Hide()
        {
            _bshow=false;
            _imgTips.gameObject.SetActive(false);
        }
        /// <summary>
        /// Polls every 0.02 seconds and hides the tip once the step count passes _showTimelong,
        /// another tip takes over, or the tip is toggled off. With _showTimelong at 1, the count
        /// passes 1 after about 51 steps.
        /// </summary>
        IEnumerator selfDestoryProc()
        {
            ftimestep = 0;
            while (true)
            {
                if (ftimestep>_showTimelong || _scurrentshowTag!=_tipstag || !_bshow)
                {
                    Hide();
                    break;
                }
                yield return wait;
                ftimestep += ftimesteplong;
            }
            yield return null;
        }
    }

}
