/*
 * Debug panel for daily tasks and currencies. Start wires each button to a listener that reads an
 * input field, spends currency, counts an ad view or resets the stored task counters. The task
 * listeners end by calling updateTask, which rebuilds one long status string from GameStats and
 * twDailyTasksManager into textTask. OnEnable refreshes that text each time the panel opens.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TaskDebug : twUICanvasBase
{
    public Button           btn1;
    public InputField       inputFld1;
    public Button           adbtnAd;
    public Button           resetbtn;
    public Text             textTask;
    public InputField       inputFldCurrency;
    public Button           btnCrystal;
    public Button           btnDiamond;
    public Button           btnSoulStone;
    public Button           adbtnClose;

    void Start()
    {
        // int.Parse throws a FormatException on empty or non-numeric text, which ends the listener
        // before updateTask runs.
        btn1.onClick.AddListener(delegate
        {
            string s = inputFld1.text;
            int ri = int.Parse(s);

            List<DailyTasksRecord> recordTasks = twDailyTasksManager.Instance.getDailyTasksRecord();
            for (int i = recordTasks.Count - 1; i >= 0; i--)
            {
                DailyTasksRecord recordtask = recordTasks[i];
            }
            updateTask();
        });

        btnCrystal.onClick.AddListener(delegate 
        {
            string s = inputFldCurrency.text;
            int i = int.Parse(s);

            // One input field feeds all three currency buttons; these listeners do not refresh the
            // status text.
            VirtualCurrency.UseCurrency(VirtualCurrency.CurrencyType.Crystal, i);
        }
        );

        btnDiamond.onClick.AddListener(delegate 
        {
            string s = inputFldCurrency.text;
            int i = int.Parse(s);

            VirtualCurrency.UseCurrency(VirtualCurrency.CurrencyType.Diamond, i);
        }
       );

        btnSoulStone.onClick.AddListener(delegate 
        {
            string s = inputFldCurrency.text;
            int i = int.Parse(s);

            VirtualCurrency.UseCurrency(VirtualCurrency.CurrencyType.SoulStone, i);
        }
       );

        adbtnClose.onClick.AddListener(delegate
        {
            // Hides the object of the instance held by Singleton<twUICanvasBase>.
            Singleton<twUICanvasBase>.Instance.gameObject.SetActive(false);
        });

        adbtnAd.onClick.AddListener(delegate 
        {
            // Each press adds one to the ad view count and saves GameStats before the text is
            // rebuilt.
            twGameManager.GetGameManager().GameStats.TaskAdTimeCount++;
            twGameManager.GetGameManager().GameStats.SaveGameStat();

            updateTask();
        }
       );

        resetbtn.onClick.AddListener(delegate
        {
            // Clears the three counters the panel shows and saves them; the current task list in
            // twDailyTasksManager is left as it is.
            twGameManager.GetGameManager().GameStats.TaskCount = 0;
            twGameManager.GetGameManager().GameStats.TaskAdTimeCount = 0;
            twGameManager.GetGameManager().GameStats.TaskCompleteTime = 0;
            twGameManager.GetGameManager().GameStats.SaveGameStat();
            updateTask();
        });
    }
    void OnEnable()
    {
        updateTask();
    }
    public void updateTask()
    {
        // Leaves the previous text in place when no game manager exists.
        if (null == twGameManager.GetGameManager())
            return;

        GameStats stat = twGameManager.GetGameManager().GameStats;

        List<DailyTasksRecord> recordTasks = twDailyTasksManager.Instance.getDailyTasksRecord();
        string debugs = string.Empty;

        debugs += " 今天的完成的任务次数:"+stat.TaskCount+"  ";
        debugs += " 当前的任务数:"+recordTasks.Count+"  ";
        debugs += " 当前广告观看次数:"+stat.TaskAdTimeCount+"  ";
        debugs += " 当前任务完成的时间:" + stat.TaskCompleteTime + "  ";
        // Only the first two current tasks are listed; the count checks stop out-of-range indexing
        // when fewer exist.
        if(recordTasks.Count>0)
            debugs += " 当前的任务1:"+recordTasks[0].ID+" "+ recordTasks[0].Description + "  ";
        if(recordTasks.Count>1)
            debugs += " 当前的任务2:" + recordTasks[1].ID +" "+ recordTasks[1].Description + "  ";
        debugs += " 已完成的任务有:";
        foreach(string mer in twDailyTasksManager.Instance.dilyTaskCompletes)
        {
           debugs += " " + mer + ",  ";
        }
        debugs += " 已完成的任务详情:";
        // The completed entries are only IDs, so DailyTasks looks them up again to print each
        // one's ID and description.
        List<DailyTasksRecord> recordDebug = DailyTasks.instance.GetRecordTasksData(twDailyTasksManager.Instance.dilyTaskCompletes);
        foreach (DailyTasksRecord mer in recordDebug)
        {
            debugs += " " + mer.ID + " " + mer.Description + ",  ";
        }

        textTask.text = debugs;

    }
}
