/*
 * Shows a reusable tip popup in one of two modes: a single-button notice whose optional callback
 * runs once the popup has faded out, or an OK/Cancel prompt that reports a bool. Each ShowTips
 * overload records the mode in _showType, fills in the title, icon and text, and arranges the
 * buttons. The OK, Cancel, close and back handlers then choose the matching twUIManager.CloseTips
 * overload from that mode. FadeOutComplete calls ResetTips(), which runs and clears the notice
 * callback, blanks the widgets and sets the mode to iNULL, so clicks and back presses after that
 * request no close. In the shown code the bool callback is delivered only through ResetTips(bool).
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class twUIPopupDlgCommonTips : twUICanvasBase
{
    /// <summary>
    /// Delay before a notice shown without buttons closes itself, used by CloseSelfProc.
    /// </summary>
    private const float waitSeconds = 1.5f;

    enum ShowType
    {
        iVoidRet = 0,
        iOKCancel,

        /// <summary>
        /// iNULL means no tip is active; every handler tests only the other two values, so in this
        /// state none of them requests a close.
        /// </summary>
        iNULL = -1
    }

    public GameObject panelTitle;
    public GameObject panelButton;

    private Text textTitle;
    private Text Textinfo;
    /// <summary>
    /// Read from Textinfo during init, before any ShowTips changes it; the OK/Cancel overload
    /// restores it so an anchor passed to an earlier notice does not carry over.
    /// </summary>
    private TextAnchor _defaultInfoAnchor;
    private Image ImgShow;

    private Text TextbtnOK;

    private Button btnOK;
    private Button btnCancel;

    private Button BtnClose;

    private Text textBtnCancel;

    private System.Action _closecallback;
    private System.Action<bool> _okcancelcallback;
    private twUICanvasBase _caller;

    private ShowType _showType = ShowType.iNULL;

    protected override void OnInitComplete()
    {
        base.OnInitComplete();
        // Widgets are fetched by child name from the base class's dictionaries; a name that is
        // absent leaves the field null.
        dictText.TryGetValue("textTitle", out textTitle);
        dictText.TryGetValue("Textinfo", out Textinfo);
        _defaultInfoAnchor = Textinfo.alignment;
        dictText.TryGetValue("TextbtnOK", out TextbtnOK);
        dictText.TryGetValue("textBtnCancel", out textBtnCancel);
        dictImage.TryGetValue("ImgShow", out ImgShow);

        // Each handler compares the clicked object with its stored button and checks that the
        // button is enabled before acting.
        InitButtonClick("btnOK", ref btnOK, OnOKClick);
        InitButtonClick("btnCancel", ref btnCancel, OnCancelClick);
        InitButtonClick("BtnClose", ref BtnClose, OnCloseClick);
    }

    /// <summary>
    /// The callback is stored for ResetTips() to run after fade-out, not when a button is clicked.
    /// With bShowBtn false the button panel is hidden and the popup closes itself after
    /// waitSeconds; otherwise OK shows btnText and Cancel is hidden. The OK button's own active
    /// state is not set here, so it stays as the last show or reset left it.
    /// </summary>
    public void ShowTips(twUICanvasBase caller, bool bShowTitle, string Title, string content, bool bShowIcon, string Icon, bool bShowBtn, string btnText, System.Action callback, TextAnchor txtAnchor)
    {
        _showType = ShowType.iVoidRet;
        _closecallback = callback;
        _caller = caller;

        if (!bShowTitle)
        {
            panelTitle.SetActive(false);
        }
        else
        {
            panelTitle.SetActive(true);
            textTitle.text = Title;
        }
        if (!bShowIcon)
        {
            ImgShow.gameObject.SetActive(false);
        }
        else
        {
            ImgShow.gameObject.SetActive(true);
            // Icon is a sprite name resolved through SpriteContainer.
            ImgShow.sprite = SpriteContainer.GetSprite(Icon);
        }
        Textinfo.text = content;
        Textinfo.alignment = txtAnchor;

        if (!bShowBtn)
        {
            panelButton.SetActive(false);
            // With no button panel there is nothing to press, so the coroutine calls CloseTips
            // after 1.5 s; a back press can still close it sooner through OnBack.
            StartCoroutine(CloseSelfProc());
        }
        else
        {
            panelButton.SetActive(true);
            TextbtnOK.text = btnText;
            btnCancel.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// The bool callback is stored for ResetTips(bool); both buttons are shown with the given
    /// captions, and the text alignment goes back to the captured default.
    /// </summary>
    public void ShowTips(twUICanvasBase caller, bool bShowTitle, string Title, string content, bool bShowIcon, string Icon,
        string btnOKText, string btnCancelText, System.Action<bool> callback)
    {
        _showType = ShowType.iOKCancel;
        _okcancelcallback = callback;
        _caller = caller;

        if (!bShowTitle)
        {
            panelTitle.SetActive(false);
        }
        else
        {
            panelTitle.SetActive(true);
            textTitle.text = Title;
        }
        if (!bShowIcon)
        {
            ImgShow.gameObject.SetActive(false);
        }
        else
        {
            ImgShow.gameObject.SetActive(true);
            ImgShow.sprite = SpriteContainer.GetSprite(Icon);
        }
        Textinfo.text = content;
        Textinfo.alignment = _defaultInfoAnchor;

        panelButton.SetActive(true);

        btnOK.gameObject.SetActive(true);
        TextbtnOK.text = btnOKText;

        btnCancel.gameObject.SetActive(true);
        textBtnCancel.text = btnCancelText;
    }

    public override void FadeInComplete()
    {
        base.FadeInComplete();
    }

    public override void FadeOutComplete()
    {
        base.FadeOutComplete();
        // Resetting here, and not on the click, makes the notice callback run after the popup has
        // finished fading out.
        ResetTips();
    }

    IEnumerator CloseSelfProc()
    {
        yield return new WaitForSeconds(waitSeconds);
        Singleton<twUIManager>.instance.CloseTips();
        yield return null;
    }

    void OnOKClick(GameObject go)
    {
        if (go == btnOK.gameObject && btnOK.enabled)
        {
            if (_showType == ShowType.iVoidRet)
            {
                Singleton<twUIManager>.instance.CloseTips();
            }
            else if (_showType == ShowType.iOKCancel)
            {
                // In OK/Cancel mode only OK closes with true; Cancel, the close button and back
                // all close with false, so dismissing the prompt counts as a refusal.
                Singleton<twUIManager>.instance.CloseTips(true);
            }
            SoundManager.GetSoundManager().PlayClics();
        }
    }

    void OnCancelClick(GameObject go)
    {
        if (go == btnCancel.gameObject && btnCancel.enabled)
        {
            // In notice mode or iNULL this click only plays the sound.
            if (_showType == ShowType.iOKCancel)
            {
                Singleton<twUIManager>.instance.CloseTips(false);
            }
            SoundManager.GetSoundManager().PlayClics();
        }
    }

    void OnCloseClick(GameObject go)
    {
        if (go == BtnClose.gameObject && BtnClose.enabled)
        {
            if (_showType == ShowType.iVoidRet)
            {
                Singleton<twUIManager>.instance.CloseTips();
            }
            else if (_showType == ShowType.iOKCancel)
            {
                Singleton<twUIManager>.instance.CloseTips(false);
            }
            SoundManager.GetSoundManager().PlayClics();
        }
    }

    public void ResetTips()
    {
        if (_caller != null)
        {
            _caller = null;
        }

        // The callback runs before it is cleared, so it fires at most once per ShowTips call.
        if (_closecallback != null)
        {
            _closecallback();
        }
        _closecallback = null;

        // Restores the state every show starts from: title and button panels visible, texts empty
        // and the icon set to a fixed default sprite; the icon's active state and the Cancel
        // button's are left as they are.
        panelTitle.SetActive(true);
        textTitle.text = string.Empty;

        ImgShow.sprite = SpriteContainer.GetSprite("bd_chibang_itemAreabg");
        Textinfo.text = string.Empty;

        panelButton.SetActive(true);
        TextbtnOK.text = string.Empty;
        textBtnCancel.text = string.Empty;

        // From here on, OK, close and back presses request no close until the next ShowTips.
        _showType = ShowType.iNULL;
    }

    /// <summary>
    /// Same cleanup for the OK/Cancel prompt: bOK is delivered to its callback once, and unlike
    /// ResetTips() both OK and Cancel are reactivated.
    /// </summary>
    public void ResetTips(bool bOK)
    {
        if (_caller != null)
        {
            _caller = null;
        }

        if (_okcancelcallback != null)
        {
            _okcancelcallback(bOK);
        }
        _okcancelcallback = null;

        panelTitle.SetActive(true);
        textTitle.text = string.Empty;

        ImgShow.sprite = SpriteContainer.GetSprite("bd_chibang_itemAreabg");
        Textinfo.text = string.Empty;

        panelButton.SetActive(true);
        btnOK.gameObject.SetActive(true);
        btnCancel.gameObject.SetActive(true);
        TextbtnOK.text = string.Empty;
        textBtnCancel.text = string.Empty;

        _showType = ShowType.iNULL;
    }

    protected override void OnBack()
    {
        base.OnBack();
        // Back matches the close button: a notice closes plainly, and an OK/Cancel prompt closes
        // as a refusal (false).
        if (_showType == ShowType.iVoidRet)
        {
            Singleton<twUIManager>.instance.CloseTips();
        }
        else if (_showType == ShowType.iOKCancel)
        {
            Singleton<twUIManager>.instance.CloseTips(false);
        }
    }
}
