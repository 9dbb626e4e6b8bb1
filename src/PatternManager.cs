/*
 * Keeps the list of pattern packs reachable through a static instance that persists across scene
 * loads.
 */
using System.Collections.Generic;
using UnityEngine;

public class PatternManager : MonoBehaviour {

    private static PatternManager _instance;

    public static PatternManager instance
    {
        get
        {
            return _instance;
        }
    }
    

    public List<PatternPack> patternPacks;

    public void Awake()
    {
        // The last one to wake becomes the instance.
        _instance = this ;
        DontDestroyOnLoad(this);
    }
}
