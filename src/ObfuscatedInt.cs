/*
 * Keeps an int scaled by a random per-instance multiplier from 3 to 998; with multiplier 7,
 * setting 5 stores 35, and reading gives 5 back.
 */
using SimpleJSON;
using UnityEngine;

public class ObfuscatedInt
{
    float multiplier;
    float value;

    public ObfuscatedInt()
    {
        multiplier = new System.Random().Next(3, 999);
    }

    public int Value
    {
        get
        {
            return (int)System.Math.Floor(value / multiplier);
        }
        set
        {
            this.value = (int)System.Math.Floor(value * multiplier);
        }
    }
}
