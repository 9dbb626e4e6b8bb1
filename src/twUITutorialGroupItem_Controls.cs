/*
 * Tutorial steps that lift one or more UI elements of a tagged canvas above the rest of the screen
 * while a highlight effect plays on them. Each class finds its targets in Attachcontrols.
 * StartProc then stores the completion callback and starts the highlight, either at once or from a
 * coroutine run on the shared _conrutineContainer. An element is lifted by giving it a Canvas with
 * overridden sorting at the shared SortLayer on the Default layer. Any Canvas settings it already
 * had are saved into CanvasOriData first, so they can be put back later; otherwise the added
 * Canvas is destroyed. The button step lifts only when m_bMaskUsed is set and finishes on a click,
 * the panel step finishes after the effect's duration, and the two multi-element steps finish
 * after timed waits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Rendering;


//tutorial display for button. only one button.
[Serializable]
public class twUITutorialGroupItem_ProcControls_Button : twUITutorialGroupItem_ProcControls_Base
{
	/// <summary>
	/// Found by Attachcontrols. StartProc and the handlers dereference it, so Attachcontrols must
	/// succeed before StartProc runs.
	/// </summary>
	private Button btnObject;
	private RectTransform  objectrect;
	
	/// <summary>
	/// Set by StartProc and invoked by OnProcCompleted, so StartProc must run before any completion
	/// path.
	/// </summary>
	private Action completecallback;
	
	/// <summary>
	/// Snapshots taken in StartProc that only decide whether set-up waits for the button or happens
	/// at once.
	/// </summary>
	private bool originenabled = false;
	private bool originactive = false;
	/// <summary>
	/// One poll interval reused by every iteration of WaitObjectActiveProc, so no new wait object
	/// is allocated per yield.
	/// </summary>
	WaitForSeconds _wait = new WaitForSeconds (0.1f);
	
	public twUITutorialGroupItem_ProcControls_Button(TutorialProcEffectType effect ):base(effect )
	{
		
	}	
	
	/// <summary>
	/// Returns the Button's GameObject, or null when either the tagged canvas or a Button with that
	/// name is missing. Unlike the other steps, typename is not passed on to the base.
	/// </summary>
	public override GameObject Attachcontrols(twUICanvasTag tag, string name, Type typename = null)
	{
		base.Attachcontrols( tag, name);
			twUICanvasBase canvas = twUICanvasBase.GetCanvasByTag(tag);
			if (canvas != null)
			{
				btnObject = canvas.FindComponent(typeof(Button), name) as Button;
                if (btnObject != null)
                {
                    objectrect = btnObject.gameObject.GetComponent<RectTransform>();
					return btnObject.gameObject;
                }
			}
		return null;
	}	
	public override void StartProc(Action _callback)
	{	
		base.StartProc(_callback);
		completecallback = _callback;
		originenabled = btnObject.enabled;
		originactive = btnObject.IsActive();

		// A disabled or inactive button cannot take a click, so set-up is deferred until it is
		// both enabled and active.
		if (!originenabled || !originactive)
		{
			twUITutorialGroupItem_ProcControls_Base._conrutineContainer.StartCoroutine(WaitObjectActiveProc());	
		}
		else 
			SetButton();
	}

	private void SetButton()
	{	
		if (m_bMaskUsed)
		{
			// An existing Canvas has its sorting saved in _canvasOridata before being overridden;
			// a missing one is added and flagged, so OnButtonClicked knows whether to restore or
			// destroy it.
			Canvas v = btnObject.gameObject.GetComponent<Canvas>();
			if (v == null)
			{
				_canvasOridata.bHaveCanvas = false;
				v = btnObject.gameObject.AddComponent<Canvas>();
				v.overrideSorting = true;
				v.sortingLayerName = "Default";
				v.sortingOrder = twUITutorialGroupItem_ProcControls_Base.SortLayer;
			}
			else
			{
				_canvasOridata.bHaveCanvas = true;
				_canvasOridata.bOriginOverrideSorting = v.overrideSorting;
				_canvasOridata.sOriginSortingLayerName = v.sortingLayerName;
				_canvasOridata.iOriginSortLayer = v.sortingOrder;
				v.overrideSorting = true;
				v.sortingLayerName = "Default";
				v.sortingOrder = twUITutorialGroupItem_ProcControls_Base.SortLayer;
			}
			
			// A Canvas with its own sorting needs its own GraphicRaycaster to receive clicks.
			// bHaveGraphicRaycast is cleared only when one is added here.
			GraphicRaycaster r = btnObject.gameObject.GetComponent<GraphicRaycaster>();
			if (r == null)
			{
				bHaveGraphicRaycast = false;
				r = btnObject.gameObject.AddComponent<GraphicRaycaster>();
			}
		}
		
        if (_currentEfftc != null)	
		{
			_currentEfftc.SetObject(btnObject.gameObject);
            _currentEfftc.gameObject.SetActive(true);
			_currentEfftc.StartEffect();
		} 
		// Removed again in OnButtonClicked, so each SetButton pairs with exactly one click.
		EventTriggerListener.Get(btnObject.gameObject).onClick += OnButtonClicked;
	}
	private IEnumerator WaitObjectActiveProc()
	{
		iCorutineIndex = 0 ;

		while (true)
        {
			// Worked example: if iMaxCorutineTimes were 10, indexes 0 to 10 each fail the active
			// check and wait 0.1 s, and the loop gives up at index 11, after about 1.1 s.
			if (iCorutineIndex > iMaxCorutineTimes)
			{
				// On timeout during an external exit the callback is skipped entirely.
				if (!bExternalCallExit)
					OnProcCompleted();
				break;
			}
			if (btnObject.IsActive() && btnObject.enabled)
            {
				SetButton();
                break;
            }
            iCorutineIndex ++;
			yield return _wait;
        }
		yield return null ;
	}
	private void AttachButtonOnEnabled()
	{
		
	}
	
	/// <summary>
	/// Undoes SetButton's changes to the button before reporting completion.
	/// </summary>
	private void OnButtonClicked(GameObject go)
	{
		if (m_bMaskUsed)
		{
			// Removes only a raycaster that SetButton added; one the button already had is left
			// alone.
			if (!bHaveGraphicRaycast)
			{
				UnityEngine.Object.Destroy(btnObject.GetComponent<GraphicRaycaster>());
			}

			if (_canvasOridata.bHaveCanvas)
			{
				Canvas v = btnObject.GetComponent<Canvas>();
				v.overrideSorting = _canvasOridata.bOriginOverrideSorting;
				v.sortingLayerName = _canvasOridata.sOriginSortingLayerName;
				v.sortingOrder = _canvasOridata.iOriginSortLayer;
			}
			else 
			{
				// No Canvas existed before SetButton, so the added one is destroyed; Unity
				// destroys it at the end of the frame.
				UnityEngine.Object.Destroy(btnObject.GetComponent<Canvas>());				
			}
		}

		EventTriggerListener.Get(btnObject.gameObject).onClick -= OnButtonClicked;
		// During an external exit only the effect is hidden and the callback is not invoked.
		if (!bExternalCallExit)
		{
			OnProcCompleted();
		}else 
        {
        	if (_currentEfftc != null)
	    	{
				_currentEfftc.gameObject.SetActive (false) ;
			}
		}
	}
	
	public override void SetControlsActive(bool bactive)
	{
		base.SetControlsActive(bactive);
	}
	
	protected override void OnProcCompleted()
	{
		base.OnProcCompleted();

        if (_currentEfftc != null)
        {
            _currentEfftc.gameObject.SetActive(false);
        }
		completecallback();
		
	}
	
	public override float GetDuration()
	{
		// The base result is discarded; the step always reports defaulWaitingDuration.
		base.GetDuration();
		return defaulWaitingDuration;
	}
}

//tutorial display for Panel only one panel
[Serializable]
public class twUITutorialGroupItem_ProcControls_Panel : twUITutorialGroupItem_ProcControls_Base
{
	/// <summary>
	/// The first CanvasRenderer with the given name, so the target can be any drawn UI element
	/// rather than only a Button.
	/// </summary>
	private Component control;	
	private RectTransform  objectrect;
	
	private Action completecallback;
	
	private bool originactive = false;
	WaitForSeconds _wait = new WaitForSeconds (0.1f);
	WaitForSeconds _waitend = new WaitForSeconds (1.5f);
	/// <summary>
	/// Set when SetControls changes the Canvas, so OnProcCompleted restores sorting only if it was
	/// actually changed; it stays false after a timeout.
	/// </summary>
	private bool bCanvasSet = false;
	
	public twUITutorialGroupItem_ProcControls_Panel(TutorialProcEffectType effect ):base(effect )
	{
		
	}	
	
	public override GameObject Attachcontrols(twUICanvasTag tag, string name, Type typename = null)
	{
		base.Attachcontrols( tag, name, typename);
			twUICanvasBase canvas = twUICanvasBase.GetCanvasByTag(tag);
			if (canvas != null)
			{
				control = canvas.FindComponent(typeof(CanvasRenderer), name);
                if (control != null)
                {
                    objectrect = control.gameObject.GetComponent<RectTransform>();
					return control.gameObject;
                }
			}
		return null;
	}	
	public override void StartProc(Action _callback)
	{	
		base.StartProc(_callback);
		completecallback = _callback;
		// Only activeInHierarchy is checked here; there is no enabled flag as with the button.
		originactive = control.gameObject.activeInHierarchy;

		if ( !originactive)
		{
			twUITutorialGroupItem_ProcControls_Base._conrutineContainer.StartCoroutine(WaitObjectActiveProc());	
		}
		else 
			SetControls();
	}
	
	/// <summary>
	/// Unlike the button step, the Canvas is lifted whether or not m_bMaskUsed is set.
	/// </summary>
	private void SetControls()
	{	
		bCanvasSet = true;
		Canvas v = control.gameObject.GetComponent<Canvas>();
		if (v == null)
		{
			_canvasOridata.bHaveCanvas = false; 
			v = control.gameObject.AddComponent<Canvas>();
			v.overrideSorting = true;
			v.sortingLayerName = "Default";
			v.sortingOrder = twUITutorialGroupItem_ProcControls_Base.SortLayer;
		}
		else
		{
			_canvasOridata.bHaveCanvas = true;
			_canvasOridata.bOriginOverrideSorting = v.overrideSorting;
			_canvasOridata.sOriginSortingLayerName = v.sortingLayerName;
			_canvasOridata.iOriginSortLayer = v.sortingOrder;
			v.overrideSorting = true;
			v.sortingLayerName = "Default";
			v.sortingOrder = twUITutorialGroupItem_ProcControls_Base.SortLayer;
		}
        if (_currentEfftc != null)
        {
            _currentEfftc.SetObject(control.gameObject);
            _currentEfftc.gameObject.SetActive(true);
            _currentEfftc.StartEffect();
			
				// Completion is timed to the effect; this timer and the activation timeout are the
				// only calls to OnProcCompleted in this class.
				twUITutorialGroupItem_ProcControls_Base._conrutineContainer.StartCoroutine(WaitEffectEndProc());	
        }
	}
	IEnumerator WaitEffectEndProc()
	{
		// The duration is read when the wait starts, so it reflects the effect's setting at that
		// moment.
		yield return new WaitForSeconds (_currentEfftc.GetEffectDuration());
		OnProcCompleted();
		yield return null ;
	}
	
	private IEnumerator WaitObjectActiveProc()
	{
		iCorutineIndex = 0 ;
		
		while (true)
        {
			// Unlike the button step, a timeout completes even during an external exit. bCanvasSet
			// is still false then, so nothing is restored.
			if (iCorutineIndex > iMaxCorutineTimes)
				{
					OnProcCompleted();
					break;
				}
			if (control.gameObject.activeInHierarchy )
            {
				SetControls();
                break;
            }
            iCorutineIndex ++;
			yield return _wait;
        }
		yield return null ;
	}
	
	private void RestoreControl()
	{
			if (_canvasOridata.bHaveCanvas)
			{
				// Puts back the sorting saved in SetControls.
				Canvas v = control.GetComponent<Canvas>();
				v.overrideSorting = _canvasOridata.bOriginOverrideSorting;
				v.sortingLayerName = _canvasOridata.sOriginSortingLayerName;
				v.sortingOrder = _canvasOridata.iOriginSortLayer;
			}
			else 
			{
				UnityEngine.Object.Destroy(control.GetComponent<Canvas>());				
			}
	}
	
	public override void SetControlsActive(bool bactive)
	{
		base.SetControlsActive(bactive);
	}
	
	protected override void OnProcCompleted()
	{
		base.OnProcCompleted();
		if (bCanvasSet)
		{
			RestoreControl();
			// Cleared so that a second completion does not try to restore the Canvas again.
			bCanvasSet = false;
		}
		
        if (_currentEfftc != null)
        {
            _currentEfftc.gameObject.SetActive(false);
        }
		
		completecallback();
		
	}
	
	public override float GetDuration()
	{
		base.GetDuration();
		return defaulWaitingDuration;
	}
}


//tutorial of sequence promot multiple panel
[Serializable]
public class twUITutorialGroupItem_ProcControls_Dynamic : twUITutorialGroupItem_ProcControls_Base
{
	/// <summary>
	/// Only matches that were active at attach time, kept in the order FindComponents returned
	/// them.
	/// </summary>
	List<Component> controls = new List<Component>();	
	private RectTransform  objectrect;

	/// <summary>
	/// Parallel to controls: the entry at index i holds the original Canvas state of controls[i].
	/// </summary>
	List<CanvasOriData> lsCanvasOriData = new List<CanvasOriData>(); 
	
	private Action completecallback;
	WaitForSeconds  _waitsteptemp; 
	private int iCurrentIndex = 0;
	
	public twUITutorialGroupItem_ProcControls_Dynamic(TutorialProcEffectType effect ):base(effect )
	{
		
	}	
	
	public override GameObject Attachcontrols(twUICanvasTag tag, string name, Type typename = null)
	{
		base.Attachcontrols( tag, name, typename);
		twUICanvasBase canvas = twUICanvasBase.GetCanvasByTag(tag);
		if (canvas != null)
		{
			// All CanvasRenderers with the given name, not just the first.
			List<Component> pareObjs = canvas.FindComponents(typeof(CanvasRenderer), name, true);
			if (pareObjs != null && pareObjs.Count>0)
			{
				controls.Clear();
				lsCanvasOriData.Clear();
				for (int i=0, length = pareObjs.Count; i< length; i++)
				{
					if (pareObjs[i].gameObject.activeInHierarchy)
					{ 
						controls.Add(pareObjs[i]);
						CanvasOriData cod = new CanvasOriData();
						// Whether the element already had a Canvas is recorded now, at attach
						// time, and later decides between restoring and destroying.
						cod.bHaveCanvas = pareObjs[i].gameObject.GetComponent<Canvas>() != null;
						lsCanvasOriData.Add(cod);
					}
				}
				// The first active match stands for the group; if no match is active, null is
				// returned.
				return controls.Count >0 ? controls[0].gameObject : null ;
			}
		}
		return null;
	}	
	public override void StartProc(Action _callback)
	{	
		base.StartProc(_callback);
		completecallback = _callback;
        if (_currentEfftc != null)
        {
            // Each element stays highlighted for the effect's duration, or 2.1 s when there is no
            // effect.
            _waitsteptemp = new WaitForSeconds(_currentEfftc.GetEffectDuration());
        }
        else
        {
            _waitsteptemp = new WaitForSeconds(2.1f);
        }
		twUITutorialGroupItem_ProcControls_Base._conrutineContainer.StartCoroutine(TutorialStepProc());
	}
	
	/// <summary>
	/// Trace with three controls: show 0, then wait; hide 0, show 1, then wait; index 2 is the
	/// last, so hide 1, show 2, wait, hide 2 and stop, three waits in all.
	/// </summary>
	IEnumerator TutorialStepProc()
	{
		iCurrentIndex = 0;
		int iprevIndex = 0;
		while(true)
		{
			// Indexes before the last one advance the loop; the last index takes the else branch,
			// which also hides it.
			if (iCurrentIndex < controls.Count-1)
			{

				iprevIndex = iCurrentIndex-1;
				if ( iprevIndex >= 0)
				{
					SetControl(iprevIndex,controls[iprevIndex],false );	
				}
				SetControl(iCurrentIndex,controls[iCurrentIndex],true );
				yield return _waitsteptemp;
				iCurrentIndex ++;
			}
			else
			{
				iprevIndex = iCurrentIndex-1;
				if ( iprevIndex >= 0)
				{
					SetControl(iprevIndex,controls[iprevIndex],false );	
				}
				SetControl(iCurrentIndex,controls[iCurrentIndex],true );
				yield return _waitsteptemp;
				SetControl(iCurrentIndex,controls[iCurrentIndex],false );	
				iCorutineIndex = 0 ;
				break ;
			}		
		}
		// During an external exit no callback is made, but the last element has already been
		// restored.
		if (!bExternalCallExit)
		{		
			OnProcCompleted();
		}
		yield return null ;
	}
	
	/// <summary>
	/// iIndex must be comp's position in controls so that the matching CanvasOriData entry is used.
	/// </summary>
	private void SetControl(int iIndex, Component comp,bool bshow = true)
	{
		if (comp != null)
		{
			if (bshow)
			{	Canvas v;
				if (!lsCanvasOriData[iIndex].bHaveCanvas)
				{
					v = comp.gameObject.AddComponent<Canvas>();
					v.overrideSorting = true;
					v.sortingLayerName = "Default";
					v.sortingOrder = twUITutorialGroupItem_ProcControls_Base.SortLayer;
				}
				else
				{
					v = comp.gameObject.GetComponent<Canvas>();
					// The original sorting is saved again on each show, just before it is
					// overridden.
					lsCanvasOriData[iIndex].bOriginOverrideSorting = v.overrideSorting;
					lsCanvasOriData[iIndex].sOriginSortingLayerName = v.sortingLayerName;
					lsCanvasOriData[iIndex].iOriginSortLayer = v.sortingOrder;
					v.overrideSorting = true;
					v.sortingLayerName = "Default";
					v.sortingOrder = twUITutorialGroupItem_ProcControls_Base.SortLayer;
				}
		        if (_currentEfftc != null)
		        {
		            _currentEfftc.SetObject(comp.gameObject);
		            _currentEfftc.gameObject.SetActive(true);
		            _currentEfftc.StartEffect();
		        }
			}
			else
				
			{
				{
					if (lsCanvasOriData[iIndex].bHaveCanvas)
					{
						Canvas v = comp.gameObject.GetComponent<Canvas>();
						v.overrideSorting = lsCanvasOriData[iIndex].bOriginOverrideSorting;
						v.sortingLayerName = lsCanvasOriData[iIndex].sOriginSortingLayerName;
						v.sortingOrder = lsCanvasOriData[iIndex].iOriginSortLayer;
					}
					else 
					{
						// The element had no Canvas at attach time, so the one added by the show
						// call is removed.
						UnityEngine.Object.Destroy(comp.gameObject.GetComponent<Canvas>());				
					}
				}
		        if (_currentEfftc != null)
		        {
		            // The effect is pointed at this element before being hidden, and the next show
		            // points it at the next element.
		            _currentEfftc.SetObject(comp.gameObject);
		            _currentEfftc.gameObject.SetActive(false);
		        }
			}
		}
	}
	
	public override void SetControlsActive(bool bactive)
	{
		base.SetControlsActive(bactive);
	}
	
	protected override void OnProcCompleted()
	{
		// All restoration already happens in TutorialStepProc, so only the callback is left.
		base.OnProcCompleted();
		completecallback();		
	}
	
	public override float GetDuration()
	{
		base.GetDuration();
		// Scales with element count: for 3 controls, 3 times defaulWaitingDuration. With no
		// controls it counts as one.
		return defaulWaitingDuration*(controls.Count>0?controls.Count :1 ); 
	}
}


//tutorial of burst promot multiple panel at once
[Serializable]
public class twUITutorialGroupItem_ProcControlsBurst_Dynamic : twUITutorialGroupItem_ProcControls_Base
{
	List<Component> controls = new List<Component>();
	private RectTransform  objectrect;
	
	List<CanvasOriData> lsCanvasOriData = new List<CanvasOriData>();
	/// <summary>
	/// The GameObjects of controls, in the same order, handed to the effect in one call so that all
	/// are highlighted together.
	/// </summary>
	List<GameObject> lscontrolObjects = new List<GameObject>();
	
	private Action completecallback;
	WaitForSeconds  _waitsteptemp;
	private int iCurrentIndex = 0;
	
	public twUITutorialGroupItem_ProcControlsBurst_Dynamic(TutorialProcEffectType effect ):base(effect )
	{
		
	}	
	
	public override GameObject Attachcontrols(twUICanvasTag tag, string name, Type typename = null)
	{
		base.Attachcontrols( tag, name, typename);
		twUICanvasBase canvas = twUICanvasBase.GetCanvasByTag(tag);
		if (canvas != null)
		{
			List<Component> pareObjs = canvas.FindComponents(typeof(CanvasRenderer), name, true);
			if (pareObjs != null && pareObjs.Count>0)
			{
				controls.Clear();
				lsCanvasOriData.Clear();
				lscontrolObjects.Clear();

				for (int i=0, length = pareObjs.Count; i< length; i++)
				{
					if (pareObjs[i].gameObject.activeInHierarchy)
					{ 
						controls.Add(pareObjs[i]);
						CanvasOriData cod = new CanvasOriData();
						cod.bHaveCanvas = pareObjs[i].gameObject.GetComponent<Canvas>() != null;
						lsCanvasOriData.Add(cod);
						lscontrolObjects.Add(pareObjs[i].gameObject);
					}
				}
				return controls.Count >0 ? controls[0].gameObject : null ;
			}
		}
		return null;
	}	
	public override void StartProc(Action _callback)
	{	
		base.StartProc(_callback);
		completecallback = _callback;
		if (_currentEfftc != null)
		{
			// All elements stay lifted for one effect duration, or 2.1 s when there is no effect.
			_waitsteptemp = new WaitForSeconds( _currentEfftc.GetEffectDuration() );
		}else
		{
			_waitsteptemp = new WaitForSeconds( 2.1f );
		}
		twUITutorialGroupItem_ProcControls_Base._conrutineContainer.StartCoroutine(TutorialStepProc());
	}
	
	IEnumerator TutorialStepProc()
	{
		// Lifts every element at once; there is a single wait, not one per element.
		SetControls();
		yield return _waitsteptemp;
		// During an external exit OnProcCompleted is skipped, and with it the restore in
		// SetControls(false).
		if (!bExternalCallExit)
		{		
			OnProcCompleted();
		}		
		yield return null ;
	}
	
	private void SetControls(bool bshow = true)
	{
		// Iterates over lsCanvasOriData, whose entries match controls index for index.
		if (bshow)
		{	Canvas v;
			for (int i = 0 , length = lsCanvasOriData.Count; i < length; i ++)
			{
				if (!lsCanvasOriData[i].bHaveCanvas)
				{
					v = controls[i].gameObject.AddComponent<Canvas>();
					v.overrideSorting = true;
					v.sortingLayerName = "Default";
					v.sortingOrder = twUITutorialGroupItem_ProcControls_Base.SortLayer;
				}
				else
				{
					v = controls[i].gameObject.GetComponent<Canvas>();
					// The original sorting is saved just before it is overridden, for the restore
					// pass below.
					lsCanvasOriData[i].bOriginOverrideSorting = v.overrideSorting;
					lsCanvasOriData[i].sOriginSortingLayerName = v.sortingLayerName;
					lsCanvasOriData[i].iOriginSortLayer = v.sortingOrder;
					v.overrideSorting = true;
					v.sortingLayerName = "Default";
					v.sortingOrder = twUITutorialGroupItem_ProcControls_Base.SortLayer;
				}
			}
			
			if (_currentEfftc != null)
			{
				// A single effect covers all the lifted elements through SetObjects.
				_currentEfftc.SetObjects(lscontrolObjects);
				_currentEfftc.gameObject.SetActive(true);
				_currentEfftc.StartEffect();
			}
		}
		else
		{	for (int i = 0 , length = lsCanvasOriData.Count; i < length; i ++)
			{
				// Restores the saved sorting where a Canvas existed before, and destroys the
				// Canvas that was added otherwise.
				if (lsCanvasOriData[i].bHaveCanvas)
				{
					Canvas v = controls[i].gameObject.GetComponent<Canvas>();
					v.overrideSorting = lsCanvasOriData[i].bOriginOverrideSorting;
					v.sortingLayerName = lsCanvasOriData[i].sOriginSortingLayerName;
					v.sortingOrder = lsCanvasOriData[i].iOriginSortLayer;
				}
				else 
				{
					UnityEngine.Object.Destroy(controls[i].gameObject.GetComponent<Canvas>());				
				}
			}
			
			if (_currentEfftc != null)
			{
				_currentEfftc.gameObject.SetActive(false);
			}
		}
	}
	
	public override void SetControlsActive(bool bactive)
	{
		base.SetControlsActive(bactive);
	}
	
	protected override void OnProcCompleted()
	{
		base.OnProcCompleted();
		// Canvases are restored before the callback, so the next step starts with the original
		// sorting.
		SetControls(false);
		completecallback();	
	}
	
	public override float GetDuration()
	{
		base.GetDuration();
		// The estimate multiplies by element count even though all elements share one wait.
		return defaulWaitingDuration*(controls.Count>0?controls.Count :1 ); 
	}
}
