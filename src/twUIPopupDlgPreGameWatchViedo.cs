/*
 * Before a game, lets the player either watch a video ad on iOS or pay 10 diamonds on other
 * platforms. The outcome is reported by closing through twUIManager.ClosePreGameWatchViedioDlg,
 * with true for success and false otherwise. On fade-in a particle is placed at the centre of
 * trancenter and the watch button for the current platform is shown; on fade-out that particle is
 * freed. ShowDialog stores the caller's bool callback, which ResetDialog(bool) delivers once.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class twUIPopupDlgPreGameWatchViedo : twUICanvasBase
{
    private const float waitSeconds = 1.5f;
    
    private Button btnClose;
    private Button btnWatchViedo;
    private Button btnWatchViedo_android;

    private System.Action<bool> _okcancelcallback;
    private twUICanvasBase _caller;
    public twParticleType _particletype;
    public RectTransform trancenter;
    public bool bShow;
    private bool bRefresh;
    private Vector3 vtWorldpos = Vector3.zero;

    protected override void OnInitComplete()
    {
        base.OnInitComplete();
        InitButtonClick("btnClose", ref btnClose, OnCloseClick);
        InitButtonClick("btnWatchViedo", ref btnWatchViedo, OnWatchViedoClick);
        InitButtonClick("btnWatchViedo_android", ref btnWatchViedo_android, OnWatchViedoClick);
    }

    void OnCloseClick(GameObject go)
    {
        if (go == btnClose.gameObject && btnClose.enabled)
        {
            Singleton<twUIManager>.instance.ClosePreGameWatchViedioDlg(false);
            SoundManager.GetSoundManager().PlayClics();
        }
    }

    /// <summary>
    /// Both watch buttons share this handler, which does not check which one was pressed. A
    /// purchase that does not return iSuccess triggers nothing, so the dialog stays open.
    /// </summary>
    void OnWatchViedoClick(GameObject go)
    {
        if (_gVariable.PLATFORM_TYPE == (int)twPlateformType.PLATFORM_IOS)
        {
            AdsManager.Instance.ShowVideoAd(HandleShowResult);
        }
        else
        {
            Singleton<twIAPManager>.Instance.PurchasDynamicItem("FastPurchas", VirtualCurrency.CurrencyType.Diamond, 10, this, (ret) =>
            {
                if (ret == PurchasRetCode.iSuccess)
                {
                    HandleShowResult(true);
                }
            });
        }
        SoundManager.GetSoundManager().PlayClics();
    }

    void HandleShowResult(bool result)
    {
        Debug.Log("视频播放的结果.result=" + result);
        if (result)
        {
            Singleton<twUIManager>.instance.ClosePreGameWatchViedioDlg(true);
        }
        else
        { 
            Singleton<twUIManager>.instance.ClosePreGameWatchViedioDlg(false);
        }
    }

    public override void FadeInComplete()
    {
        base.FadeInComplete();
        bShow = true;
        var rt = trancenter;
        // Converts the centre of trancenter's rect from local to world space; this is the position
        // passed to the particle manager.
        vtWorldpos = rt.TransformPoint(rt.rect.center);
        // bRefresh limits each show to one particle; FadeOutComplete clears it so the next fade-in
        // spawns one again.
        if (bShow && !bRefresh)
        {
            Singleton<twParticleManager>.Instance.SetParticle(_particletype, gameObject, vtWorldpos);
            bRefresh = true;
        }
        if (_gVariable.PLATFORM_TYPE == (int)twPlateformType.PLATFORM_IOS)
        {
            btnWatchViedo.gameObject.SetActive(true);
            btnWatchViedo_android.gameObject.SetActive(false);

        }
        else
        {
            btnWatchViedo.gameObject.SetActive(false);
            btnWatchViedo_android.gameObject.SetActive(true);
        }
    }

    public override void FadeOutComplete()
    {
        base.FadeOutComplete();
        bShow = false;
        bRefresh = false;
        // The particle is freed only while the event singleton is initialised and the particle
        // manager still exists.
        if (_gEvent.SingletonInited && Singleton<twParticleManager>.Instance != null)
        {
            Singleton<twParticleManager>.Instance.FreeParticle(_particletype, gameObject);
        }
    }

    public void ShowDialog(twUICanvasBase caller, System.Action<bool> callback)
    {
        _okcancelcallback = callback;
        _caller = caller;
    }

    /// <summary>
    /// Clears only the caller; the callback is kept for ResetDialog(bool).
    /// </summary>
    public void ResetDialog()
    {
        if(_caller != null)
        {
            _caller = null;
        }
    }

    public void ResetDialog(bool bOK)
    {
        // Fires the stored callback at most once, then drops it.
        if (_okcancelcallback != null)
        {
            _okcancelcallback(bOK);
        }
        _okcancelcallback = null;
    }


    /// <summary>
    /// Back counts as declining and closes with false.
    /// </summary>
    protected override void OnBack()
    {
        base.OnBack();
        Singleton<twUIManager>.instance.ClosePreGameWatchViedioDlg(false);
    }
}
