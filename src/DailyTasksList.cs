/*
 * Builds the daily task list under contentPanel from the records twDailyTasksManager returns, or a
 * single placeholder row when no task is left, and then asks the DailyTasksPop on the same object
 * to refresh the chest summary. A task row can be swapped for a new task, and the placeholder can
 * cut the wait for the next task. When PLATFORM_TYPE is 1 these actions play a video ad; otherwise
 * they spend diamonds. Both paths end in a callback that saves GameStats and calls updateList
 * again. Update runs the countdown on the placeholder each frame and rebuilds the list once when
 * the wait is over.
 */
using UnityEngine;
using System.Collections.Generic;
using DesignPatterns;
using UnityEngine.UI;
using Assets.SmartLocalization;
using DG.Tweening;

///描        述:      管理每日任务列表
public class DailyTasksList : Singleton<DailyTasksList>
{
    [Header("有任务显示的item")] public GameObject itemGameObject;  
    [Header("没有任务显示的item")] public GameObject itemDfGameObject; 
    /// <summary>
    /// Records from the last updateList; HandleShowResult passes this same list back to
    /// UpdateDailyTasksData along with the record being swapped.
    /// </summary>
    private List<DailyTasksRecord> itemList;
    [Header("父容器")] public Transform contentPanel;
    /// <summary>
    /// Set only by PopulateDefaultList, and Update skips the countdown while it is null. When task
    /// rows replace the placeholder, the destroyed Text compares equal to null through Unity's
    /// overloaded check, so the countdown stops as well.
    /// </summary>
    private Text defaultContent;
    /// <summary>
    /// Latch for Update: set when the wait has run out so updateList runs once instead of every
    /// frame, and cleared again while time remains.
    /// </summary>
    private bool isUpdate;

    /// <summary>
    /// Holds an ID only during the updateList call inside HandleShowResult, so the grade pulse in
    /// PopulateList plays once, right after a swap.
    /// </summary>
    private string updateTaskId = string.Empty;
    void Start()
    {
    }

    /// <summary>
    /// Needs a DailyTasksPop on the same GameObject: GetComponent returns null otherwise and the
    /// call after it throws.
    /// </summary>
    public void updateList()
    {
        itemList = twDailyTasksManager.Instance.getDailyTasksRecord();
        if (itemList.Count > 0)
        {
            PopulateList();
        }
        else
        {
            PopulateDefaultList();
        }

        DailyTasksPop dailyInstance = GetComponent<DailyTasksPop>();
        dailyInstance.updateDilyTaskInfo();
    }

    void PopulateList()
    {
        var list = new List<GameObject>();
        // All current rows are removed before rebuilding so rows never pile up. Unity destroys at
        // the end of the frame, so old and new rows share the panel until then.
        foreach (Transform child in contentPanel)
        {
            list.Add(child.gameObject);
        }
        list.ForEach(child => Destroy(child));


        foreach (DailyTasksRecord item in itemList)
        {
            GameObject newItem = Instantiate(itemGameObject) as GameObject;
            DailyTasksItem dailyTasks_item = newItem.GetComponent<DailyTasksItem>();
            dailyTasks_item.txtName.text = item.Name;

            try
            {

                // Content is a format string whose {0} receives the red progress text. For
                // example, progress 2 and Count 5 give "2/5".
                string strTask = string.Format(item.Content, "<color=#E7001BFF>" + item.progress + "/" + item.Count + "</color>");
                dailyTasks_item.txtDescription.text = strTask;

            }
            catch (System.Exception)
            {
                dailyTasks_item.txtDescription.text = item.Description;

            }


            // The second reward slot stays hidden unless the record has at least two rewards.
            dailyTasks_item.reward_txt2.gameObject.SetActive(false);
            dailyTasks_item.reward_Image2.gameObject.SetActive(false);
            int i = 0;

            // The first reward fills slot 1, and every later reward overwrites slot 2. With three
            // rewards, slot 2 ends up showing the third one.
            foreach (KeyValuePair<VirtualCurrency.CurrencyType, int> itemreward in item.rewardes)
            {

                if (i == 0)
                {
                    dailyTasks_item.reward_txt1.text = "x" + itemreward.Value;
                    dailyTasks_item.reward_Image1.sprite = SpriteContainer.GetSprite(VirtualCurrency.GetVirtualCurrencyIcon(itemreward.Key));
                }
                else
                {
                    dailyTasks_item.reward_txt2.text = "x" + itemreward.Value;
                    dailyTasks_item.reward_Image2.sprite = SpriteContainer.GetSprite(VirtualCurrency.GetVirtualCurrencyIcon(itemreward.Key));
                    dailyTasks_item.reward_txt2.gameObject.SetActive(true);
                    dailyTasks_item.reward_Image2.gameObject.SetActive(true);
                }

                i++;
            }


            dailyTasks_item.imageTask1.sprite = SpriteContainer.GetSprite(item.Iconname);
            // Stars 2 to 5 are reset first and then lit cumulatively. For example, Quality 4
            // lights stars 2, 3 and 4, and Quality 1 or lower lights none.
            dailyTasks_item.imggrade2.gameObject.SetActive(false);
            dailyTasks_item.imggrade3.gameObject.SetActive(false);
            dailyTasks_item.imggrade4.gameObject.SetActive(false);
            dailyTasks_item.imggrade5.gameObject.SetActive(false);
            if (item.Quality >= 2)
            {
                dailyTasks_item.imggrade2.gameObject.SetActive(true);
            }
            if (item.Quality >= 3)
            {
                dailyTasks_item.imggrade3.gameObject.SetActive(true);
            }
            if (item.Quality >= 4)
            {
                dailyTasks_item.imggrade4.gameObject.SetActive(true);
            }
            if (item.Quality >= 5)
            {
                dailyTasks_item.imggrade5.gameObject.SetActive(true);
            }
            // The click delegates read dailyTasks_item.item when the button is pressed, so they
            // act on the record stored here.
            dailyTasks_item.item = item;
            // Only the button that matches the platform gets a listener and is shown; the other
            // stays hidden.
            if (_gVariable.PLATFORM_TYPE == 1)
            {
                dailyTasks_item.btnUpdateTask.onClick.AddListener(delegate ()
                {
                    OnClickUpdateButton(dailyTasks_item.item);
                });
                dailyTasks_item.btnUpdateTask.gameObject.SetActive(true);
                dailyTasks_item.btnUpdateTask_android.gameObject.SetActive(false);

            }
            else
            {
                dailyTasks_item.btnUpdateTask_android.onClick.AddListener(delegate ()
                {
                    OnClickUpdateButton(dailyTasks_item.item);
                });
                dailyTasks_item.btnUpdateTask.gameObject.SetActive(false);
                dailyTasks_item.btnUpdateTask_android.gameObject.SetActive(true);

            }
            // SetParent keeps the world position by default, so the local position and scale are
            // reset afterwards to place the row at the panel origin at normal size.
            newItem.transform.SetParent(contentPanel);
            newItem.transform.localPosition = Vector3.zero;
            newItem.transform.localScale = Vector3.one;

            newItem.SetActive(true);

            // The pulse plays only for a row with Quality above 3 whose ID matches updateTaskId.
            // The grade grows to double size over 0.6 seconds and then snaps back to 1.
            if (item.Quality > 3)
            {
                if (updateTaskId == item.ID)
                {
                    dailyTasks_item.grade.rectTransform.DOScale(new Vector3(2f, 2f, 0), 0.6f).Play().OnComplete(() =>
                     {
                         dailyTasks_item.grade.rectTransform.localScale = new Vector3(1, 1, 0);
                     });
                }

            }

        }

    }

    /// <summary>
    /// Replaces all rows with one placeholder. It shows either the all-done text or the next-task
    /// countdown with a skip button.
    /// </summary>
    void PopulateDefaultList()
    {
        var list = new List<GameObject>();
        foreach (Transform child in contentPanel)
        {
            list.Add(child.gameObject);
        }

        list.ForEach(child => Destroy(child));
        GameObject newItem = Instantiate(itemDfGameObject);
        DailyTasksDefaultItem dailyTasks_item = newItem.GetComponent<DailyTasksDefaultItem>();

        // All three buttons send the same key, so they share the case in OnClickButton, which
        // picks the ad, the purchase or the free tutorial path.
        dailyTasks_item.strIndex = "videoBtn";
        dailyTasks_item.videoBtn.onClick.AddListener(delegate ()
        {
            OnClickButton(dailyTasks_item.strIndex);
        });
        dailyTasks_item.videoBtn_android.onClick.AddListener(delegate ()
        {
            OnClickButton(dailyTasks_item.strIndex);
        });
        dailyTasks_item.videoBtn_Tutorial.onClick.AddListener(delegate ()
        {
            OnClickButton(dailyTasks_item.strIndex);
        });
        defaultContent = dailyTasks_item.content;
        newItem.transform.SetParent(contentPanel);
        newItem.transform.localPosition = Vector3.zero;
        newItem.transform.localScale = Vector3.one;

        newItem.SetActive(true);

        // A TaskCount of 5 or more hides every skip button and shows the all-done title and
        // message. The countdown in Update also stops at that count.
        if (5 <= twGameManager.GetGameManager().GameStats.TaskCount)
        {
            dailyTasks_item.videoBtn.gameObject.SetActive(false);
            dailyTasks_item.videoBtn_android.gameObject.SetActive(false);
            dailyTasks_item.videoBtn_Tutorial.gameObject.SetActive(false);
            dailyTasks_item.content.text = "恭喜您，今天任务已经全部完成";
            dailyTasks_item.Tile.text = "任务全部完成";
        }
        else
        {
            dailyTasks_item.Tile.text = "下一个任务";
            // Until the first-refresh tutorial group is completed, only the tutorial button is
            // shown, whatever the platform.
            bool tutoralClicked = twUICanvasTutorialGroups.GetTutorialGroupKeyCompleted(TutorialGroupTriggerKey.iFirstTaskRefresh);

            if (!tutoralClicked)
            {
                dailyTasks_item.videoBtn.gameObject.SetActive(false);
                dailyTasks_item.videoBtn_android.gameObject.SetActive(false);
                dailyTasks_item.videoBtn_Tutorial.gameObject.SetActive(true);

            }
            else
            {
                dailyTasks_item.videoBtn_Tutorial.gameObject.SetActive(false);
                if (_gVariable.PLATFORM_TYPE == 1)
                {
                    dailyTasks_item.videoBtn.gameObject.SetActive(true);
                    dailyTasks_item.videoBtn_android.gameObject.SetActive(false);

                }
                else
                {
                    dailyTasks_item.videoBtn.gameObject.SetActive(false);
                    dailyTasks_item.videoBtn_android.gameObject.SetActive(true);

                }
            }
        }
    }

    /// <summary>
    /// The record goes into myitem because the outcome arrives later in a callback. The ad path
    /// logs Task_Refresh before the ad plays. The other path charges 5 diamonds and does nothing
    /// unless the purchase returns iSuccess.
    /// </summary>
    protected void OnClickUpdateButton(DailyTasksRecord _item)
    {
        myitem = _item;
        if (_gVariable.PLATFORM_TYPE == 1)
        {
            int e_code = (int)twAnalyticsTag.Task;
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("Task_Refresh", "1");
            twAnalyticsManager.AnalyticsEvent((twAnalyticsTag)e_code, data);
            AdsManager.Instance.ShowVideoAd(HandleShowResult);
        }
        else
        {
            string name = "更新任务";
            VirtualCurrency.CurrencyType type = VirtualCurrency.CurrencyType.Diamond;
            int money = 5;
            Singleton<twIAPManager>.Instance.PurchasDynamicItem(name, type, money, twUICanvasBase.GetCanvasByTag(twUICanvasTag.TaskNAchieve), ret =>
            {
                if (ret == PurchasRetCode.iSuccess)
                {
                    this.HandleShowResult(true);
                }
            });

        }

    }
    /// <summary>
    /// Record whose swap is waiting on an ad or purchase. A second click before the first callback
    /// arrives replaces it.
    /// </summary>
    DailyTasksRecord myitem;
    /// <summary>
    /// A false result changes nothing. On success the swap is applied and saved, and updateTaskId
    /// is set only around updateList so that the pulse plays in that single rebuild.
    /// </summary>
    private void HandleShowResult(bool result)
    {
        Debug.Log("视频播放的结果.result=" + result);
        if (result)
        {
            DailyTasksRecord old_value = twDailyTasksManager.Instance.UpdateDailyTasksData(itemList, myitem);
            if (old_value != null)
            {
                updateTaskId = old_value.ID;
            }
            twGameManager.GetGameManager().GameStats.SaveGameStat();
            updateList();
            updateTaskId = string.Empty;
        }
    }
    /// <summary>
    /// The countdown only runs while the placeholder text exists, the game manager and GameStats
    /// are present, and fewer than 5 tasks are done. Any exception is logged so the frame loop
    /// keeps going.
    /// </summary>
    void Update()
    {
        if (defaultContent != null && twGameManager.GetGameManager() && twGameManager.GetGameManager().GameStats)
        {
            try
            {
                if (5 > twGameManager.GetGameManager().GameStats.TaskCount)
                {
                    // Unlock time is TaskCompleteTime plus two hours. Each ad or purchase in
                    // TaskAdTimeCount moves "now" forward by 7200 seconds. For example, completed
                    // at 10:00 the unlock is at 12:00; at 11:15 with no ads the text shows 0 h 45
                    // m 0 s, and at 10:30 with one ad the effective now is 12:30, so the wait is
                    // over.
                    long ticks = twGameManager.GetGameManager().GameStats.TaskCompleteTime;
                    var dateTime = new System.DateTime(ticks);
                    dateTime = dateTime.AddHours(2);

                    var dateTimeNow = System.DateTime.Now;
                    long adTimeCount = twGameManager.GetGameManager().GameStats.TaskAdTimeCount * 7200;
                    dateTimeNow = dateTimeNow.AddSeconds(adTimeCount);

                    var dateTimeTicks = new System.TimeSpan(dateTimeNow.Ticks);
                    var dateTimeNowTicks = new System.TimeSpan(dateTime.Ticks);
                    // Duration makes the span positive whichever time is later. Only Hours,
                    // Minutes and Seconds are printed.
                    var timeSpan = dateTimeNowTicks.Subtract(dateTimeTicks).Duration();

                    if (dateTime.Ticks > dateTimeNow.Ticks)
                    {
                        defaultContent.text = "距离下次任务刷新还有 <color=#E7001BFF>" + timeSpan.Hours + " 时 " + timeSpan.Minutes + " 分 " + timeSpan.Seconds + " 秒</color>";
                        isUpdate = false;
                    }
                    else
                    {
                        // The wait is over, so the list is rebuilt once. The latch keeps later
                        // frames from rebuilding again until time remains once more.
                        if (!isUpdate)
                        {
                            isUpdate = true;
                            this.updateList();
                        }

                        defaultContent.text = "距离下次任务刷新还有 <color=#E7001BFF>" + 0 + " 时 " + 0 + " 分 " + 0 + " 秒</color>";
                    }
                }
            }
            catch (System.Exception ex)
            {
                Debug.LogError("倒计时功能有bug" + ex.Message);
            }

        }
    }


    /// <summary>
    /// Only the "videoBtn" key does anything; any other key is just logged.
    /// </summary>
    protected void OnClickButton(string strIndex)
    {

        switch (strIndex)
        {
            case "videoBtn":

                Debug.Log("BtnPlay");
                bool tutoralClicked = twUICanvasTutorialGroups.GetTutorialGroupKeyCompleted(TutorialGroupTriggerKey.iFirstTaskRefresh);
                // Before the tutorial is done, the skip is free: HandleShowVideoResult runs
                // directly without an ad and the event is logged under the Tutorial tag.
                if (!tutoralClicked)
                {
                    SoundManager.GetSoundManager().PlayClics();
                    HandleShowVideoResult(true);
                    //埋点
                    int e_code = (int)twAnalyticsTag.Tutorial;
                    Dictionary<string, object> data = new Dictionary<string, object>();
                    data.Add("Task_FreeClick", "1");
                    twAnalyticsManager.AnalyticsEvent((twAnalyticsTag)e_code, data);
                }
                else
                {
                    if (_gVariable.PLATFORM_TYPE == 1)
                    {
                        AdsManager.Instance.ShowVideoAd(HandleShowVideoResult);

                        int e_code = (int)twAnalyticsTag.Task;
                        Dictionary<string, object> data = new Dictionary<string, object>();
                        data.Add("Task_Accelerate", "1");
                        twAnalyticsManager.AnalyticsEvent((twAnalyticsTag)e_code, data);
                    }
                    else
                    {
                        // The non-ad path charges 10 diamonds to skip, and it acts only on
                        // iSuccess.
                        string name = "加速任务";
                        VirtualCurrency.CurrencyType type = VirtualCurrency.CurrencyType.Diamond;
                        int money = 10;
                        Singleton<twIAPManager>.Instance.PurchasDynamicItem(name, type, money, twUICanvasBase.GetCanvasByTag(twUICanvasTag.TaskNAchieve), ret =>
                        {
                            if (ret == PurchasRetCode.iSuccess)
                            {
                                this.HandleShowVideoResult(true);
                            }
                        });

                    }
                }
                break;
            default:

                Debug.Log("none,默认事件触发者是:" + strIndex);
                break;
        }
    }

    /// <summary>
    /// On success it adds one skip to TaskAdTimeCount, which pulls the unlock time in Update two
    /// hours closer. It then saves and rebuilds the list.
    /// </summary>
    private void HandleShowVideoResult(bool result)
    {
        Debug.Log("视频播放的结果.result=" + result);
        if (result)
        {
            twGameManager.GetGameManager().GameStats.TaskAdTimeCount++;
            twGameManager.GetGameManager().GameStats.SaveGameStat();
            this.updateList();
        }
    }
}
