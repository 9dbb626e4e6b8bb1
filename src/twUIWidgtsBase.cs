/*
 * Base for UI widgets that sit on their own Canvas and GraphicRaycaster. Awake walks the child
 * hierarchy once, indexes child Buttons, Texts, Images and SpriteRenderer sprites by GameObject
 * name, and collects every Graphic. It then calls OnInitComplete so subclasses can fetch
 * references by name. Children left with default-style names are not indexed. The owning canvas is
 * set with AttachCanvas and read through ParentCanvas, and the public Action fields let outside
 * code subscribe to widget events.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using SmartLocalization;
using System;

[RequireComponent(typeof(GraphicRaycaster))]
[RequireComponent(typeof(Canvas))]
public class twUIWidgtsBase : MonoBehaviour {
	protected twUICanvasBase _canvasParent;
	private Canvas canvasself;
	/// <summary>
	/// Each list holds a prefix and an exact name. The first entry is matched with StartsWith and
	/// the second with Equals, and matching children are left out of the name dictionaries.
	/// </summary>
	protected static List<string> lsIgnoreTextName;
	protected static List<string> lsIgnoreImageName;
	protected static List<string> lsIgnoreButtonName;
	protected GraphicRaycaster graphicraycast;

	/// <summary>
	/// 可以通过回调内部 UI 按钮点击事件
	/// </summary>
	public System.Action<string,string> OnCommonStringCallBack;
	public System.Action<string,int> OnCommonIntCallBack;
    public System.Action<string, float> OnCommonFloatCallBack;
    public System.Action<string, bool> OnCommonBoolCallBack;
	
	public  System.Action OnFadeInCompleted;
	public  System.Action OnFadeOutCompleted;
	public System.Action<twUIWidgtsBase> OnBackCompleted;
	public System.Action<twUIWidgtsBase> OnCloseCompleted;
	public twUIWidgtsTag WidgtsTag = twUIWidgtsTag.NULL;
	protected Dictionary<string, Text> dictText = new Dictionary<string, Text>();
	protected Dictionary<string, Image> dictImage = new Dictionary<string, Image>();
	protected Dictionary<string, Button> dictButton = new Dictionary<string, Button>();
	protected Dictionary<string,Sprite> dictSprite = new Dictionary<string, Sprite>();
	protected List<Graphic> lsGraphic = new List<Graphic> ();
	public twUICanvasBase ParentCanvas
	{
		get
		{
			return _canvasParent;
		}
	}

	public RectTransform rectTrans
	{
		get
		{
			return this.gameObject.GetComponent<RectTransform>();
		}
	}
	
	/// <summary>
	/// Switches hit testing for the whole widget. It relies on Awake having already fetched
	/// graphicraycast.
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
	public void AttachCanvas(twUICanvasBase parent)
	{
		_canvasParent = parent;
	}
	
	public void DettachCanvas()
	{
		_canvasParent = null;
	}

	public List<Graphic> GraphicList
	{
		get
		{
			return lsGraphic;
		}
	}
	
	static twUIWidgtsBase()
	{
		List<string> prefixTextlist = new List<string> ();
		prefixTextlist.Add ("Text (");
		prefixTextlist.Add ("Text");
		lsIgnoreTextName = prefixTextlist;
		
		List<string> imagePrexfixlist = new List<string> ();
		imagePrexfixlist.Add ("Image (");
		imagePrexfixlist.Add ("Image");
		lsIgnoreImageName = imagePrexfixlist;
		
		List<string> buttoniotlist = new List<string> ();
		buttoniotlist.Add ("Button (");
		buttoniotlist.Add ("Button");
		lsIgnoreButtonName = buttoniotlist;
	}
	
	/// <summary>
	/// The dictionaries are filled before OnInitComplete runs, so subclasses can read them there.
	/// The fade callbacks point at the virtual methods, so subclass overrides receive them.
	/// </summary>
	void Awake()
	{
		dictText.Clear ();
		dictImage.Clear ();
		dictButton.Clear ();
		dictSprite.Clear ();
		lsGraphic.Clear ();
		GetComp(this.transform);
		this.canvasself = this.GetComponent<Canvas>();
		graphicraycast = this.GetComponent<GraphicRaycaster>();
		OnFadeInCompleted = FadeInComplete;
		OnFadeOutCompleted = FadeOutComplete;
		
		OnInitComplete();
	}

	/// <summary>
	/// A missing key, or a sprite lookup that returns null, leaves the image unchanged.
	/// </summary>
	protected  void  SetImage(string ImageKey,string SetImageName)
	{
		Image curImage = null;
		if(dictImage.TryGetValue(ImageKey,out curImage))
		{
			Sprite s = SpriteContainer.GetSprite(SetImageName);
			if(s != null)
			{
				curImage.sprite = s;
			}
		}
	}

	protected  void  SetImage(Image imgSource,string SetImageName)
	{
		if(imgSource != null)
		{
			Sprite s = SpriteContainer.GetSprite(SetImageName);
			if(s != null)
			{
				imgSource.sprite = s;
			}
		}
	}

	/// <summary>
	/// When the key is absent, btn comes back null and no handler is attached. This variant
	/// subscribes through EventTriggerListener, while InitButtonClickSingle uses Button.onClick.
	/// </summary>
	protected  void  InitButtonClick(string key, ref  Button btn, EventTriggerListener.VoidDelegate OnClick)
	{
		if(dictButton.TryGetValue(key,out btn))
		{	
			EventTriggerListener.Get(btn.gameObject).onClick += OnClick;
		}
	}
	
	protected  void InitButtonClickSingle(string key, ref  Button btn,UnityEngine.Events.UnityAction  callback)
	{	
		if(dictButton.TryGetValue(key,out btn))
		{	
			btn.onClick.AddListener(callback);
		}
	}
	
	/// <summary>
	/// 布局完成所有 Image 和 Text 引用申请绑定完成
	/// </summary>
	protected  virtual void OnInitComplete()
	{
		
	}
	
	public virtual  void FadeInComplete()
	{
	}
	
	public virtual void  FadeOutComplete()
	{
	}
	
	/// <summary>
	/// The root is not indexed, only its descendants. A child with a Button is indexed only as a
	/// button, while a non-button child can go into both dictText and dictImage. When names repeat,
	/// the first one found in depth-first order is kept and later ones are only logged. Every
	/// descendant's Graphic goes to lsGraphic, even when its name is ignored, so "Text (2)" is
	/// missing from dictText but still listed.
	/// </summary>
	private  	void 	GetComp(Transform ts)
	{
		Image img = null;
		Text txtCompElement = null;
		Button btn = null;
		if(ts != this.transform)
		{
			if(ts.gameObject.GetComponent<Button>() != null)
			{
				if(dictButton.TryGetValue(ts.gameObject.name, out btn))
				{
					Debug.Log(this+"重复资源 dictButton name = "+ts.gameObject.name + "  Parent = "+ts.parent.gameObject.name);
				}
				else
				{
					// For example, "Button (1)" and "Button" are skipped, while "ButtonOK" is
					// indexed.
					if(!ts.gameObject.name.StartsWith(lsIgnoreButtonName[0])&&!ts.gameObject.name.Equals(lsIgnoreButtonName[1]))
					{
						dictButton.Add(ts.gameObject.name,  ts.gameObject.GetComponent<Button>());
					}
				}
			}
			else
			{
				if(ts.gameObject.GetComponent<Text>() != null)
				{
					if(dictText.TryGetValue(ts.gameObject.name,out txtCompElement))
					{
						Debug.Log(this+"重复资源 dictText name = "+ts.gameObject.name + "  Parent = "+ts.parent.gameObject.name);
					}
					else
					{
						if(!ts.gameObject.name.StartsWith(lsIgnoreTextName[0])&&!ts.gameObject.name.Equals(lsIgnoreTextName[1]))
						{
							dictText.Add(ts.gameObject.name, ts.gameObject.GetComponent<Text>());
						}
					}
				}
				if(ts.gameObject.GetComponent<Image>() != null)
				{
					if(!ts.gameObject.name.StartsWith(lsIgnoreImageName[0])&&!ts.gameObject.name.Equals(lsIgnoreImageName[1]))
					{
						if(dictImage.TryGetValue(ts.gameObject.name,out img))
						{
							Debug.Log(this+"重复资源 dictImage name = "+ts.gameObject.name + "  Parent = "+ts.parent.gameObject.name);
						}
						else
						{
							dictImage.Add(ts.gameObject.name, ts.gameObject.GetComponent<Image>());
						}
					}
				}
				
				//精灵
				SpriteRenderer spriteRender = ts.gameObject.GetComponent<SpriteRenderer>();
				// Repeated names are skipped here without a log, so the first sprite found wins.
				if(spriteRender != null && spriteRender.sprite != null && !dictSprite.ContainsKey(ts.gameObject.name))
				{
					dictSprite.Add(ts.gameObject.name, spriteRender.sprite);
				}
			}
			if (ts.gameObject.GetComponent<Graphic> () != null) {
				lsGraphic.Add (ts.gameObject.GetComponent<Graphic> ());
			}
		}
		// Recursing child by child gives a depth-first, sibling-order walk, which decides which
		// duplicate name wins.
		int ct = ts.childCount;
		for(int i = 0; i < ct; i++)
		{
			Transform resultTransform = ts.GetChild(i);
			GetComp(resultTransform);
		}
	}
	
	public void Show ()
	{
		
	}
	
	public void Hide ()
	{
		
	}
}
