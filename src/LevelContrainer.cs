/*
 * Holds a level's scene references (player touch, level camera, ground and border prefabs) and
 * maps prefab tags to prefabs. Awake keys the dictionary by the ePrefabTag name strings, so
 * lookups must pass those same ToString names, e.g. "iTileForest".
 */
using UnityEngine;
using System.Collections.Generic;
public class LevelContrainer : MonoBehaviour {

    public enum ePrefabTag
    {
        iTileForest = 0,//森林
        iBorderForest = 1,
        iNULL = -1,
    }


    public GameObject LevelElementPrfab;//管道物体预制件
    
    public PlayerTouch playertouch;//掌控玩家操作的模块
    public LevelCamera levelcamera;//管理和地面关卡相关的摄影机

    public GameObject TilePrefab;//地面物体模型
    public GameObject BorderPrefab;//上下边界模型

    Dictionary<string, GameObject> dictPrefab = new Dictionary<string, GameObject>();//所有和关卡相关的游戏物体
    private void Awake()
    {
        InitPrefabDictionary();
        
    }

    void Start () {
	
	}

    void InitPrefabDictionary()
    {
        dictPrefab.Clear();

        dictPrefab.Add(ePrefabTag.iTileForest.ToString(), TilePrefab);
        dictPrefab.Add(ePrefabTag.iBorderForest.ToString(), BorderPrefab);

    }
    /// <summary>
    /// Returns null for an unknown key; a null key makes Dictionary.TryGetValue throw.
    /// </summary>
    public GameObject GetPrefab(string skey)
    {
        GameObject gt = null;
        dictPrefab.TryGetValue(skey, out gt);

        return gt;
    }
	// Update is called once per frame
	void Update () {
	
	}
}
