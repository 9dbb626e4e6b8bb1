/*
 * Player progress and settings, written and read through ISerializable under fixed string keys.
 * SaveLoad keeps one static GameStatsSerialized and sends it through EasySerializer to a file
 * under persistentDataPath. Both the read constructor and GetObjectData force TaskCount to match
 * half the number of entries in dilyTaskCompletes. A separate JSON config string goes to
 * PlayerPrefs, apart from the save file.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using SimpleJSON;
using Core;

[Serializable]
public class GameStatsSerialized : ISerializable
{
    public List<int> UnlockedPatterns = new List<int>(); // unlocked patterns
    public List<AchievementData> achData = new List<AchievementData>();
    public List<string> unlockedFeat = new List<string>();
    public List<DailyTasksData> dilyTaskData = new List<DailyTasksData>();
    public List<string> dilyTaskCompletes = new List<string>();
    public long createTaskTime = 0;//创建任务时间
    public long TaskCompleteTime = 0;//完成任务的时间
    public int TaskAdTimeCount = 0;//日常任务刷新的次数
    public int TaskCount = 0;//用来保存刷新次数

    public int HighScore; // highest score amongst all the games
    public float HighDistance; // highest distance amongst all the games
    public int HighCoin; // highest coins amounst  all the games
    public float HighTime; // highest time amongst all the games

    public int BigMoney;
    public int SmallMoney;
    /// <summary>
    /// Save fills this with DateTime.Today.ToString(), whose layout follows the current culture.
    /// </summary>
    public string LastSaveDate = string.Empty; // last save date DD/MM/YYYY
    public int FinishedGames; // nb of completed games
    public float TotalDistance;

    public bool SoundOn = true;
    public bool MusicOn = true;
    /// <summary>
    /// A new stats object starts with pack 0 unlocked; loading replaces the whole list with the
    /// saved one.
    /// </summary>
    public List<int> PPackUnlocked = new List<int>() { 0 };

    public bool TutoPlayed = false;
    public bool TutoShopPlayed;
    public bool TutoBoutiquePlayed;

    /// <summary>
    /// Used for new stats, which keep the field initializer defaults; the constructor below fills
    /// every field from the saved data instead.
    /// </summary>
    public GameStatsSerialized()
    {
    }

    //反序列化对象时会调用此构造函数（对象类型必须保证ISerializable接口是必须实现的，为了安全，也可以为类型添加 [Serializable]属性），以将存档中的数据赋值到内存对象；
    //实际序列化和反序列化过程中，只是字段值的拷贝，也就是说，新加载的游戏属性值，都是重新创建实例后从数据结构体中重新拷贝的。
    public GameStatsSerialized(SerializationInfo info, StreamingContext context)
    {
        // Each key must match the string used in GetObjectData. Several keys differ from the field
        // names ("SaveDate", "AchievementData", "DailyTasksData", "PackUnlocked"). Renaming a key
        // on one side only makes GetValue throw when older saves are read.
        HighScore = (int)info.GetValue("HighScore", typeof(int));
        HighDistance = (float)info.GetValue("HighDistance", typeof(float));
        HighCoin = (int)info.GetValue("HighCoin", typeof(int));
        HighTime = (float)info.GetValue("HighTime", typeof(float));

        UnlockedPatterns = (List<int>)info.GetValue("UnlockedPatterns", typeof(List<int>));
        BigMoney = (int)info.GetValue("BigMoney", typeof(int));
        SmallMoney = (int)info.GetValue("SmallMoney", typeof(int));
        LastSaveDate = (string)info.GetValue("SaveDate", typeof(string));

        FinishedGames = (int)info.GetValue("FinishedGames", typeof(int));

        achData = (List<AchievementData>)info.GetValue("AchievementData", typeof(List<AchievementData>));

        dilyTaskData = (List<DailyTasksData>)info.GetValue("DailyTasksData", typeof(List<DailyTasksData>));
        dilyTaskCompletes = (List<string>)info.GetValue("DilyTaskCompletesData", typeof(List<string>));
        TaskCompleteTime = (long)info.GetValue("TaskCompleteTime", typeof(long));
        createTaskTime = (long)info.GetValue("createTaskTime", typeof(long));
        TaskAdTimeCount = (int)info.GetValue("TaskAdTimeCount", typeof(int));
        TaskCount = (int)info.GetValue("TaskCount", typeof(int));
        // This logs at error level on every load, whether or not anything is wrong.
        Debug.LogError("数据读取日志：未完成任务dilyTaskData.Count=" + dilyTaskData.Count + ";dilyTaskCompletes.Count=" + dilyTaskCompletes.Count + ";TaskCount=" + TaskCount);
        // Integer division gives 7 entries → 3. If TaskCount is 5, it is below 6 and differs from
        // 3, so it becomes 3. A TaskCount of 6 or more is kept as read.
        int TaskCountMark = dilyTaskCompletes.Count / 2;
        if (TaskCountMark != TaskCount && TaskCount < 6)
        {
            if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Debug.LogError("数据读取发生异常：dilyTaskCompletes.Count=" + dilyTaskCompletes.Count + "TaskCount=" + TaskCount);
            }
            // After this, the loaded TaskCount agrees with the completed-task list whenever it was
            // below 6.
            TaskCount = TaskCountMark;
        }
        unlockedFeat = (List<string>)info.GetValue("UnlockedFeat", typeof(List<string>));

        TotalDistance = (float)info.GetValue("TotalDistance", typeof(float));

        PPackUnlocked = (List<int>)info.GetValue("PackUnlocked", typeof(List<int>));

        SoundOn = info.GetBoolean("SoundOn");
        MusicOn = info.GetBoolean("MusicOn");

        TutoPlayed = info.GetBoolean("TutoPlayed");
        TutoShopPlayed = info.GetBoolean("TutoShopPlayed");
        TutoBoutiquePlayed = info.GetBoolean("TutoBoutiquePlayed");
    }

    //序列化内存对象时会调用该方法以序列化数据;实际反序列化过程中，只是字段值的拷贝，也就是说，新加载的游戏属性值，都是重新创建实例后从数据结构体中重新拷贝的。
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("HighScore", HighScore);
        info.AddValue("HighDistance", HighDistance);
        info.AddValue("HighCoin", HighCoin);
        info.AddValue("HighTime", HighTime);

        info.AddValue("UnlockedPatterns", UnlockedPatterns);
        info.AddValue("BigMoney", BigMoney);
        info.AddValue("SmallMoney", SmallMoney);
        info.AddValue("SaveDate", LastSaveDate);

        info.AddValue("FinishedGames", FinishedGames);

        info.AddValue("AchievementData", achData);
        info.AddValue("DailyTasksData", dilyTaskData);
        info.AddValue("DilyTaskCompletesData", dilyTaskCompletes);
        info.AddValue("createTaskTime", createTaskTime);
        info.AddValue("TaskCompleteTime", TaskCompleteTime);
        info.AddValue("TaskAdTimeCount", TaskAdTimeCount);
        info.AddValue("TaskCount", TaskCount);

        // The same check as in the read constructor. TaskCount was already written above, so this
        // changes only the in-memory field, not the stored value. The next load applies the check
        // again.
        int TaskCountMark = dilyTaskCompletes.Count / 2;
        if (TaskCountMark != TaskCount && TaskCount < 6)
        {
            if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Debug.LogError("数据存储发生异常：dilyTaskCompletes.Count=" + dilyTaskCompletes.Count + "TaskCount=" + TaskCount);
            }
            TaskCount = TaskCountMark;
        }

        info.AddValue("UnlockedFeat", unlockedFeat);

        info.AddValue("TotalDistance", TotalDistance);

        info.AddValue("PackUnlocked", PPackUnlocked);

        info.AddValue("SoundOn", SoundOn);
        info.AddValue("MusicOn", MusicOn);
        info.AddValue("TutoPlayed", TutoPlayed);
        info.AddValue("TutoShopPlayed", TutoShopPlayed);
        info.AddValue("TutoBoutiquePlayed", TutoBoutiquePlayed);
    }
}

/* A class managing the game saves.*/
public static class SaveLoad
{
    // Variables
    public static GameStatsSerialized GameStats;

    /// <summary>
    /// GameStats must be set before this call, since it is dereferenced without a check.
    /// </summary>
    public static void Save()
    {
        string path = Application.persistentDataPath;
        GameStats.LastSaveDate = DateTime.Today.ToString();
        // Save and Load must use the same file name, or Load finds nothing.
        EasySerializer.SerializeObjectToFile(GameStats, path + "/rtbk.gd");
    }
    public static void Load()
    {
        string path = Application.persistentDataPath;
        FileInfo t = new FileInfo(path + "/rtbk.gd");
        // If no file exists, GameStats is left as it was, which may still be null.
        if (t != null && t.Exists)
        {
            // If the file holds some other type, this cast throws. If the file disappears between
            // the two checks, the deserializer returns null and GameStats becomes null.
            GameStats = (GameStatsSerialized)EasySerializer.DeserializeObjectFromFile(path + "/rtbk.gd");
            Debug.Log("savepath==========>" + path);
        }
    }
    public static void SaveJSON(string data)
    {
        // SaveJSON and LoadJSON share this PlayerPrefs key; LoadJSON returns an empty string when
        // nothing was saved.
        PlayerPrefs.SetString("config_json", data);
    }
    public static string LoadJSON()
    {
        return PlayerPrefs.GetString("config_json");
    }
}
