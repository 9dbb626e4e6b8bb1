/*
 * Static helpers around ad display. ShowTips opens a dialog through the UI manager.
 * StartCallDisplayAd and EndDisplayAd set and clear the game manager's adPlaying flag, so they are
 * meant to be called as a pair around each ad. ChangeCurrency maps an ad currency type to its
 * display name. Each call into another manager is wrapped in try/catch, so a failure is logged and
 * never thrown to the caller.
 */
using System;
using Core;
using UnityEngine;

public class AdConfiguration
{
    public static readonly string unityAdGameId = "YOUR_UNITY_ADS_GAME_ID";

    public static readonly string serverUrl = "http://switch.example/gameSwitch/switch/cwzl_ios.php";

    #region 弹出对话框
    /// <summary>
    /// 弹出对话框
    /// </summary>
    /// <param name="title"></param>
    /// <param name="msg"></param>
    public static void ShowTips(string title, string msg)
    {
        try
        {
            Singleton<twUIManager>.Instance.ShowTips(null, true, title, msg, false, string.Empty, true);
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }
    #endregion

    #region 开始刷新
    /// <summary>
    /// 开始刷新
    /// </summary>
    public static void StartCallDisplayAd()
    {
        try
        {
            // This runs before the flag is set, so if it throws, adPlaying stays unchanged.
            _gEvent.PalyVideoLoaded();
            //关闭主菜单背景音
            twGameManager.GetGameManager().adPlaying = true;
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }
    #endregion

    #region 结束显示
    /// <summary>
    /// 结束显示
    /// </summary>
    public static void EndDisplayAd()
    {
        try
        {
            // This clears the flag set in StartCallDisplayAd; if this call is skipped, adPlaying
            // stays true.
            twGameManager.GetGameManager().adPlaying = false;
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }
    #endregion

    #region 广告币对应名称
    public static string ChangeCurrency(AdCurrencyType type)
    {
        var str = string.Empty;
        // Any enum value not tested here, including values added later, falls through to the
        // unknown label.
        if (type == AdCurrencyType.Crystal)
            str = "水晶";
        else if (type == AdCurrencyType.Diamond)
            str = "钻石";
        else if (type == AdCurrencyType.SoulStone)
            str = "灵魂石";
        else if (type == AdCurrencyType.Gold)
            str = "金币";
        else
            str = "未知";
        return str;
    }
    #endregion
}
