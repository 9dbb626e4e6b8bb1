/*
 * Decides whether a libao dialog pops up when the player reaches a given screen, and which one.
 * show is the entry point. It returns early on iOS, when BwsManager's islibaoallon switch is off,
 * or for new users, and otherwise dispatches to a per-screen helper by LibaoByScreenName. The
 * helpers read purchase flags from PlayerPrefs, use static visit counters and compare now with a
 * stored quit time to pick a canvas tag. twUIManager.CallCavasAction then opens that tag with
 * "heiLibao". show_old is a separate dispatcher with its own rules, and it shares inMainBackCount
 * with MainScreenByBack.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Libao
{
    /// <summary>
    /// show opens nothing for GameScreen, TaskScreen or EndScreen but still returns true. show_old
    /// only has branches for some of these values.
    /// </summary>
    public enum LibaoByScreenName
    {
        MainScreenByIn = 0,
        MainScreenByBack,
        GameScreen,
        EndScreen,
        TaskScreen,
        ShopScreen,
        RoleInfoScreen,
        ScarfScreen,
        HighScore
    }

    /// <summary>
    /// The counters are static and never saved, so they start at zero on each launch and persist
    /// only for the process lifetime.
    /// </summary>
    private static int inMainBackCount = 0;
    private static int inEndCount = 0;
    private static int inShopCount = 0;



    private static int inScarfCount = 0;
    private static int inRoleInfoCount = 0;

    /// <summary>
    /// Returns false only when the platform, the islibaoallon switch or new-user protection blocks
    /// it. Past those checks it returns true whatever the helper decided, because the helpers' bool
    /// results are not read here.
    /// </summary>
    public static bool show(LibaoByScreenName name)
    {
        Debug.LogError("礼包---->name=" + name.ToString());
        // A PLATFORM_TYPE of 1 is handled exactly like running on iPhone, and no dialog is shown.
        if (_gVariable.PLATFORM_TYPE == 1 || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Debug.LogError("礼包---->iOS 不弹礼包");
            return false;
        }
        if (!BwsManager.Instance.islibaoallon)
        {
            Debug.LogError("礼包---->==========>关闭");
            return false;
        }

        // ret is never changed, so the new-user path returns false.
        bool ret = false;
        if (AdsManager.Instance.IsNewUser())
        {
            Debug.LogError("礼包---->新手保护中...");
            return ret;
        }

        if (name == LibaoByScreenName.MainScreenByIn)
        {
            showMainScreenByIn();
        }
        else if (name == LibaoByScreenName.MainScreenByBack)
        {
            MainScreenByBack();
        }
        else if (name == LibaoByScreenName.EndScreen)
        {

        }
        else if (name == LibaoByScreenName.ShopScreen)
        {
            showShopScreen();
        }
        else if (name == LibaoByScreenName.ScarfScreen)
        {
            showScarfScreen();
        }
        else if (name == LibaoByScreenName.RoleInfoScreen)
        {
            showRoleInfo();
        }
        else if (name == LibaoByScreenName.HighScore)
        {
            showHighScoreScreen();
        }
        return true;
    }

    /// <summary>
    /// Does nothing until the main-screen reward tutorial group is complete. With islibaohbon on, a
    /// player whose BuyXinShouCount is 0 gets the XinShou dialog with argument "2". In every other
    /// case one dialog is drawn from ChaoZhi, plus Role and Scarf for whichever of those is not yet
    /// bought.
    /// </summary>
    private static bool showMainScreenByIn()
    {
        if (!twUICanvasTutorialGroups.GetTutorialGroupKeyCompleted(TutorialGroupTriggerKey.iMainTutoRewardCompleted))
        {
            //主界面奖励引导没完成，不显示礼包
            return false;
        }

        if (BwsManager.Instance.islibaohbon)
        {
            int nbuyCount = PlayerPrefs.GetInt("BuyXinShouCount", 0);
            if (nbuyCount == 0)
            {
                Singleton<twUIManager>.Instance.CallCavasAction(twUICanvasTag.Dlg_libaoXinShou,
                                        "heiLibao",
                                        "2",
                                        null);
            }
            else
            {
                // giftCount grows in step with giftArray, and Random.Range's integer upper bound
                // is exclusive, so each listed tag has an equal chance. For example, with neither
                // Role nor Scarf bought, the list has 3 entries and each has a 1-in-3 chance. The
                // ChaoZhi fallback below only matters if the count and the list ever differ.
                List<twUICanvasTag> giftArray = new List<twUICanvasTag>();
                giftArray.Add(twUICanvasTag.Dlg_libaoChaoZhi);

                int roleBuy = PlayerPrefs.GetInt("IsBuyRole", 0);

                //得到可推版数
                int giftCount = 1;
                if (roleBuy == 0)
                {
                    giftCount += 1;
                    giftArray.Add(twUICanvasTag.Dlg_libaoRole);
                }
                int scarfBuy = PlayerPrefs.GetInt("IsBuyScarf", 0);
                if (scarfBuy == 0)
                {
                    giftCount += 1;
                    giftArray.Add(twUICanvasTag.Dlg_libaoScarf);
                }

                twUICanvasTag giftName;
                int randomGiftIndex = UnityEngine.Random.Range(0, giftCount);
                if (randomGiftIndex >= giftArray.Count)
                {
                    giftName = twUICanvasTag.Dlg_libaoChaoZhi;
                }
                else
                {
                    giftName = giftArray[randomGiftIndex];
                }

                // The chosen tag's canvas is looked up and faded out before twUIManager is asked
                // to open that same tag.
                twUITweener.CanvasFadeOut(twUICanvasBase.GetCanvasByTag(giftName), null);

                Singleton<twUIManager>.Instance.CallCavasAction(giftName,
                    "heiLibao",
                    string.Empty,
                    null);
            }
        }
        else
        {
            // This branch builds the same pool as the islibaohbon branch but has no XinShou
            // first-purchase step.
            List<twUICanvasTag> giftArray = new List<twUICanvasTag>();
            giftArray.Add(twUICanvasTag.Dlg_libaoChaoZhi);

            int roleBuy = PlayerPrefs.GetInt("IsBuyRole", 0);

            //得到可推版数
            int giftCount = 1;
            if (roleBuy == 0)
            {
                giftCount += 1;
                giftArray.Add(twUICanvasTag.Dlg_libaoRole);
            }
            int scarfBuy = PlayerPrefs.GetInt("IsBuyScarf", 0);
            if (scarfBuy == 0)
            {
                giftCount += 1;
                giftArray.Add(twUICanvasTag.Dlg_libaoScarf);
            }


            twUICanvasTag giftName;
            int randomGiftIndex = UnityEngine.Random.Range(0, giftCount);
            if (randomGiftIndex >= giftArray.Count)
            {
                giftName = twUICanvasTag.Dlg_libaoChaoZhi;
            }
            else
            {
                giftName = giftArray[randomGiftIndex];
            }

            // When isWirteMianOn is set and Role or Scarf is still unbought, the random pick is
            // ignored. ChaoZhi opens first, then the first non-ChaoZhi entry opens from its
            // callback, with Role before Scarf. For example, if Role is bought and Scarf is not,
            // the list is [ChaoZhi, Scarf], so ChaoZhi opens and then Scarf.
            if (BwsManager.Instance.isWirteMianOn && giftArray.Count >= 2)
            {
                //如果开启免费模式,,必须出礼包
                twUICanvasTag giftNameTwo = twUICanvasTag.NULL;
                // A Count of at least 2 guarantees a non-ChaoZhi entry exists, so this loop always
                // replaces the NULL placeholder.
                foreach (twUICanvasTag item in giftArray)
                {
                    if (item != twUICanvasTag.Dlg_libaoChaoZhi)
                    {
                        giftNameTwo = item;
                        break;
                    }
                }

                // The second dialog is requested inside the callback passed with the first, so it
                // opens only when twUIManager invokes that callback.
                Singleton<twUIManager>.Instance.CallCavasAction(
                                twUICanvasTag.Dlg_libaoChaoZhi, "heiLibao", string.Empty, (canvasBase) =>
                                {
                                    Singleton<twUIManager>.Instance.CallCavasAction(giftNameTwo, "heiLibao", string.Empty, null);
                                });
            }
            else
            {
                twUITweener.CanvasFadeOut(twUICanvasBase.GetCanvasByTag(giftName), null);

                Singleton<twUIManager>.Instance.CallCavasAction(giftName, "heiLibao", string.Empty, null);
            }
        }
        return true;
    }

    /// <summary>
    /// Shows a dialog only on every fourth return to the main screen in a session, so counts 4, 8,
    /// 12 pass and the rest return false. There is no tutorial or date check. The pool is ChaoZhi,
    /// plus Role if unbought, plus TeHui when Role is unbought and IsBuyTeHui is 0.
    /// </summary>
    private static bool MainScreenByBack()
    {
        inMainBackCount += 1;
        if (inMainBackCount % 4 != 0)
        {
            return false;
        }
        List<twUICanvasTag> giftArray = new List<twUICanvasTag>();
        giftArray.Add(twUICanvasTag.Dlg_libaoChaoZhi);
        int roleBuy = PlayerPrefs.GetInt("IsBuyRole", 0);

        //得到可推版数
        int giftCount = 1;


        if (roleBuy == 0)
        {
            giftCount += 1;
            giftArray.Add(twUICanvasTag.Dlg_libaoRole);
            // TeHui is checked only inside the Role branch, so once Role is bought TeHui is never
            // offered here, whatever IsBuyTeHui holds.
            int roleTeHuiBuy = PlayerPrefs.GetInt("IsBuyTeHui", 0);
            if (roleTeHuiBuy == 0)
            {
                giftCount += 1;
                giftArray.Add(twUICanvasTag.Dlg_libaoTeHui);
            }
        }

        twUICanvasTag giftName;
        int randomGiftIndex = UnityEngine.Random.Range(0, giftCount);
        if (randomGiftIndex >= giftArray.Count)
        {
            giftName = twUICanvasTag.Dlg_libaoChaoZhi;
        }
        else
        {
            giftName = giftArray[randomGiftIndex];
        }
        // The chosen canvas is faded out before it is opened, as in showMainScreenByIn.
        twUITweener.CanvasFadeOut(twUICanvasBase.GetCanvasByTag(giftName), null);
        Singleton<twUIManager>.Instance.CallCavasAction(giftName, "heiLibao", string.Empty, null);

        return true;
    }

    /// <summary>
    /// Compares now with the stored quit time. On the same day nothing opens but true is still
    /// returned. On a different day the Role dialog opens unless IsBuyRole is non-zero.
    /// </summary>
    private static bool showRoleInfo()
    {
        DateTime loginDt = DateTime.Now;
        DateTime loginQuitDt = getDateTime("UserQuitDateTime");

        if (_gFunction.isSameDay(loginDt, loginQuitDt))
        {
        }
        else
        {
            int roleBuy = PlayerPrefs.GetInt("IsBuyRole", 0);
            if (roleBuy != 0)
            {
                return false;
            }

            Singleton<twUIManager>.Instance.CallCavasAction(twUICanvasTag.Dlg_libaoRole,
                                        "heiLibao",
                                        string.Empty,
                                        null);
        }
        return true;
    }

    /// <summary>
    /// Runs only after the scarf tutorial. If today differs from the stored quit day, only every
    /// second such call gets through (counts 2, 4, ...). On the same day the counter is untouched
    /// and no throttling applies. In both cases the Scarf dialog opens unless IsBuyScarf is
    /// non-zero.
    /// </summary>
    private static bool showScarfScreen()
    {
        if (!twUICanvasTutorialGroups.GetTutorialGroupKeyCompleted(TutorialGroupTriggerKey.iScarfTutorialCompleted))
        {
            //签到选择衣服时还没完成引导，不显示礼包
            return false;
        }

        DateTime loginDt = DateTime.Now;
        DateTime loginQuitDt = getDateTime("UserQuitDateTime");
        if (!_gFunction.isSameDay(loginDt, loginQuitDt))
        {
            inScarfCount += 1;
            if (inScarfCount % 2 != 0)
            {
                return false;
            }
        }
        int scarfBuy = PlayerPrefs.GetInt("IsBuyScarf", 0);
        if (scarfBuy != 0)
        {
            return false;
        }

        Singleton<twUIManager>.Instance.CallCavasAction(twUICanvasTag.Dlg_libaoScarf,
                                    "heiLibao",
                                    string.Empty,
                                    null);
        return true;
    }

    /// <summary>
    /// Opens BjVip on every shop visit until IsBuyBjVip becomes non-zero, with no counter or date
    /// check.
    /// </summary>
    private static bool showShopScreen()
    {
        int bjvipBuy = PlayerPrefs.GetInt("IsBuyBjVip", 0);
        if (bjvipBuy != 0)
        {
            return false;
        }

        Singleton<twUIManager>.Instance.CallCavasAction(twUICanvasTag.Dlg_libaoBjVip,
                                    "heiLibao",
                                    string.Empty,
                                    null);
        return true;
    }

    /// <summary>
    /// Works like showRoleInfo but for BjVip. On a day other than the stored quit day it opens
    /// BjVip unless IsBuyBjVip is non-zero, and on the same day it returns true without opening
    /// anything.
    /// </summary>
    private static bool showEndScreen()
    {
        DateTime loginDt = DateTime.Now;
        DateTime loginQuitDt = getDateTime("UserQuitDateTime");

        if (_gFunction.isSameDay(loginDt, loginQuitDt))
        {
        }
        else
        {
            int saleBuy =  PlayerPrefs.GetInt("IsBuyBjVip", 0);
            if (saleBuy != 0)
            {
                return false;
            }

            Singleton<twUIManager>.Instance.CallCavasAction(twUICanvasTag.Dlg_libaoBjVip,
                                        "heiLibao",
                                        string.Empty,
                                        null);
        }
      
        return true;
    }


    /// <summary>
    /// Works like showEndScreen, but it also returns false when the app's bundle identifier equals
    /// one fixed value, so that build never sees BjVip from this screen.
    /// </summary>
    private static bool showHighScoreScreen()
    {
        DateTime loginDt = DateTime.Now;
        DateTime loginQuitDt = getDateTime("UserQuitDateTime");

        if (_gFunction.isSameDay(loginDt, loginQuitDt))
        {
        }
        else
        {
            int saleBuy = PlayerPrefs.GetInt("IsBuyBjVip", 0);
            if (saleBuy != 0)
            {
                return false;
            }

            string appName = Application.bundleIdentifier;
            if (appName== "com.ixrerex.rtbk.cu")
            {
                return false;
            }

            Singleton<twUIManager>.Instance.CallCavasAction(twUICanvasTag.Dlg_libaoBjVip,
                                        "heiLibao",
                                        string.Empty,
                                        null);
        }

        return true;
    }



    /// <summary>
    /// The stored string is read as DateTime ticks. A missing key yields "0", which is
    /// DateTime.MinValue and never the same day as now, so the callers treat the player as
    /// returning on a new day. Text that is not a number makes Int64.Parse throw.
    /// </summary>
    private static DateTime getDateTime(string key)
    {
        long temp = Int64.Parse(PlayerPrefs.GetString(key, "0"));
        DateTime dt_2 = new DateTime(temp);
        return dt_2;
    }


    /// <summary>
    /// A standalone rule set. Unlike show, it skips the islibaoallon switch and the tutorial
    /// checks, and it returns false directly from its throttles and bought-already checks.
    /// </summary>
    public static bool show_old(LibaoByScreenName name)
    {
        if (_gVariable.PLATFORM_TYPE == 1 || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return false;
        }

        bool ret = false;
        if (AdsManager.Instance.IsNewUser())
        {
            Debug.LogError("礼包---->新手保护中...");
            return ret;
        }

        if (name == LibaoByScreenName.MainScreenByIn)
        {
            if (BwsManager.Instance.islibaohbon)
            {
                int nbuyCount = PlayerPrefs.GetInt("BuyXinShouCount", 0);
                if (nbuyCount == 0)
                {
                    Singleton<twUIManager>.Instance.CallCavasAction(twUICanvasTag.Dlg_libaoXinShou,
                                            "heiLibao",
                                            "2",
                                            null);
                }
                else
                {
                    int roleBuy = PlayerPrefs.GetInt("IsBuyRole", 0);
                    //得到可推版数
                    int giftCount = 1;
                    if (roleBuy == 0)
                    {
                        giftCount += 1;
                    }
                    int scarfBuy = PlayerPrefs.GetInt("IsBuyScarf", 0);
                    if (scarfBuy == 0)
                    {
                        giftCount += 1;
                    }
                    // Here the random index selects a tier rather than a list entry. 0 is ChaoZhi
                    // and 1 is Role or Scarf, with a coin flip if both are unbought. 2 is possible
                    // only when both are unbought and is another coin flip. So with both unbought,
                    // ChaoZhi, Role and Scarf each come up 1 time in 3.
                    int randomGiftIndex = UnityEngine.Random.Range(0, giftCount);
                    twUICanvasTag giftName;
                    if (randomGiftIndex == 0)
                    {
                        giftName = twUICanvasTag.Dlg_libaoChaoZhi;
                    }
                    else if (randomGiftIndex == 1)
                    {
                        //保存到底还有没有季礼包
                        if (roleBuy == 0 && scarfBuy == 0)
                        {
                            int randomIndex2 = UnityEngine.Random.Range(0, 2);
                            if (randomIndex2 == 0)
                            {
                                giftName = twUICanvasTag.Dlg_libaoRole;
                            }
                            else
                            {
                                giftName = twUICanvasTag.Dlg_libaoScarf;
                            }
                        }
                        else if (roleBuy == 0)
                        {
                            giftName = twUICanvasTag.Dlg_libaoRole;
                        }
                        else
                        {
                            giftName = twUICanvasTag.Dlg_libaoScarf;
                        }
                    }
                    else
                    {
                        int randomIndex2 = UnityEngine.Random.Range(0, 2);
                        if (randomIndex2 == 0)
                        {
                            giftName = twUICanvasTag.Dlg_libaoRole;
                        }
                        else
                        {
                            giftName = twUICanvasTag.Dlg_libaoScarf;
                        }
                    }


                    Singleton<twUIManager>.Instance.CallCavasAction(giftName,
                        "heiLibao", string.Empty, null);
                }
            }
            else
            {
                int roleBuy = PlayerPrefs.GetInt("IsBuyRole", 0);
                //得到可推版数
                int giftCount = 1;
                if (roleBuy == 0)
                {
                    giftCount += 1;
                }
                int scarfBuy = PlayerPrefs.GetInt("IsBuyScarf", 0);
                if (scarfBuy == 0)
                {
                    giftCount += 1;
                }
                // This branch uses the same tier mapping as the islibaohbon branch above.
                int randomGiftIndex = UnityEngine.Random.Range(0, giftCount);
                twUICanvasTag giftName;
                if (randomGiftIndex == 0)
                {
                    giftName = twUICanvasTag.Dlg_libaoChaoZhi;
                }
                else if (randomGiftIndex == 1)
                {
                    //保存到底还有没有季礼包
                    if (roleBuy == 0 && scarfBuy == 0)
                    {
                        int randomIndex2 = UnityEngine.Random.Range(0, 2);
                        if (randomIndex2 == 0)
                        {
                            giftName = twUICanvasTag.Dlg_libaoRole;
                        }
                        else
                        {
                            giftName = twUICanvasTag.Dlg_libaoScarf;
                        }
                    }
                    else if (roleBuy == 0)
                    {
                        giftName = twUICanvasTag.Dlg_libaoRole;
                    }
                    else
                    {
                        giftName = twUICanvasTag.Dlg_libaoScarf;
                    }
                }
                else
                {
                    int randomIndex2 = UnityEngine.Random.Range(0, 2);
                    if (randomIndex2 == 0)
                    {
                        giftName = twUICanvasTag.Dlg_libaoRole;
                    }
                    else
                    {
                        giftName = twUICanvasTag.Dlg_libaoScarf;
                    }
                }

                // With isWirteMianOn and giftCount of at least 2, the earlier pick is set aside.
                // ChaoZhi opens, and then Role or Scarf, chosen afresh, opens from its callback.
                // With giftCount 1 the pick can only be ChaoZhi, and it opens alone.
                if (BwsManager.Instance.isWirteMianOn)
                {
                    //如果开启免费模式,,必须出礼包
                    if (giftCount < 2)
                    {
                        Singleton<twUIManager>.Instance.CallCavasAction(giftName, "heiLibao", string.Empty, null);
                    }
                    else
                    {
                        //保存到底还有没有季礼包
                        twUICanvasTag giftNameTwo;
                        if (roleBuy == 0 && scarfBuy == 0)
                        {
                            int randomIndex2 = UnityEngine.Random.Range(0, 2);
                            if (randomIndex2 == 0)
                            {
                                giftNameTwo = twUICanvasTag.Dlg_libaoRole;
                            }
                            else
                            {
                                giftNameTwo = twUICanvasTag.Dlg_libaoScarf;
                            }
                        }
                        else if (roleBuy == 0)
                        {
                            giftNameTwo = twUICanvasTag.Dlg_libaoRole;
                        }
                        else
                        {
                            giftNameTwo = twUICanvasTag.Dlg_libaoScarf;
                        }


                        Singleton<twUIManager>.Instance.CallCavasAction(
                            twUICanvasTag.Dlg_libaoChaoZhi, "heiLibao", string.Empty,
                            (canvasBase) =>
                            {
                                Singleton<twUIManager>.Instance.CallCavasAction(
                                    giftNameTwo, "heiLibao", string.Empty, null);
                            });
                    }
                }
                else
                {
                    Singleton<twUIManager>.Instance.CallCavasAction(giftName, "heiLibao", string.Empty, null);
                }
            }
        }
        else if (name == LibaoByScreenName.MainScreenByBack)
        {
            // The parity is the reverse of MainScreenByBack's every-fourth rule. Odd returns (1,
            // 3, 5) pass and even ones return false, and each pass picks ChaoZhi or Role 50/50
            // while Role is unbought.
            inMainBackCount += 1;
            if (inMainBackCount % 2 == 0)
            {
                return false;
            }

            int roleBuy = PlayerPrefs.GetInt("IsBuyRole", 0);
            //得到可推版数
            int giftCount = 1;
            if (roleBuy == 0)
            {
                giftCount += 1;
            }
            int randomGiftIndex = UnityEngine.Random.Range(0, giftCount);
            twUICanvasTag giftName;
            if (randomGiftIndex == 0)
            {
                giftName = twUICanvasTag.Dlg_libaoChaoZhi;
            }
            else
            {
                giftName = twUICanvasTag.Dlg_libaoRole;
            }
            // Both candidate canvases are faded out before the chosen one is opened.
            twUITweener.CanvasFadeOut(twUICanvasBase.GetCanvasByTag(twUICanvasTag.Dlg_libaoChaoZhi), null);
            twUITweener.CanvasFadeOut(twUICanvasBase.GetCanvasByTag(twUICanvasTag.Dlg_libaoRole), null);
            Singleton<twUIManager>.Instance.CallCavasAction(giftName, "heiLibao", string.Empty, null);
        }
        else if (name == LibaoByScreenName.EndScreen)
        {
            // Requires islibaohbon and a live Hero. If they are absent, nothing opens but true is
            // returned. While the dialog is up, the Hero's death timer is paused, and it is
            // resumed from the dialog callback.
            if (BwsManager.Instance.islibaohbon && twGameManager.GetGameManager() != null && twGameManager.GetGameManager().Hero != null)
            {
                int xianshiBuy = PlayerPrefs.GetInt("IsBuyXianShi", 0);
                //得到可推版数
                int giftCount = 1;
                if (xianshiBuy == 0)
                {
                    giftCount += 1;
                }
                int randomGiftIndex = UnityEngine.Random.Range(0, giftCount);
                twUICanvasTag giftName;
                if (randomGiftIndex == 0)
                {
                    giftName = twUICanvasTag.Dlg_libaoChaoZhi;
                }
                else
                {
                    giftName = twUICanvasTag.Dlg_libaoXianShi;
                }
                twUITweener.CanvasFadeOut(twUICanvasBase.GetCanvasByTag(twUICanvasTag.Dlg_libaoChaoZhi), null);
                twUITweener.CanvasFadeOut(twUICanvasBase.GetCanvasByTag(twUICanvasTag.Dlg_libaoXianShi), null);
                twGameManager.GetGameManager().Hero.PauseDeathTimer = true;
                Singleton<twUIManager>.Instance.CallCavasAction(giftName, "heiLibao", string.Empty,
                        (canvasBase) =>
                        {
                            // The game manager is fetched again when the callback runs, so the
                            // Hero present at that moment is the one resumed.
                            twGameManager.GetGameManager().Hero.PauseDeathTimer = false;
                        });



            }
        }
        else if (name == LibaoByScreenName.ShopScreen)
        {
            // Odd shop visits (1, 3, ...) get a ChaoZhi-or-Role pick, and even visits return
            // false.
            inShopCount += 1;
            if (inShopCount % 2 == 0)
            {
                return false;
            }

            int roleBuy = PlayerPrefs.GetInt("IsBuyRole", 0);
            //得到可推版数
            int giftCount = 1;
            if (roleBuy == 0)
            {
                giftCount += 1;
            }
            int randomGiftIndex = UnityEngine.Random.Range(0, giftCount);
            twUICanvasTag giftName;
            if (randomGiftIndex == 0)
            {
                giftName = twUICanvasTag.Dlg_libaoChaoZhi;
            }
            else
            {
                giftName = twUICanvasTag.Dlg_libaoRole;
            }
            twUITweener.CanvasFadeOut(twUICanvasBase.GetCanvasByTag(twUICanvasTag.Dlg_libaoChaoZhi), null);
            twUITweener.CanvasFadeOut(twUICanvasBase.GetCanvasByTag(twUICanvasTag.Dlg_libaoRole), null);
            Singleton<twUIManager>.Instance.CallCavasAction(giftName, "heiLibao", string.Empty, null);
        }
        else if (name == LibaoByScreenName.ScarfScreen)
        {
            // Unlike showScarfScreen, there is no tutorial, date or counter check here, only the
            // purchase flag.
            int scarfBuy = PlayerPrefs.GetInt("IsBuyScarf", 0);
            if (scarfBuy != 0)
            {
                return false;
            }
            Singleton<twUIManager>.Instance.CallCavasAction(twUICanvasTag.Dlg_libaoScarf, "heiLibao", string.Empty, null);
        }
        else if (name == LibaoByScreenName.RoleInfoScreen)
        {
            int roleBuy = PlayerPrefs.GetInt("IsBuyRole", 0);
            if (roleBuy != 0)
            {
                return false;
            }
            Singleton<twUIManager>.Instance.CallCavasAction(twUICanvasTag.Dlg_libaoRole, "heiLibao", string.Empty, null);
        }
        return true;
    }
}
