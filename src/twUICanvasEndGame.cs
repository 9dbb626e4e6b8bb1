using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
#if UNITY_ADS
using UnityEngine.Advertisements;
#endif

public class twUICanvasEndGame : twUICanvasBase {

    Text TimeCounter;
    Image ShopDistance_Bright;                 //本局距离结算头像

    Text textContinueplayPrice;


    Button btnContinueDiamond;                  //续命按钮
    Button btnContinueVideo;
    Button btnContinueVideo_android;

    Button btnClose;                            //关闭按钮
    protected override void OnInitComplete()
    {
        base.OnInitComplete();
        //绑定获取选定距离字段
        dictText.TryGetValue("TimeCounter", out TimeCounter);
        dictText.TryGetValue("textContinueplayPrice", out textContinueplayPrice);
        dictImage.TryGetValue("ShopDistance_Bright", out ShopDistance_Bright);
        
        //绑定按钮
        InitButtonClick("btnContinueDiamond",ref btnContinueDiamond ,OnContinueDiamondClick);
        InitButtonClick("btnContinueVideo", ref btnContinueVideo, OnContinueVideoClick);
        InitButtonClick("btnContinueVideo_android", ref btnContinueVideo_android, OnContinueVideoClick);

        InitButtonClick("btnClose", ref btnClose, OnCloseClick);
        OnCommonFloatCallBack = CommandFloatCallBack;
        OnCommonIntCallBack = CommandIntCallBack;
    }

    void OnContinueDiamondClick(GameObject go)
    {
        if (go==btnContinueDiamond.gameObject&&btnContinueDiamond.enabled)
        {
            twGameManager.GetGameManager().Hero.PauseDeathTimer = true;
            twGameManager.GetGameManager().Continuer2Diamond(() =>
            {
                twGameManager.GetGameManager().Hero.PauseDeathTimer = false;
            });
            SoundManager.GetSoundManager().PlayClics();
            twAnalyticsManager.AnalyticsEvent(twAnalyticsTag.KU, new Dictionary<string, object>() { { "Diadmond", "1" } });
        }
    }
    void OnContinueVideoClick(GameObject go)
    {
        if (_gVariable.PLATFORM_TYPE == (int)twenumPluginPlatformType.ANDROID)
        {
            btnContinueVideo.gameObject.SetActive(false);
            AdsManager.Instance.ShowVideoAd(HandleShowVideoContinueResult);
            twAnalyticsManager.AnalyticsEvent(twAnalyticsTag.KU, new Dictionary<string, object>() { { "WatchVideo", "1" } });
        }
        else
        {
            _curPack = twIAPManager.instance.GetIAPItemInfo("LIVE");
            twIAPManager.Instance.PurchasIAPPack(_curPack, this, (ret) =>
            {
                if (ret==PurchasRetCode.iSuccess)
                {
                    HandleRMBContinueResult(true);
                    twAnalyticsManager.AnalyticsEvent(twAnalyticsTag.KU, new Dictionary<string, object>() { { "RMB", "1" } });
                }
                twGameManager.GetGameManager().Hero.PauseDeathTimer = false;
            });
        }
        SoundManager.GetSoundManager().PlayClics();
        twGameManager.GetGameManager().Hero.PauseDeathTimer = true;
    }
    /// <summary>
    /// 处理视频续命结果
    /// </summary>
    /// <param name="result"></param>
    private void HandleShowVideoContinueResult(bool result)
    {
        Debug.Log("视频播放的结果.result="+result);
        if (result)
        {
            twGameManager.GetGameManager().ContinueVideo();
        }
        twGameManager.GetGameManager().Hero.PauseDeathTimer = false;
    }

    /// <summary>
    /// 处理RMB续命的结果
    /// </summary>
    /// <param name="result"></param>
    private void HandleRMBContinueResult(bool result)
    {
        if (result)
        {
            twGameManager.GetGameManager().ContinueRMB();
            twGameManager.GetGameManager().Hero.PauseDeathTimer = false;
            SoundManager.GetSoundManager().PlayClics();
        }
    }

    void OnCloseClick(GameObject go)
    {
        if (go == btnClose.gameObject && btnClose.enabled)
        {
            twGameManager.GetGameManager().Hero.ShortcutDeathTimer();
            Singleton<twUIManager>.Instance.OnCanvasCmd(this, twUICmd.iShowHighscore);
            SoundManager.GetSoundManager().PlayClics();
        }
    }

    IAPBaseItem _curPack;
    private static System.Action mh;

    void CommandIntCallBack(string key, int param)
    {
        if (key.Equals("deathTimerValue"))
        {
            TimeCounter.text = param.ToString();
        }
        else if (key.Equals("CurrentRebirthCost"))
        {
            textContinueplayPrice.text = param.ToString();
        }
    }
    void CommandFloatCallBack(string key, float param)
    {
        if (key.Equals("EndGameScreenSetShopDistance"))
        {
            ShopDistance_Bright.fillAmount = param;
        }
    }

    public override void FadeOutComplete()
    {
        base.FadeOutComplete();
        twUIManager.instance.CloseTips();

    }
    public override void FadeInComplete()
    {
        if (_gVariable.PLATFORM_TYPE == (int)twenumPluginPlatformType.ANDROID)
        {
            if (twGameManager.GetGameManager().videoSeenThisGame)
            {
                btnContinueVideo.gameObject.SetActive(false);
            }
            else
            {
                btnContinueVideo.gameObject.SetActive(true);
            }
            btnContinueVideo_android.gameObject.SetActive(false); //脚本创建复制点击事件的时候发现的BUG,
        }
        else
        {
            btnContinueVideo.gameObject.SetActive(false);
            btnContinueVideo_android.gameObject.SetActive(true);//脚本创建复制点击事件的时候发现的BUG,
        }


        if (twGameManager.GetGameManager() != null && twGameManager.GetGameManager().Hero != null)
        {
            twGameManager.GetGameManager().Hero.PauseDeathTimer = false;
            textContinueplayPrice.text = twGameManager.GetGameManager().CurrentRebirthCost.ToString();
        }
        Libao.show(Libao.LibaoByScreenName.EndScreen);
        base.FadeInComplete();

    }



    protected override void OnBack()
    {
        base.OnBack();
        OnCloseClick(this.btnClose.gameObject);
    }


}
