/*
 * The weighted order of the ad networks, picked as RandomHelper picks daily tasks: each entity scores
 * its weight plus one plus a roll below the sum of those, and the entities are taken by descending
 * score.
 */
using System.Collections.Generic;

public class AdsRandomHelper
{
    public static List<T> GetRandomList<T>(List<T> list, int count) where T : AdsEntity
    {
        if (list == null || list.Count < count || count <= 0)
        {
            return list;
        }
        int wsum = 0;
        for (int i = 0; i < list.Count; i++)
        {
            wsum += list[i].Weight + 1;
        }
        List<KeyValuePair<int, int>> roller = new List<KeyValuePair<int, int>>();
        for (int i = 0; i < list.Count; i++)
        {
            roller.Add(new KeyValuePair<int, int>(i, list[i].Weight + 1 + UnityEngine.Random.Range(0, wsum)));
        }
        roller.Sort((KeyValuePair<int, int> kvp1, KeyValuePair<int, int> kvp2) =>
        {
            return kvp2.Value - kvp1.Value;
        });
        List<T> ret = new List<T>();
        for (int i = 0; i < count; i++)
        {
            ret.Add(list[roller[i].Key]);
        }
        return ret;
    }
}
