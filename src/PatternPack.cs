/*
 * Serializable group of patterns with a distance value and a game value.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PatternPack {

    public float distanceCondition = 0;
    public int gameCondition;

    public List<Pattern> patterns;

}
