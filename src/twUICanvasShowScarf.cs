/*
 * Shows the scarf list and a detail area for the selected scarf. OnInitComplete gathers the name,
 * description and info Text fields into a UIScarfInfoShowArea, builds one list item per scarf
 * record from HeroInfoSet and sets up the gift-pack button. SelectScarfChanged is the int callback
 * and handles two commands: "OnSelectScarf" deselects the other items and shows the chosen scarf's
 * stats, and "OnActiveScarf" refreshes the other items. On enable and after fade-in,
 * ScarfManager's current and last selection are both reset to the active scarf, so the list
 * reopens on what is equipped.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class twUICanvasShowScarf : twUICanvasBase {

    public twUIWidgtsScarfItem ScarfItemPrefab;
    public GameObject ScarfParent;

    #region Element


    //UI显示区域
    private Button btnBack;

    /// <summary>
    /// InitScarfList fills this once, with one item per non-null record; both command branches of
    /// SelectScarfChanged walk it.
    /// </summary>
    List<twUIWidgtsScarfItem> lsScarfItem = new List<twUIWidgtsScarfItem>();

    UIScarfInfoShowArea _infoShow;
    /// <summary>
    /// Writes scarf text into a fixed set of Text slots in order, with UpdateIndex as the next slot
    /// to fill.
    /// </summary>
    class UIScarfInfoShowArea
    {
        public const int MAX_INFO_COUNT = 6;
         const string strEmpty = "";
     public   const string strHead = "txtScarfInfo_";

        Text _title;
        Text _desc;
        List<Text> _info = new List<Text>();

        int UpdateIndex=0;

        public UIScarfInfoShowArea(Text title, Text desc, List<Text>info)
        {
            _title = title;
            _desc = desc;
            _info = info;
        }

        #region 刷新信息

        public void ClearScarfInfo()
        {
            _title.text = string.Empty;
            _desc.text = string.Empty;
            UpdateIndex = 0;
            for (int i = 0; i < _info.Count; i++)
            {
                UpdateRecord(strEmpty);
            }
        }

        /// <summary>
        /// A null record leaves the display as it was. Otherwise each stat above zero takes the
        /// next slot, in the fixed order below, and stats at zero take none, so lines pack upward.
        /// Example: a scarf with Magnet_time 5 and Wand_Effect 2 puts the magnet line in slot 0 and
        /// the wand line in slot 1, leaving the rest empty. Score_Add and Crystal_Add are
        /// multiplied by 100 before the % sign; Discount is printed as stored.
        /// </summary>
        public void UpdateScarfInfo(ScarfRecord sr)
        {
            if (sr == null)
            {               
                return;
            }
            for (int i = 0; i < _info.Count; i++)
            {
                _info[i].text = strEmpty;
            }

            _title.text = sr.Name;
            _desc.text = sr.Description;
            UpdateIndex = 0;


            string strInfo;
            if (sr.Magnet_time > 0)
            {
                strInfo = "磁铁持续时间:+" + sr.Magnet_time +"秒";
                UpdateRecord(strInfo);
            }

            if (sr.Crystal_Effect >0)
            {
                strInfo = "水晶袋效果增加:+" + sr.Crystal_Effect + "个";
                UpdateRecord(strInfo);
            }

            if (sr.Wand_Effect >0)
            {
                strInfo = "魔法棒效果增加:+" + sr.Wand_Effect + "个";
                UpdateRecord(strInfo);
            }

            if (sr.Heard_LimitPlus >0)
            {
                strInfo = "心上限加成:+" + sr.Heard_LimitPlus;
                UpdateRecord(strInfo);
            }

            if (sr.Score_Add >0 ) 
            {
                strInfo = "分数加成:+" + sr.Score_Add * 100 + "%";
                UpdateRecord(strInfo);
            }

            if (sr.Crystal_Add> 0)
            {
                strInfo = "水晶加成:+" +sr.Crystal_Add * 100  + "%";
                UpdateRecord(strInfo);
            }

            if (sr.Discount >0)
            {
                strInfo = "购买折扣:+" + sr.Discount + "%";
                UpdateRecord(strInfo);
            }

            for (int i= UpdateIndex; i < _info.Count; i++)
            {
                UpdateRecord(strEmpty);
            }
        }
        /// <summary>
        /// Lines beyond the last slot are dropped. When more stats are positive than there are
        /// slots, the ones latest in the order above do not appear.
        /// </summary>
        void UpdateRecord(string sinfo)
        {
            if (UpdateIndex >= _info.Count)
            {
                return;
            }
            _info[UpdateIndex].text = sinfo;
            UpdateIndex++;
        }
        #endregion
    }

    Button btnToutorialRef;

    #endregion

    #region UI framework interface
    /// <summary>
    /// _infoShow has to exist before InitScarfList runs, because that method ends by showing the
    /// equipped scarf through it.
    /// </summary>
    protected override void OnInitComplete()
    {
        base.OnInitComplete();
        _titlename= "显示披风";

        OnCommonIntCallBack = SelectScarfChanged;

        Text textName;
        Text textDesc;
        //长把模型区域---角色信息
        dictText.TryGetValue("txtScarfName",out textName);
        //长把模型区域---角色描述
        dictText.TryGetValue("txtScarfDesc", out textDesc);

        List<Text> texts = new List<Text>();

        // Slot names run from strHead plus 0 up to MAX_INFO_COUNT - 1. Names that dictText lacks
        // are skipped, so texts holds only the slots found, in index order, and may be shorter
        // than MAX_INFO_COUNT.
        for(int i=0;i< UIScarfInfoShowArea.MAX_INFO_COUNT; i++)
        {
            string key = UIScarfInfoShowArea.strHead + i;
            Text temp;
            if (dictText.TryGetValue(key, out temp))
            {
                texts.Add(temp);
            }
        }

        _infoShow = new UIScarfInfoShowArea(textName, textDesc, texts);

        InitScarfList();

        InitButtonClick("btnLibaoScarf",ref btnLibaoScarf , this.OnLibaoScarfClick);

        updateLiboScarf();
    }


    Button btnLibaoScarf;

    /// <summary>
    /// The gift-pack button's parent stays visible until the "IsBuyScarf" preference holds a
    /// nonzero value. Hiding the parent hides the whole container, not just the button.
    /// </summary>
    public void updateLiboScarf()
    {
        int buyScarf = PlayerPrefs.GetInt("IsBuyScarf",0);
        if(buyScarf == 0)
        {
            btnLibaoScarf.transform.parent.gameObject.SetActive(true);
        }else
        {
            btnLibaoScarf.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Opens the Dlg_libaoScarf canvas with the "LibaoScarf" action, but only when the sender is
    /// this button and the button is enabled.
    /// </summary>
    void OnLibaoScarfClick(GameObject go)
    {
        if (go == btnLibaoScarf.gameObject)
        {
            if (btnLibaoScarf.enabled)
            {
                Singleton<twUIManager>.Instance.CallCavasAction(
                  twUICanvasTag.Dlg_libaoScarf,
                  "LibaoScarf", string.Empty);
                SoundManager.GetSoundManager().PlayMenuTransition();
            }
        }
    }

    public override void FadeOutComplete()
    {
        base.FadeOutComplete();
    }

    void OnEnable()
    {
        ForceInitListItem();
    }

    /// <summary>
    /// Current and last selection are set to the same active scarf, so SelectScarfChanged skips the
    /// preview and tutorial step. It only deselects the other items and shows the info, and then
    /// every item refreshes its state.
    /// </summary>
    public void ForceInitListItem()
    {
        Singleton<ScarfManager>.instance.CurrentSelectScarf = Singleton<ScarfManager>.instance.GetCurrentActiveScarf();
        Singleton<ScarfManager>.Instance.LastSelectScarf = Singleton<ScarfManager>.Instance.CurrentSelectScarf;
        SelectScarfChanged("OnSelectScarf", Singleton<ScarfManager>.instance.CurrentSelectScarf);

        UpdateScarfButtonState();
    }

    /// <summary>
    /// Switches the main-menu touch mode to ScarfView, repeats the resync done in
    /// ForceInitListItem, then asks Libao to show the gift for the scarf screen.
    /// </summary>
    public override void FadeInComplete()
    {
        base.FadeInComplete();
        _gEvent.ChangeMainMenuTouchMode(MainMenuTouch.eTouchMode.ScarfView);
        
        //初始化 根据角色装备选中的id
		Singleton<ScarfManager>.instance.CurrentSelectScarf = Singleton<ScarfManager>.instance.GetCurrentActiveScarf();
        Singleton<ScarfManager>.Instance.LastSelectScarf = Singleton<ScarfManager>.Instance.CurrentSelectScarf;
		SelectScarfChanged("OnSelectScarf",Singleton<ScarfManager>.instance.CurrentSelectScarf);

        UpdateScarfButtonState();

        //展示礼包
        Libao.show(Libao.LibaoByScreenName.ScarfScreen);
    }

    void UpdateScarfButtonState()
    {
        if (lsScarfItem != null && lsScarfItem.Count > 0)
        {
            lsScarfItem.ForEach((si) =>
            {
                si.UpdateScarfState();
            });
        }
    }

    public override void BeforeFadeIn()
    {
        base.BeforeFadeIn();
    }

    public override void BeforeFadeOut()
    {
        base.BeforeFadeOut();
    }

    protected override void OnBack()
    {
        base.OnBack();
        Singleton<twUIManager>.instance.OnCanvasCmd(this, twUICmd.iScarfBackToMainHud);
    }


    /// <summary>
    /// Records are read by index from 0 to ScarfCount - 1, and null ones are skipped. Each clone
    /// sits under ScarfParent at local zero with unit scale. If the prefab lacks the item
    /// component, one is added and tagged ScarfListItem before it is registered with AddWidgts
    /// under its tag.
    /// </summary>
    void InitScarfList()
    {
        Vector3 vec3Scale = new Vector3(1, 1, 1);
        int scarfCount= Singleton<HeroInfoSet>.instance.ScarfCount;
        for(int i=0; i< scarfCount; i++)
        {
            ScarfRecord sr= Singleton<HeroInfoSet>.instance.GetScarfInfoByIndex(i);
            if (sr != null)
            {
                GameObject go = UnityEngine.Object.Instantiate<GameObject>(ScarfItemPrefab.gameObject);
                go.transform.SetParent(ScarfParent.transform as RectTransform);
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = vec3Scale;
                twUIWidgtsScarfItem si = go.GetComponent<twUIWidgtsScarfItem>();
                if (si == null)
                {
                    si = go.AddComponent<twUIWidgtsScarfItem>();
                    si.WidgtsTag = twUIWidgtsTag.ScarfListItem;
                }
                si.AttachCanvas(this);
                AddWidgts(si.WidgtsTag, si);

                si.InitScarf(sr);
                lsScarfItem.Add(si);
            }
        }


        ScarfRecord sr2 = Singleton<HeroInfoSet>.instance.GetScarfInfo( twGameProgress.GetHeroEquipedScarf());
        if(sr2!=null)
            OnUpdateScarfInfo(sr2);
    }

    void OnBackClick(GameObject go)
    {
        if (go == btnBack.gameObject)
        {
            if (btnBack.enabled)
            {
                Singleton<twUIManager>.Instance.OnCanvasCmd(this, twUICmd.iScarfBackToMainHud);
            }
        }
    }

    //显示的披风信息
    void OnUpdateScarfInfo(ScarfRecord sr)
    {
        _infoShow.UpdateScarfInfo(sr);
    }

    void SelectScarfChanged(string cmd ,int iScarfID)
    {
        if (cmd.Equals("OnSelectScarf"))
        {
			// Preview and tutorial progress run only when the new ID differs from LastSelectScarf;
			// both IDs are cast to ScarfEffectTag for the preview.
			if( iScarfID != Singleton<ScarfManager>.instance.LastSelectScarf)
			{
                Singleton<twUIManager>.Instance.toutorialCanvas.UpdateProgress(ToutorialTriggerKey.iScarfView);
				Singleton<ScarfManager>.Instance.ShowMainMenuScarfPreview((ScarfEffectTag)Singleton<ScarfManager>.instance.LastSelectScarf,(ScarfEffectTag)iScarfID);
			}

            // Items with another ID are deselected. The matching item keeps its own state and
            // supplies the data shown; if no item matches, the info area keeps its previous
            // content.
            lsScarfItem.ForEach((si) =>
            {
                if (si.ScarfID != iScarfID)
                {
                    si.Selected = false;
                }
                else
                {
                    OnUpdateScarfInfo(si.GetScarfData());
                }
            });
        }
        else
        if (cmd.Equals("OnActiveScarf"))
        {
            // Unlike selection, activation always counts toward tutorial progress, and it
            // refreshes every item except the one just activated.
            Singleton<twUIManager>.Instance.toutorialCanvas.UpdateProgress(ToutorialTriggerKey.iScarfView);
            lsScarfItem.ForEach((si) => {
                if (si.ScarfID!=iScarfID)
                {
                    si.UpdateScarfState();
                }
            });
        }
    }



    #endregion


}
