using System.Collections.Generic;
using UnityEngine;

public class StringInfo : MonoBehaviour
{
    public List<string> parameters = new List<string>();

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 检查组合字符
    /// </summary>
    public static string CheckInfo(string s, StringInfo stringInfo)
    {
        if (stringInfo != null && stringInfo.parameters.Count > 0 && !stringInfo.parameters.Contains(null))
        {
            return string.Format(s, stringInfo.parameters.ToArray());
        }
        else
        {
            return s;
        }
    }
}
