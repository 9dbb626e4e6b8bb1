/*
 * Single persistent tracker for the current daily tasks. getDailyTasksRecord loads the list from
 * DailyTasks.instance, and setProgress passes game events to every record with a matching group. A
 * completed record is added to this game's completions, announced through taskRecords, dropped
 * from tracking, counted once for analytics and saved with the game stats. Emptying the list
 * stamps the completion time. For partial progress, the callback runs each time progress enters a
 * new trackyStep.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class twDailyTasksManager : MonoBehaviour {

	public const int adtime = 7200;
	public const int updateTaskHours = 2;
	public const int dailyTasksDisplayCount = 2;
	public const int dailyTasksMaxUpdateCout = 5;

	public List<DailyTasksRecord> trackedDailyTask = new List<DailyTasksRecord>();
	public List<string> dilyTaskCompletes = new List<string>();
	public List<DailyTasksRecord> currentGameTaskCompletes = new List<DailyTasksRecord>();

	/// <summary>
	/// The first instance to wake keeps itself across scene loads, and later ones destroy their own
	/// objects, so Instance stays null until one has woken.
	/// </summary>
	private static twDailyTasksManager _instance = null;

	public event EventHandler<twDailyTasksEventArgs> taskRecords;

	public static twDailyTasksManager Instance {
		get { return _instance; }
	}

	/// <summary>
	/// Replaces the tracked list entirely, and saves the stats only when the loaded list is not
	/// empty.
	/// </summary>
	public List<DailyTasksRecord> getDailyTasksRecord(){
		trackedDailyTask = DailyTasks.instance.GetDailyTasksData ();
		if (trackedDailyTask.Count > 0) {
			twGameManager.GetGameManager().GameStats.SaveGameStat ();
		}
		return trackedDailyTask;
	}

	public DailyTasksRecord GetDailyTasksSpecialData(){
		List<DailyTasksRecord> specialTasks = DailyTasks.instance.GetDailyTasksSpecialData ();
		if (specialTasks.Count > 0) {
			return specialTasks [0];
		}
		return null;
	}

	public DailyTasksRecord UpdateDailyTasksData(List<DailyTasksRecord> items, DailyTasksRecord updateItem){
		return DailyTasks.instance.UpdateDailyTasksData (items, updateItem);
	}

	void Awake(){
		if (_instance == null) {
			DontDestroyOnLoad (gameObject);
			_instance = this;
		} else {
			Destroy (gameObject);
		}
	}

	void Start(){
	}

	public void initDailyTasks(){
		getDailyTasksRecord ();
	}

	/// <summary>
	/// Returns the result for the first PerGame record and skips the save in that case; the stats
	/// are saved and false is returned only when no record is PerGame.
	/// </summary>
	public bool resetProgress(){
		currentGameTaskCompletes.Clear ();
		foreach (DailyTasksRecord record in trackedDailyTask) {
			if (record.gameType == "PerGame") {
				return record.resetProgress (record.ID, 0);
			}
		}
		twGameManager.GetGameManager().GameStats.SaveGameStat ();
		return false;
	}

	public void setProgress(string TaskGroup, int value, TaskType taskType, Action<string, int, int> callback = null){
		if (TaskGroup == "_totalsmallEnemyKilled") {
			Debug.LogError ("任务进度触发： id=" + TaskGroup + "  value=" + value);
		}
		// The loop walks backwards because completed records are removed inside it; a forward walk
		// would skip the record after each removal.
		for (int i = trackedDailyTask.Count - 1; i >= 0; i--) {
			DailyTasksRecord record = trackedDailyTask [i];
			if (record.TaskGroup == TaskGroup) {
				if (record.setProgress (TaskGroup, value, taskType)) {
					if (!currentGameTaskCompletes.Contains (record)) {
						currentGameTaskCompletes.Add (record);
					}
					twDailyTasksEventArgs args = new twDailyTasksEventArgs ();
					args.taskRecord = record;
					OnDailyTasks (args);
					trackedDailyTask.Remove (record);
					if (trackedDailyTask.Count == 0) {
						GameStats stats = twGameManager.GetGameManager().GameStats;
						// Set only when the last tracked task is done: the local time in ticks is
						// stored, the task count goes up and the ad counter restarts at zero.
						stats.TaskCompleteTime = DateTime.Now.Ticks;
						twGameManager.GetGameManager().GameStats.TaskCount++;
						twGameManager.GetGameManager().GameStats.TaskAdTimeCount = 0;
					}
					if (!dilyTaskCompletes.Contains (record.ID)) {
						dilyTaskCompletes.Add (record.ID);
						Dictionary<string, object> eventData = new Dictionary<string, object> ();
						eventData.Add ("DialyTaskCompleted", dilyTaskCompletes.Count);
						twAnalyticsManager.AnalyticsEvent (twAnalyticsTag.DailyTaskCompleted, eventData);
					} else {
						Debug.Log ("错误：存在重复任务： " + record);
					}
					twGameManager.GetGameManager().GameStats.SaveGameStat ();
				} else if (value > 0 && record.trackyStep > 0 && callback != null) {
					// Example: with trackyStep 10, progress 25 gives step 2; the callback fires
					// once when step first becomes 2 and stays silent until progress reaches 30.
					int step = record.progress / record.trackyStep;
					if (step > 0 && step != record.stepCount) {
						record.stepCount = step;
						callback (record.Content, record.progress, record.Count);
					}
				}
			}
		}
	}

	protected virtual void OnDailyTasks(twDailyTasksEventArgs e){
		// The handler is copied first so that an unsubscribe between the null check and the call
		// cannot leave a null delegate to invoke.
		EventHandler<twDailyTasksEventArgs> handler = taskRecords;
		if (handler != null) {
			handler (this, e);
		}
	}

}

public class twDailyTasksEventArgs : EventArgs {

	public DailyTasksRecord taskRecord { get; set; }

}
