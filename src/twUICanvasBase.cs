/*
 * Shared base for UI canvases. On Awake it walks the canvas hierarchy once, caching named Button,
 * Text and Image components by GameObject name and collecting every Graphic, then lets subclasses
 * bind to those caches in OnInitComplete. Widgets registered through AddWidgts add their own
 * graphics, and the merged list drives whole-canvas alpha fades. The fade hooks are wired to
 * virtual methods that toggle the raycaster and a shared background mask. A static back-attachment
 * tag, shared by all canvases, decides which canvas answers the Escape key in Update, with a
 * half-second cooldown between back actions.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using System;

[RequireComponent(typeof(GraphicRaycaster))]
[RequireComponent(typeof(Canvas))]
public class twUICanvasBase : Singleton<twUICanvasBase>
{
    public twUICanvasTag CanvasTag;                 //界面Tag 可直接获取
    public bool NeedBGMask;                         //是否需要背景遮罩 隔绝点击事件
    public UIFadeType FadeType = UIFadeType.iNULL;              //淡入淡出特效类型
    /// <summary>
    /// When true, this canvas claims the back attachment in BeforeFadeIn and hands it on in
    /// FadeOutComplete. A canvas without the flag only takes the attachment from a registered
    /// canvas that also lacks it.
    /// </summary>
    public bool bBackProcOverride = false;


    private static GameObject _bgmask = null;
    /// <summary>
    /// Tag of the canvas whose Update polls Escape. It is static, so all canvases read and write
    /// the same value. It starts as NULL, which matches no canvas unless one carries that tag.
    /// </summary>
    static twUICanvasTag _curtag = twUICanvasTag.NULL;
    static public twUICanvasTag _currentBackAttached
    {
        get { return _curtag; }
        set {
            if (_curtag != value)
            {
                _curtag = value;
            }
        }
    }
    static public GameObject BackGroudMask
    {
        get { return _bgmask; }
        set { _bgmask = value; }
    }

    /// <summary>
    /// 滤镜图片忽略的节点名字
    /// </summary>
    protected static List<string> lsIgnoreTextName = new List<string>()
    {
        "Text (",
        "Text"
    };
    /// <summary>
    /// Each ignore list holds a prefix at index 0 and an exact name at index 1. GetComp uses them
    /// to keep objects named, for example, "Image (2)" or "Image" out of the lookup dictionaries.
    /// </summary>
    protected static List<string> lsIgnoreImageName = new List<string>()
    {
        "Image (",
        "Image"
    };
    protected static List<string> lsIgnoreButtonName = new List<string>()
    {
        "Button (",
        "Button"
    };
    protected string _titlename = string.Empty;                        //界面名称
    protected Canvas canvasself;

    /// <summary>
    /// Keyed by GameObject name. The first object found in depth-first order wins; later objects
    /// with the same name are only logged.
    /// </summary>
    protected Dictionary<string, Text> dictText = new Dictionary<string, Text>();
    protected Dictionary<string, Image> dictImage = new Dictionary<string, Image>();
    protected Dictionary<string, Button> dictButton = new Dictionary<string, Button>();
    /// <summary>
    /// Not cleared in Awake. Each AddWidgts or RemoveWidgts call rebuilds lsTotalGraphic from it.
    /// </summary>
    protected Dictionary<twUIWidgtsTag, List<twUIWidgtsBase>> dictWidgts = new Dictionary<twUIWidgtsTag, List<twUIWidgtsBase>>();   //控件缓存
    /// <summary>
    /// Every Graphic under the canvas, excluding the canvas object itself, whatever its name.
    /// </summary>
    protected List<Graphic> lsGraphic = new List<Graphic>();

    /// <summary>
    /// lsGraphic plus the graphics of all registered widgets. This is the list SetAlpha fades and
    /// GraphicList exposes.
    /// </summary>
    protected List<Graphic> lsTotalGraphic = new List<Graphic>();
    /// <summary>
    /// Reused by FindComponents, so each call clears the list that the previous call returned.
    /// </summary>
    private List<Component> lsQueryResult = new List<Component>();      //查询字段

    public GraphicRaycaster graphicraycast;

    public RectTransform rectTrans
    {
        get
        {
            // Looked up on every access rather than cached.
            return this.gameObject.GetComponent<RectTransform>();
        }
    }
    public string Title
    {
        get { return _titlename; }
    }

    /// <summary>
    /// Turning this off stops this canvas from receiving pointer events while leaving it visible.
    /// </summary>
    public bool GraphicRaycast
    {
        get
        {
            return this.graphicraycast.enabled;
        }
        set
        {
            this.graphicraycast.enabled = value;
        }
    }

    public List<Graphic> GraphicList
    {
        get {return lsTotalGraphic;}
    }
    /// <summary>
    /// Order matters. GetComp must fill lsGraphic before UpdateGraphic copies it, and
    /// OnInitComplete runs last so subclasses can read the filled dictionaries. The fade delegates
    /// are assigned here, replacing anything set earlier, so extra handlers have to be added after
    /// Awake.
    /// </summary>
    protected virtual void Awake()
    {
        dictText.Clear();
        dictImage.Clear();
        dictButton.Clear();
        lsGraphic.Clear();

        GetComp(this.transform);
        canvasself = this.GetComponent<Canvas>();
        graphicraycast = this.GetComponent<GraphicRaycaster>();
        OnFadeInCompleted = FadeInComplete;
        OnFadeOutCompleted = FadeOutComplete;
        OnBeforeFadeIn = BeforeFadeIn;
        OnBeforeFadeOut = BeforeFadeOut;
        // Registers the canvas so that GetCanvasByTag can find it by tag.
        lsInstance.Add(this);

        UpdateGraphic();
        OnInitComplete();
    }

    /// <summary>
    /// Looks up the cached button by GameObject name and assigns the click delegate, replacing any
    /// earlier one on that listener. If the key is missing, btn is set to null and nothing is
    /// bound.
    /// </summary>
    protected void InitButtonClick(String key, ref Button btn, EventTriggerListener.VoidDelegate OnClick)
    {
        if (dictButton.TryGetValue(key, out btn))
        {
            EventTriggerListener.Get(btn.gameObject).onClick = OnClick;
        }
    }
    /// <summary>
    /// 添加事件绑定 如果需要同时绑定多个点击事件 重载这个
    /// </summary>
    /// <param name="btn"></param>
    /// <param name="OnClick"></param>
    protected void InitButtonClick(Button btn, EventTriggerListener.VoidDelegate OnClick)
    {   
            // This is an assignment, so a second call on the same button overrides the first
            // handler.
            EventTriggerListener.Get(btn.gameObject).onClick = OnClick;
    }
    protected void InitButtonClickSingle(String key, ref Button btn,UnityEngine.Events.UnityAction callback)
    {
        if (dictButton.TryGetValue(key, out btn))
        {
            // Unlike InitButtonClick, AddListener appends, so repeated calls stack callbacks on
            // the button.
            btn.onClick.AddListener(callback);        //方便绑定OnClick回调事件 20151208
        }
    }

    /// <summary>
    /// For Image, Text and Button it checks the cache first. It then falls back to scanning
    /// children, active ones by Unity's default, for an exact GameObject name match and returns the
    /// first in hierarchy order. The scan also finds objects the ignore lists kept out of the
    /// cache. Other types skip the cache and always scan. Returns null when nothing matches.
    /// </summary>
    public Component FindComponent(Type t, string name)
    {
        if (t == typeof(Image))
        {
            Image img = null;
            dictImage.TryGetValue(name, out img);
            if (img == null)
            {
                var list = this.gameObject.GetComponentsInChildren(typeof(Image));
                for (int i = 0, imax = list.Length; i < imax; i++)
                {
                    if (list[i].gameObject.name.Equals(name))
                    {
                        img = list[i] as Image;
                        break;
                    }
                }
            }
            return img;
        }
        else if (t == typeof(Text))
        {
            Text txt = null;
            dictText.TryGetValue(name, out txt);
            if (txt == null)
            {
                var list = this.gameObject.GetComponentsInChildren(typeof(Text));
                for (int i = 0, imax = list.Length; i < imax; i++)
                {
                    if (list[i].gameObject.name.Equals(name))
                    {
                        txt = list[i] as Text;
                        break;
                    }
                }
            }

            return txt;
        }
        else if (t == typeof(Button))
        {
            Button btn = null;
            dictButton.TryGetValue(name, out btn);
            if (btn == null)
            {
                var list = this.gameObject.GetComponentsInChildren(typeof(Button));
                for (int i = 0, imax = list.Length; i < imax; i++)
                {
                    if (list[i].gameObject.name.Equals(name))
                    {
                        btn = list[i] as Button;
                        break;
                    }
                }
            }
            return btn;
        }
        else
        {
            var rets = this.gameObject.GetComponentsInChildren(t);
            for (int i = 0, imax = rets.Length; i < imax; i++)
            {
                if (rets[i].gameObject.name.Equals(name))
                {
                    return rets[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// With StartWith true, name works as a prefix, so "btn" matches both "btnClose" and
    /// "btnFPPurchas". Returns null when the canvas has no component of type t at all, but an empty
    /// list when such components exist and none match.
    /// </summary>
    public List<Component> FindComponents(System.Type t, string name,bool StartWith = true)
    {
        var rets = this.gameObject.GetComponentsInChildren(t);
        if (rets.Length > 0)
        {
            lsQueryResult.Clear();
            for (int i = 0, imax = rets.Length; i < imax; i++)
            {
                if (StartWith)
                {
                    if (rets[i].gameObject.name.StartsWith(name))
                    {
                        lsQueryResult.Add(rets[i]);
                    }
                }
                else
                {
                    if (rets[i].gameObject.name.Equals(name))
                    {
                        lsQueryResult.Add(rets[i]);
                    }
                }
            }
            // This is the shared lsQueryResult, so the next non-empty query clears it.
            return lsQueryResult;

        }
        return null;
    }
    /// <summary>
    /// Creates the tag's list on first use, then rebuilds the fade list so the widget's graphics
    /// are included.
    /// </summary>
    public void AddWidgts(twUIWidgtsTag tag, twUIWidgtsBase widgts)
    {
        List<twUIWidgtsBase> ls;
        if (dictWidgts.TryGetValue(tag,out ls))
        {
            ls.Add(widgts);
        }
        else
        {
            ls = new List<twUIWidgtsBase>();
            ls.Add(widgts);
            dictWidgts.Add(tag, ls);
        }
        UpdateGraphic();
    }
    /// <summary>
    /// Removes only the first matching entry and drops the tag once its list is empty. The fade
    /// list is rebuilt only when the tag was present.
    /// </summary>
    public void RemoveWidgts(twUIWidgtsTag tag, twUIWidgtsBase widgts)
    {
        List<twUIWidgtsBase> ls;
        if (dictWidgts.TryGetValue(tag, out ls))
        {
            for (int i = 0, imax = ls.Count; i < imax; i++)
            {
                if (ls[i] == widgts)
                {
                    ls.RemoveAt(i);
                    break;
                }
            }
            if (ls.Count <= 0)
                dictWidgts.Remove(tag);
            UpdateGraphic();
        }
    }
    /// <summary>
    /// Rebuilds from scratch: the canvas's own graphics first, then each widget's GraphicList in
    /// dictionary order. Graphics added to a widget later are not picked up until the next rebuild.
    /// </summary>
    private void UpdateGraphic()
    {
        lsTotalGraphic.Clear();
        lsTotalGraphic.AddRange(lsGraphic);
        if (dictWidgts.Count > 0)
        {
            foreach(var kv in dictWidgts)
            {
                List<twUIWidgtsBase> ls = kv.Value;
                ls.ForEach(ub => {
                    lsTotalGraphic.AddRange(ub.GraphicList);
                });
            }
        }
    }

    /// <summary>
    /// 设置画布透明度
    /// </summary>
    /// <param name="falpha"></param>
    /// <param name="duration"></param>
    public void SetAlpha(float falpha,float duration)
    {
        // The third argument of CrossFadeAlpha ignores time scale, so fades still progress when
        // Time.timeScale is 0.
        if (lsTotalGraphic.Count > 0)
            lsTotalGraphic.ForEach(gh=> {
                gh.CrossFadeAlpha(falpha, duration, true);
            });
    }

    /// <summary>
    /// 给字段赋值
    /// </summary>
    /// <param name="ImageKey"></param>
    /// <param name="SetImageName"></param>
    protected void SetImage(string ImageKey, string SetImageName)
    {
        Image imageSource = null;
        // Leaves the image unchanged when the key is not cached or SpriteContainer returns no
        // sprite.
        if (dictImage.TryGetValue(ImageKey, out imageSource))
        {
            Sprite sp = SpriteContainer.GetSprite(SetImageName);
            if (sp != null)
            {
                imageSource.sprite = sp;
            }
        }
    }
    /// <summary>
    /// 查找图片赋值
    /// </summary>
    /// <param name="imgSource"></param>
    /// <param name="SetImageName"></param>
    protected void SetImage(Image imgSource, string SetImageName)
    {
        if (imgSource != null) {
            Sprite sp = SpriteContainer.GetSprite(SetImageName);
            if (sp != null)
            {
                imgSource.sprite = sp;
            }
        }
    }

    /// <summary>
    /// 按名查找
    /// </summary>
    protected Graphic FindGraphic(string name)
    {
        // Searches only the canvas's own graphics, not widget graphics, and compares the
        // GameObject name exactly.
        int count = lsGraphic.Count;
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                if (lsGraphic[i].name.Equals(name))
                {
                    return lsGraphic[i];
                }
            }
        }
        return null;
    }

    #region 消息回传
    /// <summary>
    /// Subclasses assign these in OnInitComplete. The string key tells the handler which value is
    /// being sent.
    /// </summary>
    public System.Action<string, string> OnCommonStringCallBack;               //通用的字符回调
    public System.Action<string, int> OnCommonIntCallBack;               //通用的整形回调
    public System.Action<string, float> OnCommonFloatCallBack;           //通用的浮点型回调
    public System.Action<string, bool> OnCommonBoolCallBack;             //通用的bool型回调

    //共享：可额外注册的回调事件
    public System.Action OnBeforeFadeIn;              //淡入前 可用于控制透明度
    public System.Action OnBeforeFadeOut;             //淡出前

    public System.Action OnFadeInCompleted;           //淡入完成 回调
    public System.Action OnFadeOutCompleted;          //淡出完成 回调


    public System.Action<twUICanvasBase> OnBackCompleted;             //剥离完成 释放当前界面 方便打开下级界面 用于子界面监测后退
    public System.Action<twUICanvasBase> OnCloseCompleted;            //关闭完成 销毁当前界面
    #endregion

    /// <summary>
    /// 初始化完成
    /// </summary>
    protected virtual void OnInitComplete() { }

    /// <summary>
    /// 淡入完成
    /// </summary>
    public virtual void FadeInComplete() {
        // Input is enabled only once the fade-in ends, so clicks during the fade are ignored.
        this.graphicraycast.enabled = true;
        _gEvent.ToutorialCanvasShowChanged(this, true);

    }

    /// <summary>
    /// 淡出完成
    /// </summary>
    public virtual void FadeOutComplete() {
        // Input is disabled first so the hidden canvas cannot be clicked. The mask is a single
        // static object, so hiding it affects whichever canvas showed it.
        this.graphicraycast.enabled = false;
        if (NeedBGMask)
        {
            if (_bgmask != null)
            {
                _bgmask.SetActive(false);
            }
        }
        // An overriding canvas passes the back attachment to the manager's current canvas, or to
        // MainMenuHud when there is none.
        if (bBackProcOverride)
        {
            if (twUIManager.Instance.CurrentCanvas != null)
            {
                _currentBackAttached = twUIManager.Instance.CurrentCanvas.CanvasTag;
            }
            else
            {
                _currentBackAttached = twUICanvasTag.MainMenuHud;
            }
        }
    }

    /// <summary>
    /// 淡入之前
    /// </summary>
    public virtual void BeforeFadeIn()
    {
        if (NeedBGMask)
        {
            if (_bgmask != null)
            {
                _bgmask.SetActive(true);
            }
        }

        if (bBackProcOverride) //setback
        {
            if (_currentBackAttached != twUICanvasTag.MainMenuStaticHud)            //主菜单状态栏不设置Back,以避免被驱动UI替换。
                _currentBackAttached = CanvasTag;
        }
        else//if have setbaked canvas
        {
            // A canvas without the flag takes over only from a registered canvas that also lacks
            // it. An overriding holder keeps the attachment, and a tag with no registered canvas
            // leaves it unchanged.
            twUICanvasBase cb = GetCanvasByTag(_currentBackAttached);
            if (cb != null)
            {
                if (!cb.bBackProcOverride)
                {
                    _currentBackAttached = CanvasTag;
                }
            }
        }
    }
    /// <summary>
    /// 淡出之前
    /// </summary>
    public virtual void BeforeFadeOut() { }

    /// <summary>
    /// Only the raycast-enabled canvas holding the back attachment polls Escape. Escape is read
    /// with GetKey, so it reports true for as long as the key is held, and the cooldown is what
    /// stops repeated OnBack calls. After a back action the next qualifying Update resets the timer
    /// to 0.5 s; at 60 fps about 30 frames of decrementing pass before another press is accepted.
    /// </summary>
    protected virtual void Update()
    {
        // check if cooldown officially over
        if (graphicraycast.enabled && CanvasTag == _currentBackAttached)
        {
            // clickbackcooldown is static. If the back action moves the attachment to another
            // canvas, that canvas starts its own full cooldown.
            if (clickbackcooldown)
            {
                backButtonCooldown = CLICK_COOLDOWN;
                clickbackcooldown = false;
            }
            else
            {
                backButtonCooldown -= Time.deltaTime;
            }

            if (Input.GetKey(KeyCode.Escape))
            {
                // A fresh canvas starts at 0 and is decremented before this check, so its first
                // Escape is accepted immediately.
                if (backButtonCooldown < 0 && !clickbackcooldown)
                {
                    backButtonCooldown = CLICK_COOLDOWN;
                    Debug.Log("canvas " + this + "   press escape");
                    OnBack();
                    clickbackcooldown = true;
                }
            }
        }
    }

    /// <summary>
    /// 返回按钮相应时间
    /// </summary>
    protected virtual void OnBack() { }

    /// <summary>
    /// Depth-first walk that skips the canvas root. An object with a Button goes only into
    /// dictButton, even if it also has Text or Image. Otherwise the object may enter both dictText
    /// and dictImage. Same-named objects after the first are logged and skipped.
    /// </summary>
    private void GetComp(Transform ts)
    {
        Image img = null;
        Text txt = null;
        Button bt = null;
        if (ts != this.transform)//排除画布自身
        {
            if (ts.gameObject.GetComponent<Button>() != null)
            {
                if(dictButton.TryGetValue(ts.gameObject.name,out bt))
                {
                    Debug.Log("重复资源 dictButton name = " +ts.gameObject.name +"  Parent = " + ts.parent.gameObject.name + " canvas = " + this.gameObject.name);
                }
                else
                {
                    if (!ts.gameObject.name.StartsWith(lsIgnoreButtonName[0]) && !ts.gameObject.name.Equals(lsIgnoreButtonName[1]))
                    {
                        dictButton.Add(ts.gameObject.name, ts.gameObject.GetComponent<Button>());
                    }
                }
            }
            else
            {
                if (ts.gameObject.GetComponent<Text>() != null)
                {
                    if (dictText.TryGetValue(ts.gameObject.name, out txt))
                    {
                        Debug.Log("重复资源 dictText name = " + ts.gameObject.name + "  Parent = " + ts.parent.gameObject.name + " canvas = " + this.gameObject.name);
                    }
                    else
                    {
                        if (!ts.gameObject.name.StartsWith(lsIgnoreTextName[0]) && !ts.gameObject.name.Equals(lsIgnoreTextName[1]))
                        {
                            dictText.Add(ts.gameObject.name, ts.gameObject.GetComponent<Text>());
                        }
                    }
                }

                if (ts.gameObject.GetComponent<Image>() != null && !ts.gameObject.name.StartsWith(lsIgnoreImageName[0]) && !ts.gameObject.name.Equals(lsIgnoreImageName[1]))
                {
                    if (dictImage.TryGetValue(ts.gameObject.name, out img))
                    {
                        Debug.Log("重复资源 dictImage name = " + ts.gameObject.name + "  Parent = " + ts.parent.gameObject.name + " canvas = " + this.gameObject.name);
                    }
                    else
                    {
                        dictImage.Add(ts.gameObject.name, ts.gameObject.GetComponent<Image>());
                    }
                }
            }

            // Added whatever its name, so SetAlpha still fades default-named elements.
            if (ts.gameObject.GetComponent<Graphic>() != null)
            {
                lsGraphic.Add(ts.gameObject.GetComponent<Graphic>());                
            }
        }

        int count = ts.childCount;
        for (int i = 0; i < count; i++)
        {
            Transform _ts = ts.GetChild(i);
            GetComp(_ts);
        }
    }

    /// <summary>
    /// Linear scan that returns the first registered canvas with the tag, or null.
    /// </summary>
    public static twUICanvasBase GetCanvasByTag(twUICanvasTag tag)
    {
        for (int i = 0, imax = lsInstance.Count; i < imax; i++)
        {
            if (lsInstance[i].CanvasTag == tag)
            {
                return lsInstance[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Filled by the Awake of every canvas. It is static, so it is shared across all canvas
    /// subclasses.
    /// </summary>
    static List<twUICanvasBase> lsInstance = new List<twUICanvasBase>();
    /// <summary>
    /// Seconds between accepted back actions.
    /// </summary>
    private const float CLICK_COOLDOWN = 0.5f;
    private float backButtonCooldown = 0;          // back button cooldown
    static bool clickbackcooldown = false;
    private static twUICanvasTutorialGroups _SelfInstance = null;
}
