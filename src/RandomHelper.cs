/*
 * Picks count items from a weighted list. Each item's score is its weight plus one plus a random
 * roll; items are taken in descending score order, skipping those already in existlist or marked
 * isSpecial. The time of the pick is then saved to the game stats.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;
using System.Linq;
using System.Text;

public class RandomHelper
{
    public static List<T> GetRandomList<T>(List<T> list, int count, List<T> existlist) where T:RandomObject
    {
        if (list == null || list.Count < count || count <= 0)
        {
            // Invalid input returns the same list object unchanged.
            return list;
        }
        
        int wsum = 0; // 权重之和
        for (int i = 0; i < list.Count; i ++)
        {
            // The +1 gives an item with weight zero a nonzero score.
            wsum += list[i].Weight + 1;
        }
        System.Random ran = new System.Random(GetRandomSeed());

        List<KeyValuePair<int, int>> roller = new List<KeyValuePair<int, int>>();
        // 添加权重值
        for (int i = 0; i < list.Count; i++)
        {
            // With weights 0 and 9, wsum is 11, so the scores range over 1 to 11 and 10 to 20.
            int num = list[i].Weight + 1 + ran.Next(0, wsum);

            roller.Add(new KeyValuePair<int, int>(i, num));
        }
       // 递减
        roller.Sort((KeyValuePair<int, int> kvp1, KeyValuePair<int, int> kvp2) =>
        {
            return kvp2.Value - kvp1.Value;
        });

        List<T> ret = new List<T>();
        int newcount = list.Count;
        int index = 0;
        for (int i = 0; i < newcount; i++)
        {
            T obj = list[roller[i].Key];
            // Skipped items do not count toward count, so too many exclusions leave the result
            // short, which the check below logs.
            if (!existlist.Contains(obj) && !obj.isSpecial)
            {
                ret.Add(obj);
                index++;
            }

            if (index >= count)
                break;
        }

        if (ret.Count != count)
        {
            Debug.LogError("随机算法有bug，没有取到需要的数据");
        }

        //save random time
        try
        {
            // A failure here is logged and still lets the list be returned.
            twGameManager.GetGameManager().GameStats.createTaskTime = DateTime.Now.Ticks;
        }
        catch (Exception ex)
        {
            Debug.LogError("RandomHelper - 保存游戏状态出现异常 : " + ex.Message + " StackTrace : " + ex.StackTrace);
        }
        return ret;
    }
    private static int GetRandomSeed()
    {
        // The seed comes from four cryptographic random bytes read as an Int32.
        byte[] bytes = new byte[4];
        System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider();
        rng.GetBytes(bytes);
        return BitConverter.ToInt32(bytes, 0);
    }
    
}
public class RandomObject
{ 
    public int Weight { get; set; }
    public bool isSpecial { get; set; }
}
