/*
 * A task and achievement canvas that shows one of two roots according to showType. ChangeShowArea
 * runs from OnEnable and whenever showType actually changes; it sets the header title, toggles the
 * roots and refreshes the visible list. A DailyTasksList component on the same object handles the
 * task list. The achievement list is built from twAchieveManager's records on first use and
 * rebound in place afterwards.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;


public class twUICanvasTaskNAchieve : twUICanvasBase 
{
    public enum ShowTag //描述任务/成就.
    {
        ShowTask,
        ShowAchievement,
    }

    /// <summary>
    /// Assigning the value already held does nothing; to force a refresh, call the public
    /// ChangeShowArea directly.
    /// </summary>
    public ShowTag showType
    {
        set
        {
            if (_showtype != value)
            {
                _showtype = value;
                ChangeShowArea();
            }
        }
        get
        {
            return _showtype;
        }
    }

    #region element

    [Header("Task")]
    public GameObject TaskUIRoot;

    [Header("Achivement")]
    public GameObject AchieveUIRoot;
    public RectTransform AchieveListParent;
    public twUIWidgtsAchiveItem AchieveOriItem;

    bool bListAhieveInited = false;
    //成就列表
    void UpdateAchievementList()
    {
        // The first pass sorts the records with ahievecompare and clones AchieveOriItem once per
        // record, tagging any added component AchiveListItem. Later passes re-sort and bind item i
        // to record i, so the items follow the new order without being recreated.
        if (Singleton<twAchieveManager>.instance.twAchieveRecord != null && bListAhieveInited == false)
        {
            lsAchievementItem.Clear();
            // The sort works in place on the manager's own list, so the order changes for every
            // other reader of that list too.
            Singleton<twAchieveManager>.instance.twAchieveRecord.Sort(ahievecompare);
            Singleton<twAchieveManager>.instance.twAchieveRecord.ForEach((ar) =>
            {
                Achievement a = ar._achieve;
                GameObject go = UnityEngine.Object.Instantiate<GameObject>(AchieveOriItem.gameObject);
                go.transform.SetParent(AchieveListParent.transform);
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                twUIWidgtsAchiveItem si = go.GetComponent<twUIWidgtsAchiveItem>();
                if (si == null)
                {
                    si = go.AddComponent<twUIWidgtsAchiveItem>();
                    si.WidgtsTag = twUIWidgtsTag.AchiveListItem;
                }
                si.AttachCanvas(this);
                AddWidgts(si.WidgtsTag, si);

                si.InitContent(ar);
                lsAchievementItem.Add(si);

            });
            bListAhieveInited = true;
        }
        else
        if (Singleton<twAchieveManager>.instance.twAchieveRecord != null && bListAhieveInited == true)
        {
            Singleton<twAchieveManager>.instance.twAchieveRecord.Sort(ahievecompare);
            // A count mismatch is only logged, and the items keep their old content.
            if (lsAchievementItem.Count != Singleton<twAchieveManager>.instance.twAchieveRecord.Count)
            {
                Debug.Log("成就列表数量与数据层不符，无法刷新");
                return;
            }
            int i = 0;
            Singleton<twAchieveManager>.instance.twAchieveRecord.ForEach((ar) =>
            {
                Achievement a = ar._achieve;
                lsAchievementItem[i].InitContent(ar);
                i++;

            });
        }
    }

    //任务列表
    void UpdateTaskList()
    {
        // This needs a DailyTasksList component on this GameObject.
        DailyTasksList dtlist = this.GetComponent<DailyTasksList>();
        dtlist.updateList();
    }

    List<twUIWidgtsAchiveItem> lsAchievementItem = new List<twUIWidgtsAchiveItem>();

    /// <summary>
    /// Achievements are shown first until showType is changed.
    /// </summary>
    ShowTag _showtype = ShowTag.ShowAchievement;
    twAchieveManager tahieve;

    #endregion

    #region UI framework interface
    protected override void OnInitComplete()
    {
        base.OnInitComplete();
        tahieve = Singleton<twAchieveManager>.instance;
        _titlename = "任务";
    }


    void OnEnable()
    {
        ChangeShowArea();
    }

    void OnDisable()
    {
    }

    void OnSingletonIitCompleted()
    {
        m_bcanshow = _gEvent.SingletonInited;
    }

    bool m_bcanshow = false;



    public void ChangeShowArea()
    {
        if (_showtype == ShowTag.ShowTask)
        {
            Singleton<twUIManager>.Instance.UpdateTitle("任务");
            TaskUIRoot.SetActive(true);
            AchieveUIRoot.SetActive(false);
            UpdateTaskList();
        }
        else
        if (_showtype == ShowTag.ShowAchievement)
        {
            Singleton<twUIManager>.Instance.UpdateTitle("成就");
            TaskUIRoot.SetActive(false);
            AchieveUIRoot.SetActive(true);
            UpdateAchievementList();
        }
    }


    /// <summary>
    /// One comparer instance is reused for every sort.
    /// </summary>
    AchieveRecordCompare ahievecompare = new AchieveRecordCompare();

    public override void FadeInComplete()
    {
        base.FadeInComplete();
    }

    public override void BeforeFadeIn()
    {
        base.BeforeFadeIn();
    }

    public override void BeforeFadeOut()
    {
        base.BeforeFadeOut();
    }

    /// <summary>
    /// After the base handling, sends iBackToMainHud to the UI manager.
    /// </summary>
    protected override void OnBack()
    {
        base.OnBack();
        Singleton<twUIManager>.instance.OnCanvasCmd(this, twUICmd.iBackToMainHud);
    }
    #endregion


}
