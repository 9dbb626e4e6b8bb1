/*
 * Builds and owns the game's UI canvases and is the entry point other code uses to open and close
 * them. Awake creates the loading canvas and wires canvas commands to a twUICmdDispatch. Start
 * raises the singleton-ready flag, so the first Update instantiates every other HUD, dialog and
 * widget prefab under this object. A frame later a coroutine shows the loading canvas and main
 * HUDs and fades the rest out. After that, the Show/Close helpers find canvases by tag and fade
 * them in or out through twUITweener, and Update fades the menu music while the menu animation
 * plays.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
/// <summary>
/// UI manager. 
/// </summary>

public class twUIManager : Singleton<twUIManager>
{

	#region Define Zone
	#endregion

	#region Public Params


	#region Param For Editor
	// level canvas
	public Camera UICamera;
	public AudioListener SoundManagerListner;	//Ensure the UIManger is the first preload..or else the AudioListner will not sync move the camera positon
	public twUICanvasMainHud MainMenuHudPrefab;
	public twUICanvasInGameHud InGameHudPrefab;
	public twUICanvasMainStaticHud MainStaticHudPrefab;
	public twUICanvasLoading CanvasLoadingPrefab;
	public twUICanvasFastPurchas CanvasFastPurchasPrefab;
	/// <summary>
	/// Each non-null entry is cloned into the matching runtime list by InitCanvasPrefab; null
	/// entries are skipped, so runtime indices can differ from prefab indices.
	/// </summary>
	public List<twUICanvasBase> lsFullScreenCanvasPrefab;
	public List<twUICanvasBase> lsPopupDialogPrefab;
	public List<twUICanvasBase> lsStaticWidgtPrefab;
	public List<twUICanvasBase> lsFloatingWidghtPrefab;

	// Tips
	public twUIPopupDlgCommonTips commonTipsDlgPrefab;
	// pre game watch video
	public twUIPopupDlgPreGameWatchViedo prewatchViedioDlgPrefab;
	// tuto canvas
	public twUICanvasToutorial toutorialPrefab;
	// tuto group
	public twUICanvasTutorialGroups tutorialGroupsPrefab;
	//show reward achievment done Prefab
	public twUIPopupDlgTaskComplete preTaskCompleteDlgfab;
	//task debug
	public TaskDebug preTaskDebugDlgfab;
	// background mask
	public Canvas BackGroundMaskPrefab;
	#endregion

	#region Just Get
	// level canvas
	[HideInInspector]
	public twUICanvasMainHud MainMenuHud;
	[HideInInspector]
	public twUICanvasInGameHud InGameHud;
	[HideInInspector]
	public twUICanvasMainStaticHud MainStaticHud;
	[HideInInspector]
	public twUICanvasLoading CanvasLoading;
	[HideInInspector]
	public twUICanvasFastPurchas FastPurchas;
	[HideInInspector]
	public List<twUICanvasBase> lsFullScreenCanvas;
	[HideInInspector]
	public List<twUICanvasBase> lsPopupDialog;
	[HideInInspector]
	public List<twUICanvasBase> lsStaticWidgt;
	[HideInInspector]
	public	List<twUICanvasBase> lsFloatingWidght;

	// Tips
	[HideInInspector]
	public twUIPopupDlgCommonTips commonTipsDlg;
	// tips2
	[HideInInspector]
	public twUIPopupDlgPreGameWatchViedo prewatchViedioDlg;
	// tuto
	[HideInInspector]
	public twUICanvasToutorial toutorialCanvas;
	// tuto group
	[HideInInspector]
	public twUICanvasTutorialGroups tutorialGroupsCanvas;
	//task complete
	[HideInInspector]
	public twUIPopupDlgTaskComplete preTaskCompleteDlg;
	// background mask
	[HideInInspector]
	private Canvas BackGroundMask;

	#endregion

	#region Other Params
	/// <summary>
	/// Overwritten with InGameHud.ingametuto when the canvases are built, so any inspector value is
	/// replaced.
	/// </summary>
	public TutoInstruction InGameTutoInstruction;

	//Singleton
	public EventSystem eventsystem = null;

	// particlcanvas
	public Canvas ParticuleCanvas;

	// canvascmd
	public Action<twUICanvasBase,twUICmd> OnCanvasCmd;

	// ingame
	public Action<twUICanvasInGameHud.CallBackTag,string> InGameHudCallBack;
	
	//mainmenuhud
	public Action<twUICanvasTag,bool> MainMenuHudPartChange;

	public Action<bool> OnHeroShowChange;

	#endregion
	#endregion
	
	/// <summary>
	/// The fade time is private and not serialized, so the value set here is the one Update divides
	/// by.
	/// </summary>
	public twUIManager()
	{
		TitleMenuAnimationFadeTime = 1.5f;	// the time that the music fade out when the menu animation is playing.
	}

	#region Define Zone


	#endregion

	#region Function Zone

	/// <summary>
	/// Created in Awake; OnCanvasCmd forwards every canvas command to its CanvasCmd.
	/// </summary>
	twUICmdDispatch uicmdDispatch;

	#region Internal properties
	/// <summary>
	/// Replaced by MainStaticHud.TransDiamond when the canvases are built.
	/// </summary>
	[Header("Other Params")]
	public RectTransform transDiamondPos;
	#endregion

	#region Internal Particle
	[Header("Particle")]
	public ParticleSystem HighScoreGlitter;
	/// <summary>
	/// Not reassigned anywhere here, so it must be set in the inspector before UIParticalControl
	/// receives "JaugeExplosion".
	/// </summary>
	public ParticleSystem JaugeExplosion;
	public ParticleSystem Jauge85Particule;
	#endregion
	#region control particle
	
	#endregion

	// for sound
	private float menuAnimationTime = 0f;
	/// <summary>
	/// Fade duration in seconds; with 1.5, volume reaches zero after 1.5 seconds of menu animation.
	/// </summary>
	private float TitleMenuAnimationFadeTime;

	bool highscoreGlitterPlaying = false;
	/// <summary>
	/// Makes Update start the menu music once, on its first call.
	/// </summary>
	bool firstUpdate = true;
	/// <summary>
	/// Set right after InitCanvasPrefab, even when that method returns early on a missing prefab,
	/// so the build is attempted only once.
	/// </summary>
	bool bcanvasinited = false;

	// save the instance 
	twUICanvasBase m_currentFullScreenCanvas;

	/// <summary>
	/// Tracks the full-screen canvas currently shown; a non-null assignment is logged with its tag,
	/// and null clears it without a log.
	/// </summary>
	public twUICanvasBase CurrentCanvas {
		get {
			return m_currentFullScreenCanvas;
		}
		set {
			if(value != null)
				Debug.Log("CurrentCanvas >>"+ value.CanvasTag);
			m_currentFullScreenCanvas = value;
		}
	}

	/// <summary>
	/// Canvas on this same object, fetched in Awake; null before Awake runs.
	/// </summary>
	Canvas _uicanvas = null;
	public Canvas UICanvas {
		get {
			return _uicanvas;
		}
	}
	
	/// <summary>
	/// Runs before Start, so the loading canvas and the command dispatch exist before any canvas is
	/// built.
	/// </summary>
	void Awake()
	{
		Transform parent = transform.parent;
		_uicanvas = GetComponent<Canvas>();

		// if we get the loading canvas we will init the params here.
		InitLoadingCanvas ();

		// init the cmd dispatch module
		uicmdDispatch = new twUICmdDispatch ();
		// Replaces whatever was stored in OnCanvasCmd, so commands always reach this dispatch
		// instance.
		OnCanvasCmd = new Action<twUICanvasBase, twUICmd> (uicmdDispatch.CanvasCmd);
	}

	/// <summary>
	/// Called from Start; once the flag is true, the next Update builds the canvases.
	/// </summary>
	void OnSingletonIitCompleted()
	{
		_gEvent.SingletonInited = true;
		StartCoroutine (DisableAllCanvasProc ());
	}

	IEnumerator DisableAllCanvasProc()
	{
		// Waiting one frame lets Update run InitCanvasPrefab first, so the instances and lists
		// that DisableAllCanvas touches have been created.
		yield return null;
		DisableAllCanvas ();
		yield return null;
	}

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps the handler registered only while this
	/// object is enabled.
	/// </summary>
	void OnEnable()
	{
		_gEvent.OnTouchEnabled += OnTouchEnabled;
	}

	void OnDisable()
	{
		_gEvent.OnTouchEnabled -= OnTouchEnabled;
	}

	void OnTouchEnabled(bool benable)
	{
	}

	//the loading canvas is instant Initialized
	void InitLoadingCanvas()
	{
		// The loading canvas is built in Awake, before the other canvases, and kept hidden until
		// DisableAllCanvas shows it.
		CanvasLoading = (twUICanvasLoading)MonoBehaviour.Instantiate (CanvasLoadingPrefab);
		// Reparenting goes through transform.parent, so the clone is then given the prefab's
		// RectTransform values and a unit scale to undo any offset or scale picked up by the move.
		CanvasLoading.transform.parent = transform;
		_gFunction.CloneRectTransform(CanvasLoadingPrefab.rectTrans,CanvasLoading.rectTrans);
		CanvasLoading.transform.localScale = Vector3.one;
		CanvasLoading.gameObject.SetActive(false);
	}

	void InitCanvasPrefab()
	{
		// Only these six prefabs are checked; if any is missing, nothing is built and every
		// runtime field and list stays null.
		if (MainMenuHudPrefab == null || InGameHudPrefab == null || MainStaticHudPrefab == null || CanvasLoadingPrefab == null ||  commonTipsDlgPrefab == null || prewatchViedioDlgPrefab == null) {
			Debug.LogError ("CanvasPrefab is null ,init failed");
			return;
		}
		// Main HUD
		MainMenuHud = (twUICanvasMainHud)MonoBehaviour.Instantiate (MainMenuHudPrefab);
		MainMenuHud.transform.parent = transform;
		_gFunction.CloneRectTransform(MainMenuHudPrefab.rectTrans,MainMenuHud.rectTrans);
		MainMenuHud.transform.localScale = Vector3.one;
		MainMenuHud.gameObject.SetActive(false);

		// InGame HUD
		InGameHud = (twUICanvasInGameHud)MonoBehaviour.Instantiate (InGameHudPrefab);
		InGameHud.transform.parent = transform;
		_gFunction.CloneRectTransform(InGameHudPrefab.rectTrans, InGameHud.rectTrans);
		InGameHud.transform.localScale = Vector3.one;
		// The in-game HUD brings its own glitter particle system, which replaces the inspector
		// reference.
		HighScoreGlitter = InGameHud.HighScoreGlitter;
		// tuto
		InGameTutoInstruction = InGameHud.ingametuto;

		InGameHud.gameObject.SetActive(false);

		// MainHud Static
		MainStaticHud = (twUICanvasMainStaticHud)MonoBehaviour.Instantiate (MainStaticHudPrefab);
		MainStaticHud.transform.parent = transform;
		_gFunction.CloneRectTransform(MainStaticHudPrefab.rectTrans,MainStaticHud.rectTrans);
		MainStaticHud.transform.localScale = Vector3.one;
		
		transDiamondPos = MainStaticHud.TransDiamond;
		MainStaticHud.gameObject.SetActive(false);

		// tips dialog
		commonTipsDlg = (twUIPopupDlgCommonTips)MonoBehaviour.Instantiate (commonTipsDlgPrefab);
		commonTipsDlg.transform.parent = transform;
		_gFunction.CloneRectTransform(commonTipsDlgPrefab.rectTrans,commonTipsDlg.rectTrans);
		commonTipsDlg.transform.localScale = Vector3.one;
		commonTipsDlg.gameObject.SetActive(false);

		//prewatchvideo dialog
		prewatchViedioDlg = (twUIPopupDlgPreGameWatchViedo)MonoBehaviour.Instantiate (prewatchViedioDlgPrefab);
		prewatchViedioDlg.transform.parent = transform;
		_gFunction.CloneRectTransform(prewatchViedioDlgPrefab.rectTrans,prewatchViedioDlg.rectTrans);
		prewatchViedioDlg.transform.localScale = Vector3.one;
		prewatchViedioDlg.gameObject.SetActive(false);
		//complate dialog
		preTaskCompleteDlg = (twUIPopupDlgTaskComplete)MonoBehaviour.Instantiate (preTaskCompleteDlgfab);
		preTaskCompleteDlg.transform.parent = transform;
		_gFunction.CloneRectTransform(preTaskCompleteDlgfab.rectTrans,preTaskCompleteDlg.rectTrans);
		preTaskCompleteDlg.transform.localScale = Vector3.one;
		preTaskCompleteDlg.gameObject.SetActive(false);
		// tuto canvas
		toutorialCanvas = (twUICanvasToutorial)MonoBehaviour.Instantiate (toutorialPrefab);
		toutorialCanvas.transform.parent = transform;
		_gFunction.CloneRectTransform(toutorialPrefab.rectTrans,toutorialCanvas.rectTrans);
		toutorialCanvas.transform.localScale = Vector3.one;
		// The tutorial canvases stay active but with their contents hidden, unlike the other
		// canvases, which are deactivated.
		toutorialCanvas.gameObject.SetActive (true);
		toutorialCanvas.HideAllComponent();

		//tuto group canvas
		tutorialGroupsCanvas = (twUICanvasTutorialGroups)MonoBehaviour.Instantiate (tutorialGroupsPrefab);
		tutorialGroupsCanvas.transform.parent = transform;
		_gFunction.CloneRectTransform(tutorialGroupsPrefab.rectTrans,tutorialGroupsCanvas.rectTrans);
		tutorialGroupsCanvas.transform.localScale = Vector3.one;
		tutorialGroupsCanvas.gameObject.SetActive (true);
		tutorialGroupsCanvas.HideAllControlls();

		// background mask
		BackGroundMask = (Canvas)MonoBehaviour.Instantiate (BackGroundMaskPrefab);
		BackGroundMask.transform.parent = transform;
		_gFunction.CloneRectTransform ((RectTransform)BackGroundMaskPrefab.transform, (RectTransform)BackGroundMask.transform);
		BackGroundMask.transform.localScale = Vector3.one;
		BackGroundMask.gameObject.SetActive (false);
		// The mask object is shared with every canvas through a static field on twUICanvasBase.
		twUICanvasBase.BackGroudMask = BackGroundMask.gameObject;

			FastPurchas = (twUICanvasFastPurchas)MonoBehaviour.Instantiate (CanvasFastPurchasPrefab);
		FastPurchas.transform.parent = transform;
		_gFunction.CloneRectTransform (CanvasFastPurchasPrefab.rectTrans, FastPurchas.rectTrans);
		FastPurchas.transform.localScale = Vector3.one;
		FastPurchas.gameObject.SetActive (false);

		// The same count variable is reused for the popup, static-widget and floating-widget loops
		// below, which repeat the clone-and-hide steps.
		int iFullScreenCanvasPrefabCount = lsFullScreenCanvasPrefab.Count;
		lsFullScreenCanvas = new List<twUICanvasBase> ();
		for (int i = 0; i < iFullScreenCanvasPrefabCount; i++) {
			if (lsFullScreenCanvasPrefab [i] != null) {
				twUICanvasBase newCanvas = (twUICanvasBase)MonoBehaviour.Instantiate (lsFullScreenCanvasPrefab [i]);
				newCanvas.transform.parent = transform;
				_gFunction.CloneRectTransform (lsFullScreenCanvasPrefab [i].rectTrans, newCanvas.rectTrans);
				newCanvas.transform.localScale = Vector3.one;
				newCanvas.gameObject.SetActive (false);
				lsFullScreenCanvas.Add (newCanvas);
			}
		}

		iFullScreenCanvasPrefabCount = lsPopupDialogPrefab.Count;
		lsPopupDialog = new List<twUICanvasBase> ();
		for (int i = 0; i < iFullScreenCanvasPrefabCount; i++) {
			if (lsPopupDialogPrefab [i] != null) {
				twUICanvasBase newCanvas = (twUICanvasBase)MonoBehaviour.Instantiate (lsPopupDialogPrefab [i]);
				newCanvas.transform.parent = transform;
				_gFunction.CloneRectTransform (lsPopupDialogPrefab [i].rectTrans, newCanvas.rectTrans);
				newCanvas.transform.localScale = Vector3.one;
				newCanvas.gameObject.SetActive (false);
				lsPopupDialog.Add (newCanvas);
			}
		}

		iFullScreenCanvasPrefabCount = lsStaticWidgtPrefab.Count;
		lsStaticWidgt = new List<twUICanvasBase> ();
		for (int i = 0; i < iFullScreenCanvasPrefabCount; i++) {
			if (lsStaticWidgtPrefab [i] != null) {
				twUICanvasBase newCanvas = (twUICanvasBase)MonoBehaviour.Instantiate (lsStaticWidgtPrefab [i]);
				newCanvas.transform.parent = transform;
				_gFunction.CloneRectTransform (lsStaticWidgtPrefab [i].rectTrans, newCanvas.rectTrans);
				newCanvas.transform.localScale = Vector3.one;
				newCanvas.gameObject.SetActive (false);
				lsStaticWidgt.Add (newCanvas);
			}
		}

		iFullScreenCanvasPrefabCount = lsFloatingWidghtPrefab.Count;
		lsFloatingWidght = new List<twUICanvasBase> ();
		for (int i = 0; i < iFullScreenCanvasPrefabCount; i++) {
			if (lsFloatingWidghtPrefab [i] != null) {
				twUICanvasBase newCanvas = (twUICanvasBase)MonoBehaviour.Instantiate (lsFloatingWidghtPrefab [i]);
				newCanvas.transform.parent = transform;
				_gFunction.CloneRectTransform (lsFloatingWidghtPrefab [i].rectTrans, newCanvas.rectTrans);
				newCanvas.transform.localScale = Vector3.one;
				newCanvas.gameObject.SetActive (false);
				lsFloatingWidght.Add (newCanvas);
			}
		}

		// ingame canvas has inited
		if (InGameHud != null) {
			// The in-game callback is bound only when the in-game HUD exists; OpenTitle invokes it
			// without a null check.
			InGameHudCallBack = new Action<twUICanvasInGameHud.CallBackTag,string> (InGameHud.OnInGameHudCallBack);
		}
	}

	// Use this for initialization
	void Start()
	{
		OnSingletonIitCompleted ();	// in the start stage .the resource and the singleton has been inited
	}

	// Update is called once per frame
	void Update()
	{
		// Menu music starts on the first frame after this object becomes active.
		if (firstUpdate) {
			firstUpdate = false;
			SoundManager.GetSoundManager().PlayMenuMusic();
		}
		// Waits for the singleton-ready flag; Start sets it, so normally the canvases are built on
		// the first Update.
		if (!bcanvasinited) {
			if (_gEvent.SingletonInited) {
				InitCanvasPrefab ();
				bcanvasinited = true;
			}
		}

		// sound manger
		if (twGameManager.GetGameManager () != null) {
			// Music fades only while the game is in the Menu state and the menu animation is
			// playing.
			if (twGameManager.GetGameManager ().CurrentGameStatus == twGameManager.GameStatus.Menu) {
				if (twGameManager.GetGameManager().isMenuAnimationPlaying == true) {
					menuAnimationTime += Time.deltaTime;
					// Volume = Lerp(1, 0, elapsed / fade time); after 0.75 s with a 1.5 s fade it
					// is 0.5, and it stays at 0 after 1.5 s because Lerp clamps its factor.
					SoundManager.GetSoundManager().MusicSource.volume = Mathf.Lerp(1f, 0f, menuAnimationTime / this.TitleMenuAnimationFadeTime);
				} else if (menuAnimationTime > 0f) {
					menuAnimationTime = 0f;
					SoundManager.GetSoundManager().MusicSource.volume = 1f;
				}
			}
		}
	}

	
	/// <summary>
	/// Leaves the loading canvas and both main HUDs active and fades every other built canvas out;
	/// the empty-list checks only skip ForEach when a list has no entries.
	/// </summary>
	void DisableAllCanvas()
	{
		CanvasLoading.gameObject.SetActive (true);

		if (InGameHud != null) {
			twUITweener.CanvasFadeOut (InGameHud, null);
		}
		
		if (commonTipsDlg != null) {
			twUITweener.CanvasFadeOut (commonTipsDlg, null);
		}
		if (MainMenuHud != null) {
			MainMenuHud.gameObject.SetActive (true);
		}
		if (MainStaticHud != null) {
			MainStaticHud.gameObject.SetActive (true);
		}
		if (lsFullScreenCanvas.Count > 0) {
			lsFullScreenCanvas.ForEach(uc => twUITweener.CanvasFadeOut(uc, null));
		}
		if (lsStaticWidgt.Count > 0) {
			lsStaticWidgt.ForEach(uc=>twUITweener.CanvasFadeOut(uc, null));
		}
		if (lsPopupDialog.Count > 0) {
			lsPopupDialog.ForEach(uc=>twUITweener.CanvasFadeOut(uc, null));
		}
		if (lsFloatingWidght.Count > 0) {
			lsFloatingWidght.ForEach(uc=>twUITweener.CanvasFadeOut(uc, null));
		}
	}
	#endregion


#region UI particule
	/// <summary>
	/// false to stop the particle; ture to play the particle
	/// </summary>
	public void UIParticalControl(string key,bool bplay)
	{
		// Keys are matched exactly and case-sensitively; unknown keys do nothing, and for
		// "JaugeExplosion" bplay is ignored and the system always plays.
		if (key.Equals ("Jauge85")) {
		} else if (key.Equals ("HighScoreGlitter")) {
			PlayHighScoreGlitter (bplay);
		} else if (key.Equals ("JaugeExplosion")) {
			JaugeExplosion.Play();
		}
	}

#endregion


	// Open
	public void OpenTitle()
	{
		// Returning to the title is refused while the coin animation is playing.
		if (IncentivizedAdButton.IsCoinAnimationPlaying) {
			return;
		}
		InGameHudCallBack (twUICanvasInGameHud.CallBackTag.StopJauge85, string.Empty); // the logic will return to the `mainhud` ,so timeout should be stoop

		SoundManager.GetSoundManager().PlayMenuMusic();	// play the back musci

		// The return to the main HUD is sent as a command from the HighScore canvas through
		// OnCanvasCmd, that is, through the dispatch set up in Awake.
		OnCanvasCmd (twUICanvasBase.GetCanvasByTag (twUICanvasTag.HighScore), twUICmd.iBackToMainHud);
	}


	void PlayHighScoreGlitter(bool bplay)
	{
		// The animator's "highscore" flag follows the same play/stop state as the glitter
		// particles.
		InGameHud.HighScoreExplosion.GetComponent<Animator> ().SetBool ("highscore", bplay);
		highscoreGlitterPlaying = bplay;
		if (bplay) {
			// The object is activated before Play and deactivated after Stop, so the particles are
			// visible only while playing.
			HighScoreGlitter.gameObject.SetActive (true);
			HighScoreGlitter.Play ();
		} else {
			HighScoreGlitter.Stop ();
			HighScoreGlitter.gameObject.SetActive (false);
		}
	}

	
	#region Look for item by name
	/// <summary>
	/// Returns a component for an exact name; any other name, including a different letter case,
	/// yields null.
	/// </summary>
	public UnityEngine.Component GetUIComponent(string compname)
	{
		// score
		if (compname.Equals ("InGameScore")) {
			return InGameHud.InGameScore;
		}
		if (compname.Equals ("PauseScreen_Transform")) {
			return twUICanvasBase.GetCanvasByTag(twUICanvasTag.Pausing).gameObject.transform;
		}
		return null;
	}
	#endregion
	
	/// <summary>
	/// Each CallCavasAction overload looks up the canvas by tag, re-enables its raycasting so it
	/// takes input again, and forwards key and value to the callback for that value type; an
	/// unknown tag is ignored.
	/// </summary>
	public void CallCavasAction(twUICanvasTag canvasTag, string key ,string param)
	{
		twUICanvasBase canvasbase = twUICanvasBase.GetCanvasByTag (canvasTag);
		if (canvasbase != null) {
			canvasbase.GraphicRaycast = true;
			canvasbase.OnCommonStringCallBack (key, param);
		}
	}

	public void CallCavasAction(twUICanvasTag canvasTag, string key ,int param)
	{
		twUICanvasBase canvasbase = twUICanvasBase.GetCanvasByTag (canvasTag);
		if (canvasbase != null) {
			canvasbase.GraphicRaycast = true;
			canvasbase.OnCommonIntCallBack (key, param);
		}
	}

	/// <summary>
	/// The close handler is added with +=, so calling this twice with the same callback subscribes
	/// it twice.
	/// </summary>
	public void CallCavasAction(twUICanvasTag canvasTag, string key ,int param,Action<twUICanvasBase> colseCallback)
	{
		twUICanvasBase canvasbase = twUICanvasBase.GetCanvasByTag (canvasTag);
		if (canvasbase != null) {
			canvasbase.GraphicRaycast = true;
			canvasbase.OnCommonIntCallBack (key, param);
			if (colseCallback != null) {
				canvasbase.OnCloseCompleted += colseCallback;
			}
		}
	}

	public void CallCavasAction(twUICanvasTag canvasTag, string key ,string param,Action<twUICanvasBase> colseCallback)
	{
		twUICanvasBase canvasbase = twUICanvasBase.GetCanvasByTag (canvasTag);
		if (canvasbase != null) {
			canvasbase.GraphicRaycast = true;
			canvasbase.OnCommonStringCallBack (key, param);

			if (colseCallback != null) {
				canvasbase.OnCloseCompleted += colseCallback;
			}
		}
	}

	public void CallCavasAction(twUICanvasTag canvasTag, string key ,float param)
	{
		twUICanvasBase canvasbase = twUICanvasBase.GetCanvasByTag (canvasTag);
		if (canvasbase != null) {
			canvasbase.GraphicRaycast = true;
			canvasbase.OnCommonFloatCallBack (key, param);
		}
	}

	public void CallCavasAction(twUICanvasTag canvasTag, string key ,bool param)
	{
		twUICanvasBase canvasbase = twUICanvasBase.GetCanvasByTag (canvasTag);
		if (canvasbase != null) {
			canvasbase.GraphicRaycast = true;
			canvasbase.OnCommonBoolCallBack (key, param);
		}
	}

	/// <summary>
	/// Configures the shared tips dialog and then fades it in; nothing happens before the canvases
	/// are built.
	/// </summary>
	public void ShowTips(twUICanvasBase caller, bool bSubMsg,string title,string subMsg = "",bool bShowTombstone = false,string tombstonePath = "", bool bShowOkBtn = true,string textOkInfo = "",Action okFunc = null,TextAnchor infoAnchor = TextAnchor.MiddleCenter )
	{
		if (commonTipsDlg != null) {
			commonTipsDlg.ShowTips(caller,bSubMsg,title,subMsg,bShowTombstone,tombstonePath,bShowOkBtn,textOkInfo,okFunc,infoAnchor);
			twUITweener.CanvasFadeIn(commonTipsDlg, null);
		}
	}

	/// <summary>
	/// Variant with OK and cancel labels, whose callback receives which button was chosen.
	/// </summary>
	public void ShowTips(twUICanvasBase caller, bool bSubMsg,string title,string subMsg,bool bShowTombstone ,string tombstonePath, string textOkInfo ,string textCancelInfo , Action<bool> okFunc)
	{
		if (commonTipsDlg != null) {
			commonTipsDlg.ShowTips(caller,bSubMsg,title,subMsg,bShowTombstone,tombstonePath,textOkInfo,textCancelInfo,okFunc);
			twUITweener.CanvasFadeIn(commonTipsDlg, null);
		}
		
	}

	/// <summary>
	/// Fades the tips dialog out only if it is active, and resets it after the fade completes.
	/// </summary>
	public void CloseTips()
	{
		if (commonTipsDlg != null) {

			bool bactive = commonTipsDlg.gameObject.activeSelf;
			// if we click close icon the cb
			if (bactive) {
				twUITweener.CanvasFadeOut(commonTipsDlg, ()=>{
					commonTipsDlg.ResetTips();
				});
			}
		}
	}
	// ok or not
	public void CloseTips(bool bOK)
	{
		// Unlike the parameterless close, this fades out whether or not the dialog is active and
		// passes bOK to ResetTips when the fade ends.
		if (commonTipsDlg != null) {
			
			twUITweener.CanvasFadeOut(commonTipsDlg, ()=>{
				commonTipsDlg.ResetTips(bOK);
			});
		}
	}

	/// <summary>
	/// Gives the pre-game video dialog its callback, then fades it in.
	/// </summary>
	public void ShowPreGameWatchViedioDlg(twUICanvasBase caller,Action<bool> callback)
	{
		if (prewatchViedioDlg != null) {
			prewatchViedioDlg.ShowDialog(caller,callback);
			twUITweener.CanvasFadeIn(prewatchViedioDlg, null);
		}
	}

	/// <summary>
	/// The dialog is reset with the player's choice only after its fade-out completes.
	/// </summary>
	public void ClosePreGameWatchViedioDlg(bool bOK)
	{
		if (prewatchViedioDlg != null) {
			twUITweener.CanvasFadeOut(prewatchViedioDlg, ()=>{
				prewatchViedioDlg.ResetDialog(bOK);
			});
		}
	}

	/// <summary>
	/// The task-complete sound plays only when the dialog exists and is shown.
	/// </summary>
	public void ShowTaskCompleteDlg(twUICanvasBase caller,Action<bool> callback)
	{
		if (preTaskCompleteDlg != null) {
			preTaskCompleteDlg.ShowDialog(caller,callback);
			twUITweener.CanvasFadeIn(preTaskCompleteDlg, null);
			// play sound effect
			SoundManager.GetSoundManager().BdPlayTaskComplete();
		}
	}

	public void ShowGetVirtualCurrencyEffect(twUICanvasBase caller,int icrystalcount,int idiamondcount,int isoulstonecount,Action callback )
	{
		// The canvas found by tag is cast to the currency-effect dialog, so that tag must belong
		// to a canvas of that type.
		twUIPopupDlgGetCurrencyEffect vcdlg = (twUIPopupDlgGetCurrencyEffect)twUICanvasBase.GetCanvasByTag(twUICanvasTag.Dlg_GetCurrencyEffect);
		if (vcdlg != null) {
			vcdlg.SetParam(icrystalcount,idiamondcount,isoulstonecount,callback);
			twUITweener.CanvasFadeIn(vcdlg, null);
		}
	}

	/// <summary>
	/// The callback runs after the fade-out finishes and is skipped when null.
	/// </summary>
	public void CloseGetVirtualCurrencyEffect(Action callback)
	{
		twUICanvasBase vcdlg = twUICanvasBase.GetCanvasByTag(twUICanvasTag.Dlg_GetCurrencyEffect);
		if (vcdlg != null) {
			twUITweener.CanvasFadeOut(vcdlg, ()=>{
				if(callback!=null)
					callback();
			});
		}
	}

	public void ShowHeroNScarfGetEffect(twUICanvasBase caller,twUIPopupDlgScarfNHeroGetEffect.EffectType type, int ID, Action callback)
	{
		// Same pattern as the currency effect: cast the tagged canvas, set the effect type and ID,
		// then fade in.
		twUIPopupDlgScarfNHeroGetEffect vcdlg = (twUIPopupDlgScarfNHeroGetEffect)twUICanvasBase.GetCanvasByTag(twUICanvasTag.Dlg_HeroNScarfGetEffect);
		if (vcdlg != null) {
			vcdlg.SetParam(type,ID,callback);
			twUITweener.CanvasFadeIn(vcdlg, null);
		}
	}

	public void CloseHeroNScarfGetEffect(Action callback)
	{
		twUICanvasBase vcdlg = twUICanvasBase.GetCanvasByTag(twUICanvasTag.Dlg_HeroNScarfGetEffect);
		if (vcdlg != null) {
			twUITweener.CanvasFadeOut(vcdlg, ()=>{
				if(callback!=null)
					callback();
			});
		}
	}

	/// <summary>
	/// Holds at most one close callback per dialog tag, stored by ShowPopupDlg and consumed by
	/// ClosePopupDlg.
	/// </summary>
	private Dictionary<twUICanvasTag, Action<bool>> popupCloseCallbacks = new Dictionary<twUICanvasTag, Action<bool>>();

	public void ShowPopupDlg(twUICanvasBase caller,twUICanvasTag dlgtag,Action<bool> closecallback=null)
	{
		twUICanvasBase _tempDlg = twUICanvasBase.GetCanvasByTag (dlgtag);
		if (_tempDlg != null) {
			// Showing the same dialog again replaces its stored callback; null is stored too,
			// clearing any earlier one.
			popupCloseCallbacks[dlgtag] = closecallback;
			twUITweener.CanvasFadeIn(_tempDlg, null);
		}
	}

	public void ClosePopupDlg (twUICanvasTag dlgtag,bool bOK = true)
	{
		twUICanvasBase _tempDlg = twUICanvasBase.GetCanvasByTag (dlgtag);
		if (_tempDlg != null) {
			Action<bool> cb;
			// TryGetValue leaves cb null when none is stored; removing the entry before the fade
			// means a second close of the same tag finds no callback.
			popupCloseCallbacks.TryGetValue(dlgtag, out cb);
			popupCloseCallbacks.Remove(dlgtag);
			// The callback runs with bOK only after the fade-out completes, e.g.
			// ClosePopupDlg(tag, false) ends with cb(false).
			twUITweener.CanvasFadeOut(_tempDlg, ()=>{
				if(cb!=null)
					cb(bOK);
			});
		}
	}


	// Enable MainMenuFunction
	public void EnableMainHudeGraphic(bool bEnabled)
	{
		// Both HUDs must already be built; this turns their raycasters on or off together.
		MainMenuHud.graphicraycast.enabled = bEnabled;
		MainStaticHud.graphicraycast.enabled = bEnabled;
	}

	public void UpdateTitle(string title)
	{
		// The title text is shown on the static main HUD, so this also needs the canvases built.
		MainStaticHud.ShowTitle (title);
	}
}
