/*
 * Sends custom events through Unity Analytics. The singleton reports a gameStart event once in
 * Start and records in bInited whether it was accepted. The static AnalyticsEvent names each event
 * after a twAnalyticsTag value and logs the result code when it is not Ok.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class twAnalyticsManager : Singleton<twAnalyticsManager>
{
    bool bInited;

    public twAnalyticsManager()
    {

    }

    void Awake()
    {
        SetAsPersistant();
    }

    // Use this for initialization
    void Start()
    {
        AnalyticsResult res;
        int mousedData = 1;
        string tag = "gameStart";
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("nouse", mousedData);
        res = Analytics.CustomEvent(tag, data);
        if (res == AnalyticsResult.Ok)
        {
            bInited = true;
        }
        else
        {
            bInited = false;
        }


    }

    public static void AnalyticsEvent(twAnalyticsTag enventTag, IDictionary<string, object> eventdata)
    {
        // Touches no instance state, so it can be called before this singleton's Start runs.
        string tag = enventTag.ToString();
        AnalyticsResult res;
        res = Analytics.CustomEvent(tag, eventdata);
        if (res != AnalyticsResult.Ok)
        {
            Debug.LogError("Analytics failed ret code = " + res);
        }
    }

}
