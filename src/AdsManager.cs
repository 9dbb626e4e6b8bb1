/*
 * Singleton that chooses which provider shows rewarded videos (sp) and interstitials (cp), and
 * holds the reward and new-user settings. Awake registers three providers under keys 0, 1 and 2
 * and makes key 0 active for both kinds. When the device is online, it requests a config;
 * processData parses the JSON reply into orders, weights and reward slots, then init switches the
 * active providers to the configured defaults. When a provider reports a failed show, the handlers
 * count the failures and step through the fallback order one entry per failure, calling the stored
 * callback on success or once the order runs out. Start counts persist in PlayerPrefs under
 * GameStartCount.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using twMiniJSON;
using UnityEngine;

/// <summary>
/// AdsManager.
/// 广告的管理
/// 优先级：
/// 1、从服务器端获取
/// 2、取本地广告优先级
/// 3、完全随机
/// </summary>
public partial class AdsManager : MonoBehaviour
{
    /// <summary>
    /// Interstitial mode from the server: 0 skips reading every interstitial setting, and 2 lets
    /// createNewAdsCpListByProbability rebuild the order.
    /// </summary>
    [HideInInspector]
    public int cpType;
    [HideInInspector]
    public int cp_zt_probability;
    [HideInInspector]
    public int lbjl_type;
    /// <summary>
    /// Computed once in Awake, before any server reply arrives, so it compares against the default
    /// cp_newuser_protect of 8.
    /// </summary>
    [HideInInspector]
    public bool isNewUser;
    [HideInInspector]
    public float _videoTime;
    /// <summary>
    /// Interstitial failures in the current attempt; after N failures the next provider tried is
    /// cp_order[N-1]. ShowInterstitial resets it.
    /// </summary>
    [HideInInspector]
    private int cpFailedCount;
    /// <summary>
    /// Video failures; after N failures the next provider tried is sp_order[N-1].
    /// </summary>
    [HideInInspector]
    private int spFailedCount;
    /// <summary>
    /// Filled from a "count|probability" entry and left at 0 when the entry is absent or does not
    /// split into exactly two parts.
    /// </summary>
    [HideInInspector]
    public int zhufu_gameCount;
    [HideInInspector]
    public int zhufu_probability;

    /// <summary>
    /// Cleared right after it is invoked, so later results do not call it a second time.
    /// </summary>
    private Action<bool> showResultCallback;
    private Action showInterstitialCallback;
    private static AdsManager _instance;
    /// <summary>
    /// Keys 0, 1 and 2 hold AppLovinAds, UnityAds and ChanceAds; every default and order id must be
    /// one of these keys, or the lookup throws.
    /// </summary>
    private Dictionary<int, BaseAds> baseAdsList;
    private BaseNewtWork newtWork;
    /// <summary>
    /// Active providers, tried first; both start as key 0 and change in init or in the
    /// order-rebuilding methods.
    /// </summary>
    private BaseAds baseCpAds;
    private BaseAds baseSpAds;

    [HideInInspector]
    public int spType = 1;
    /// <summary>
    /// -1 means the server gave no default, which keeps the provider chosen in Awake.
    /// </summary>
    [HideInInspector]
    public int cpDefault = -1;
    [HideInInspector]
    public int spDefault = -1;
    /// <summary>
    /// Fallback video providers after the default; parseOrder appends to this list rather than
    /// replacing it.
    /// </summary>
    [HideInInspector]
    public List<int> sp_order = new List<int>();
    [HideInInspector]
    public List<AdsEntity> sp_order_probability = new List<AdsEntity>();
    [HideInInspector]
    public List<int> cp_order = new List<int>();
    [HideInInspector]
    public List<AdsEntity> cp_order_probability = new List<AdsEntity>();
    [HideInInspector]
    public int sp_gap = 60;
    [HideInInspector]
    public int cp_ty_probability = 3;
    [HideInInspector]
    public int cp_js_probability = 1;
    [HideInInspector]
    public int cp_newuser_protect = 8;
    /// <summary>
    /// Starts at 1 and rises by one for each reward slot the server sends; GetLibaoInfo uses it as
    /// the exclusive upper bound for slot numbers.
    /// </summary>
    [HideInInspector]
    public int lbjl_count = 1;
    /// <summary>
    /// Each lbjl_type_N must name an AdCurrencyType member, because AdLibaoManager parses it with
    /// Enum.Parse.
    /// </summary>
    [HideInInspector]
    public string lbjl_type_1 = "Crystal";
    [HideInInspector]
    public string lbjl_type_2 = "Crystal";
    [HideInInspector]
    public string lbjl_type_3 = "Crystal";
    [HideInInspector]
    public int lbjl_value_1 = 10;
    [HideInInspector]
    public int lbjl_value_2 = 10;
    [HideInInspector]
    public int lbjl_value_3 = 10;
    /// <summary>
    /// Jitter percentage: the granted amount varies by up to this percentage in either direction.
    /// </summary>
    [HideInInspector]
    public int lbjl_probability_1 = 10;
    [HideInInspector]
    public int lbjl_probability_2 = 10;
    [HideInInspector]
    public int lbjl_probability_3 = 10;

    [HideInInspector]
    public static AdsManager Instance
    {
        // Null until the first AdsManager's Awake has run.
        get { return _instance; }
    }

    /// <summary>
    /// Waits for the request to finish, then either logs the error or passes the body to
    /// processData, which catches its own parse errors.
    /// </summary>
    private IEnumerator SendGet(string _url)
    {
        WWW getData = new WWW(_url);
        yield return getData;
        if (getData.error != null)
        {
            Debug.LogError("网络请求error===>" + getData.error);
        }
        else
        {
            processData(getData.text);
        }
    }

    /// <summary>
    /// Entry point for response text obtained outside SendGet; it wraps processData in a second
    /// catch.
    /// </summary>
    public void HandleShowNewtWorkResult(string res)
    {
        try
        {
            processData(res);
        }
        catch (Exception e)
        {
            Debug.LogError("HandleShowNewtWorkResult====>Message=" + e.Message + ";StackTrace=" + e.StackTrace);
        }
    }

    /// <summary>
    /// Settings change only when the flag is "001". Every numeric value arrives as a string and
    /// goes through int.Parse. An exception stops parsing at that point, keeps the fields already
    /// set and skips init. The method always returns true.
    /// </summary>
    private bool processData(string res)
    {
        Debug.LogError("网络请求text===>" + res);
        try
        {
            Hashtable json = twMiniJSON.MiniJSON.jsonDecode(res) as Hashtable;
            string flag = json["flag"] as string;
            if (flag == "001")
            {
                Hashtable body = json["body"] as Hashtable;
                cpType = int.Parse(body["cpType"] as string);
                spType = int.Parse(body["spType"] as string);
                // Interstitial keys are read only when cpType is not 0, and each is then required,
                // since int.Parse throws on a missing value.
                if (cpType != 0)
                {
                    parseOrder(body["cp_order"] as string, cp_order, ref cpDefault);
                    parseProbability(body["cp_probability"] as string, cp_order_probability);
                    cp_zt_probability = int.Parse(body["cp_zt_probability"] as string);
                    cp_ty_probability = int.Parse(body["cp_ty_probability"] as string);
                    cp_js_probability = int.Parse(body["cp_js_probability"] as string);
                    cp_newuser_protect = int.Parse(body["cp_newuser_protect"] as string);
                }
                if (spType != 0)
                {
                    parseOrder(body["sp_order"] as string, sp_order, ref spDefault);
                    sp_gap = int.Parse(body["sp_gap"] as string);
                    parseProbability(body["sp_probability"] as string, sp_order_probability);
                }
                // Reward slots are optional: when lbjl_type_N is missing, that slot keeps its
                // defaults and lbjl_count does not rise.
                lbjl_type = int.Parse(body["lbjl_type"] as string);
                if (body["lbjl_type_1"] != null)
                {
                    lbjl_type_1 = body["lbjl_type_1"] as string;
                    lbjl_value_1 = int.Parse(body["lbjl_value_1"] as string);
                    lbjl_probability_1 = int.Parse(body["lbjl_probability_1"] as string);
                    lbjl_count++;
                }
                if (body["lbjl_type_2"] != null)
                {
                    lbjl_type_2 = body["lbjl_type_2"] as string;
                    lbjl_value_2 = int.Parse(body["lbjl_value_2"] as string);
                    lbjl_probability_2 = int.Parse(body["lbjl_probability_2"] as string);
                    lbjl_count++;
                }
                if (body["lbjl_type_3"] != null)
                {
                    lbjl_type_3 = body["lbjl_type_3"] as string;
                    lbjl_value_3 = int.Parse(body["lbjl_value_3"] as string);
                    lbjl_probability_3 = int.Parse(body["lbjl_probability_3"] as string);
                    lbjl_count++;
                }
                if (body["zhufu"] != null)
                {
                    string zhufu = body["zhufu"] as string;
                    string[] parts = zhufu.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length == 2)
                    {
                        zhufu_gameCount = int.Parse(parts[0]);
                        zhufu_probability = int.Parse(parts[1]);
                    }
                }
                // Runs last, so the default providers switch only after all parsing has succeeded.
                init();
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
        return true;
    }

    /// <summary>
    /// Splits a "|"-separated list: the first id becomes the default provider and the rest are
    /// appended as fallbacks. For "0|2|1" the default is 0 and the order gains [2, 1]; an empty
    /// string changes neither.
    /// </summary>
    private static void parseOrder(string value, List<int> order, ref int defaultAds)
    {
        string[] parts = value.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length > 0)
        {
            defaultAds = int.Parse(parts[0]);
            for (int i = 1; i < parts.Length; i++)
            {
                order.Add(int.Parse(parts[i]));
            }
        }
    }

    /// <summary>
    /// Reads "id&amp;weight" pairs separated by "|": for example "0&amp;50|1&amp;30" adds (0, 50)
    /// and (1, 30). A pair without a weight throws IndexOutOfRangeException.
    /// </summary>
    private static void parseProbability(string value, List<AdsEntity> probabilities)
    {
        string[] parts = value.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < parts.Length; i++)
        {
            string[] pair = parts[i].Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries);
            AdsEntity entity = new AdsEntity();
            entity.Name = int.Parse(pair[0]);
            entity.Weight = int.Parse(pair[1]);
            probabilities.Add(entity);
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException when a default id is not 0, 1 or 2.
    /// </summary>
    private void init()
    {
        if (cpDefault > -1)
        {
            baseCpAds = baseAdsList[cpDefault];
        }
        if (spDefault > -1)
        {
            baseSpAds = baseAdsList[spDefault];
        }
    }

    /// <summary>
    /// With the stored count defaulting to 1 and a protect value of 8, starts 1 through 7 count as
    /// new.
    /// </summary>
    public bool IsNewUser()
    {
        int startCount = PlayerPrefs.GetInt("GameStartCount", 1);
        return startCount < cp_newuser_protect;
    }

    /// <summary>
    /// At int.MaxValue the count resets to cp_newuser_protect, which avoids overflow and keeps the
    /// player out of the new-user range.
    /// </summary>
    public void SaveAdsGameStartCout()
    {
        int startCount = PlayerPrefs.GetInt("GameStartCount", 1);
        if (startCount < int.MaxValue)
        {
            PlayerPrefs.SetInt("GameStartCount", startCount + 1);
        }
        else
        {
            PlayerPrefs.SetInt("GameStartCount", cp_newuser_protect);
        }
    }

    /// <summary>
    /// From the third start on, returns true with a 60% chance; float Random.Range includes both
    /// ends.
    /// </summary>
    public bool isStartGameDisplayAddition()
    {
        int startCount = PlayerPrefs.GetInt("GameStartCount", 1);
        if (3 <= startCount)
        {
            float chance = 0.6f;
            return UnityEngine.Random.Range(0f, 1f) <= chance;
        }
        return false;
    }

    public AdLibao GetLibaoInfo()
    {
        AdLibao libao;
        if (lbjl_type == 1)
        {
            // Integer Range excludes lbjl_count: with three slots sent, lbjl_count is 4 and the
            // index falls in 1 to 3; with no slots sent, Range(1, 1) returns 1.
            int index = UnityEngine.Random.Range(1, lbjl_count);
            libao = AdLibaoManager.GetLibao(index + string.Empty);
        }
        else
        {
            libao = AdLibaoManager.GetLibao("1");
        }
        return libao;
    }

    private void Awake()
    {
        // A duplicate manager destroys itself and returns before touching providers, so only the
        // first instance registers them.
        if (_instance == null)
        {
            DontDestroyOnLoad(gameObject);
            _instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }
        isNewUser = IsNewUser();
        baseAdsList = new Dictionary<int, BaseAds>();
        BaseAds ads = new AppLovinAds();
        ads.Init();
        baseAdsList.Add(0, ads);
        ads = new UnityAds();
        ads.Init();
        baseAdsList.Add(1, ads);
        ads = new ChanceAds();
        ads.Init();
        baseAdsList.Add(2, ads);
        // Key 0 serves both kinds until a server reply names other defaults.
        baseCpAds = baseAdsList[0];
        baseSpAds = baseAdsList[0];
        // Without connectivity no request is sent, and every setting keeps its default.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            string package = Application.bundleIdentifier;
            string version = Application.version;
            string type = string.Empty;
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // iOS sends an empty type parameter.
                string url = AdConfiguration.serverUrl + "?package=" + package + "&type=" + type + "&v=" + version;
                StartCoroutine(SendGet(url));
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                type = "android";
                string url = AdConfiguration.serverUrl + "?package=" + package + "&type=" + type + "&v=" + version;
                StartCoroutine(SendGet(url));
            }
            else
            {
                // On other platforms, a PLATFORM_TYPE of 0 skips the request entirely.
                if (_gVariable.PLATFORM_TYPE == 0)
                {
                    return;
                }
                type = "pc";
                string url = AdConfiguration.serverUrl + "?package=" + package + "&type=" + type + "&v=" + version;
                Debug.LogError("广告平台的情况URL=" + url);
                StartCoroutine(SendGet(url));
            }
        }
    }

    /// <summary>
    /// Builds a log string such as "0======&gt;2======&gt;".
    /// </summary>
    private static string orderToString(List<int> order)
    {
        string text = string.Empty;
        foreach (int item in order)
        {
            text = text + item + "======>";
        }
        return text;
    }

    private static string entitiesToString(List<AdsEntity> entities)
    {
        string text = string.Empty;
        foreach (AdsEntity entity in entities)
        {
            text = text + entity.Name + "(Weight=" + entity.Weight + ")======>";
        }
        return text;
    }

    /// <summary>
    /// In mode 2 the list returned by AdsRandomHelper replaces the video order: its first entry
    /// becomes the active provider and the rest become fallbacks. An empty list changes nothing,
    /// and other modes keep the fixed order.
    /// </summary>
    private void createNewAdsSpListByProbability()
    {
        if (spType == 2)
        {
            Debug.LogError("广告商的约定：0=applovin,1=unity,2=changce =====>视频原来广告商顺序=" + orderToString(sp_order));
            List<AdsEntity> randomList = AdsRandomHelper.GetRandomList<AdsEntity>(sp_order_probability, sp_order_probability.Count);
            Debug.LogError("广告商的约定：0=applovin,1=unity,2=changce =====>视频新随机后的广告商顺序=" + entitiesToString(randomList));
            if (randomList.Count > 0)
            {
                sp_order.Clear();
                for (int i = 0; i < randomList.Count; i++)
                {
                    if (i == 0)
                    {
                        baseSpAds = baseAdsList[randomList[i].Name];
                    }
                    else
                    {
                        sp_order.Add(randomList[i].Name);
                    }
                }
            }
            Debug.LogError("广告商的约定：0=applovin,1=unity,2=changce =====>视频新广告商顺序=" + orderToString(sp_order));
        }
        else
        {
            Debug.LogError("广告商的约定：0=applovin,1=unity,2=changce =====>固定视频广告商顺序=" + orderToString(sp_order));
        }
        Debug.LogError("广告商的约定--createNewAdsSpListByProbability");
    }

    /// <summary>
    /// Interstitial counterpart of the video method above, driven by cpType and
    /// cp_order_probability.
    /// </summary>
    private void createNewAdsCpListByProbability()
    {
        if (cpType == 2)
        {
            Debug.LogError("广告商的约定：0=applovin,1=unity,2=changce =====>cp原来广告商顺序=" + orderToString(cp_order));
            List<AdsEntity> randomList = AdsRandomHelper.GetRandomList<AdsEntity>(cp_order_probability, cp_order_probability.Count);
            Debug.LogError("广告商的约定：0=applovin,1=unity,2=changce =====>cp新随机后的广告商顺序=" + entitiesToString(randomList));
            if (randomList.Count > 0)
            {
                cp_order.Clear();
                for (int i = 0; i < randomList.Count; i++)
                {
                    if (i == 0)
                    {
                        baseCpAds = baseAdsList[randomList[i].Name];
                    }
                    else
                    {
                        cp_order.Add(randomList[i].Name);
                    }
                }
            }
            Debug.LogError("广告商的约定：0=applovin,1=unity,2=changce =====>cp新广告商顺序=" + orderToString(cp_order));
        }
        else
        {
            Debug.LogError("广告商的约定：0=applovin,1=unity,2=changce =====>固定顺序cp=" + orderToString(cp_order));
        }
        Debug.LogError("广告商的约定--createNewAdsCpListByProbability");
    }

    /// <summary>
    /// Resetting GameStartCount to 0 makes IsNewUser true again until the count reaches
    /// cp_newuser_protect.
    /// </summary>
    public void RestoreAdsData()
    {
        PlayerPrefs.SetInt("IsVIPUser", 0);
        PlayerPrefs.SetInt("GameStartCount", 0);
    }

    private void ShowInterstitial(Action callBack, string strType)
    {
        // Zeroing the failure count makes any failure in this attempt start again from
        // cp_order[0].
        cpFailedCount = 0;
        Debug.LogError("ShowInterstitial======>开始调用插屏广告");
        baseCpAds.ShowInterstitial();
    }

    /// <summary>
    /// res must name a ShowAdResult member; unknown text throws and is only logged.
    /// </summary>
    public void HandleShowVideoAdResult(string res)
    {
        Debug.Log("HandleShowResult====>ios 端有结果反馈了.res=" + res);
        try
        {
            ShowAdResult result = (ShowAdResult)Enum.Parse(typeof(ShowAdResult), res);
            Dictionary<string, object> eventData;
            if (result == ShowAdResult.Success)
            {
                Debug.Log("The ad was successfully shown.");
                // EndDisplayAd runs on every success, but analytics and the callback run only when
                // a callback is waiting.
                AdConfiguration.EndDisplayAd();
                if (showResultCallback != null)
                {
                    eventData = new Dictionary<string, object>();
                    eventData.Add("Watched_Video", "1");
                    twAnalyticsManager.AnalyticsEvent(twAnalyticsTag.Ads, eventData);
                    showResultCallback(ShowAdResult.Success == result);
                    showResultCallback = null;
                }
            }
            else
            {
                spFailedCount++;
                eventData = new Dictionary<string, object>();
                eventData.Add("NotComplete_Video", "1");
                twAnalyticsManager.AnalyticsEvent(twAnalyticsTag.Ads, eventData);
                // Worked case with sp_order [1, 2]: the first failure sets the count to 1 and
                // tries provider 1, and the second tries provider 2. The third gives 3 > 2, so the
                // callback receives false, a tip is shown and _videoTime resets.
                if (sp_order.Count >= spFailedCount)
                {
                    ShowVideoAdNext();
                }
                else
                {
                    if (showResultCallback != null)
                    {
                        showResultCallback(ShowAdResult.Success == result);
                        showResultCallback = null;
                    }
                    AdConfiguration.EndDisplayAd();
                    AdConfiguration.ShowTips("提 示", "亲爱的玩家您好，视频还未准备好，请稍等一会");
                    _videoTime = 0f;
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    public void HandleInterstitialClose(string res)
    {
        try
        {
            ShowAdResult result = (ShowAdResult)Enum.Parse(typeof(ShowAdResult), res);
            // Both success and a final failure call the callback with no argument, so it signals
            // that the interstitial step has ended, not that an ad was seen.
            if (result == ShowAdResult.Success)
            {
                if (showInterstitialCallback != null)
                {
                    showInterstitialCallback();
                    showInterstitialCallback = null;
                }
            }
            else
            {
                cpFailedCount++;
                // Same walk as for video: failure N tries cp_order[N-1] until the count exceeds
                // the list size.
                if (cp_order.Count >= cpFailedCount)
                {
                    ShowInterstitialNext();
                }
                else if (showInterstitialCallback != null)
                {
                    showInterstitialCallback();
                    showInterstitialCallback = null;
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    private void ShowInterstitialNext()
    {
        try
        {
            Debug.LogError("获取下一个插屏广告商:ShowInterstitialNext===>cpFailedCount-1=" + (cpFailedCount - 1));
            // This guard keeps the index cpFailedCount-1 at 0 or above; the caller's >= check
            // keeps it below the list size.
            if (cp_order.Count > 0 && cpFailedCount > 0)
            {
                BaseAds ads = baseAdsList[cp_order[cpFailedCount - 1]];
                Debug.LogError("获取下一个插屏广告商:cp_order[cpFailedCount-1]=" + cp_order[cpFailedCount - 1]);
                if (ads != null)
                {
                    ads.ShowInterstitial();
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    private void ShowVideoAdNext()
    {
        try
        {
            Debug.LogError("获取下一个视频广告商:ShowVideoAdNext=spFailedCount-1" + (spFailedCount - 1));
            // Same index rule as ShowInterstitialNext, applied to sp_order and video ads.
            if (sp_order.Count > 0 && spFailedCount > 0)
            {
                BaseAds ads = baseAdsList[sp_order[spFailedCount - 1]];
                Debug.LogError("获取下一个视频广告商:sp_order[spFailedCount-1]=" + sp_order[spFailedCount - 1]);
                if (ads != null)
                {
                    ads.ShowVideoAds();
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }
}
