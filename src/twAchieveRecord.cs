/*
 * Parses achievement definitions from JSON into twAchieveRecord entries, each paired with an
 * Achievement built from nine string fields, and orders records for display. twAchieveData reads
 * every object in the DataList array and fills a record's titles, description, icon and data
 * slots. It then appends the record and its Achievement to two lists at the same index.
 * AchieveRecordCompare puts unfinished achievements first, ranks those with a new reward ahead of
 * the rest, and then orders by level ratio and progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class twAchieveData
{
    List<twAchieveRecord> lsAchieveRecord = new List<twAchieveRecord>();
    List<Achievement> lsAchievement = new List<Achievement>();

    public twAchieveData (string textdata)
    {
        lsAchieveRecord.Clear();
        lsAchievement.Clear();

        // textdata must decode to an object holding a DataList array of objects.
        Hashtable hash = twMiniJSON.MiniJSON.jsonDecode(textdata) as Hashtable;
        ArrayList arrData = hash["DataList"] as ArrayList;
        foreach(Hashtable h in arrData)
        {
            twAchieveRecord record = new twAchieveRecord();
            record._titles[0] = h["_title1"] as string;
            record._titles[1] = h["_title2"] as string;
            record._titles[2] = h["_title3"] as string;

            record._desc = h["_description"] as string;
            record._resourceImg = h["_iconname"] as string;

            record._data[0] = h["_id"] as string;
            record._data[1] = h["_conditionID"] as string;
            record._data[2] = h["_conditionValue1"] as string;
            record._data[3] = h["_conditionValue2"] as string;
            record._data[4] = h["_conditionValue3"] as string;
            record._data[5] = h["_type"] as string;
            record._data[6] = h["_rewardID1"] as string;
            record._data[7] = h["_rewardID2"] as string;
            record._data[8] = h["_rewardID3"] as string;

            // A missing or non-string field comes back from the as-casts as null and is stored as
            // an empty string, so Achievement never receives null.
            for (int a = 0; a < 9; a++)
            {
                if (record._data[a] == null)
                {
                    record._data[a] = string.Empty;
                }
            }
            record._achieve = new Achievement(record._data[0], record._data[1], record._data[2], record._data[3], record._data[4],
                                              record._data[5], record._data[6], record._data[7], record._data[8]);

            lsAchievement.Add(record._achieve);
            lsAchieveRecord.Add(record);
        }


    }

    /// <summary>
    /// Returns the live list; sorting it does not reorder the list from GetAchievements, so the
    /// index pairing then no longer holds.
    /// </summary>
    public List<twAchieveRecord> GetAchieveRecords()
    {
        return lsAchieveRecord;
    }

    public List<Achievement> GetAchievements()
    {
        return lsAchievement;
    }

}

public class AchieveRecordCompare : IComparer<twAchieveRecord> 
{
    public int Compare(twAchieveRecord x, twAchieveRecord y)
    {
        // Completed achievements sort after all others, and two completed ones compare equal.
        if (x._achieve.isAllCompleted())
        {
            return y._achieve.isAllCompleted() ? 0 : 1;
        }
        if (y._achieve.isAllCompleted())
        {
            return -1;
        }

        if (x._achieve.haveNewReward())
        {
            if (!y._achieve.haveNewReward())
            {
                return -1;
            }
        }
        else if (y._achieve.haveNewReward())
        {
            return 1;
        }

        // Casting to float keeps fractions; for example, level 2 of 4 (0.5) sorts before level 1
        // of 3 (about 0.33).
        float curxProgress = (float)x._achieve.currentLevel / (float)x._achieve.maxLevel;
        float curyProgress = (float)y._achieve.currentLevel / (float)y._achieve.maxLevel;
        if (curxProgress > curyProgress)
        {
            return -1;
        }
        else  if (curxProgress < curyProgress)
        {
            return 1;
        }

        if (x._achieve.progress > y._achieve.progress)
        {
            return -1;
        }
        else if (x._achieve.progress < y._achieve.progress)
        {
            return 1;
        }

        return 0;
    }
}

public class twAchieveRecord
{
    public Achievement _achieve;
    public string _id = string.Empty;
    public string _resourceImg = string.Empty;          //任务图片资源
    public string[] _titles = new string[3];            //任务标题 1 ， 未达成 ; 2 , 达成状态 ；3 , 奖励领取 
    public string _desc = string.Empty;                 //任务描述
    /// <summary>
    /// Slots follow the JSON fields: 0 is the id, 1 the condition id, 2 to 4 the condition values,
    /// 5 the type, and 6 to 8 the reward ids.
    /// </summary>
    public string[] _data = new string[9];
}
