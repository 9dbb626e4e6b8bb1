/*
 * Turns raw touches into carousel swipes and scarf-view taps. While touchEnabled is set, each
 * frame's touches are checked against UI raycasts, and any touch over UI resets the gesture. A
 * drag's horizontal movement is summed, and on release in MainMenu mode a sum beyond 40 units
 * calls OnTouchMoved with its direction. In ScarfView mode any release after movement calls
 * OnTouchClicked. The mode and the enabled flag arrive through _gEvent events.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

//*` MainMenu Hero & Scarf control
public class MainMenuTouch : MonoBehaviour {
    public enum eTouchMode {
        MainMenu = 0,
        ScarfView = 1,
        iNULL = -1,
    }

    //* touch state
    private enum eTouchState {
        iTouchMoving = 0,
        iTouchEnd = 1,
        iTouchStart = 4,
        iNULL = -1,
    }

    eTouchState m_eTouchState = eTouchState.iNULL;
    /// <summary>
    /// Compared against summed Touch.deltaPosition.x, so it is in screen pixels.
    /// </summary>
    private const float MAX_DISANCE = 40;

    /// <summary>
    /// Signed sum of horizontal movement; positive means rightward.
    /// </summary>
    float movesdistance;
    bool bMoveReserve;

    public bool touchEnabled;
    /// <summary>
    /// MainMenuHeroView.OnEnable assigns both callbacks; they are called directly once a qualifying
    /// release happens.
    /// </summary>
    public Action<bool> OnTouchMoved;
    public Action OnTouchClicked;

    eTouchMode touchMode = eTouchMode.MainMenu;

    // Use this for initialization
    void Start() {

    }

    void OnEnable()
    {
        _gEvent.OnMainMenuTouchModeChange += OnMainMenuTouchModeChange;
        _gEvent.OnTouchEnabled += OnTouchEnabled;
    }

    void OnDisable()
    {
        _gEvent.OnMainMenuTouchModeChange -= OnMainMenuTouchModeChange;
        _gEvent.OnTouchEnabled -= OnTouchEnabled;
    }

    void OnTouchEnabled(bool bEnabled)
    {
        touchEnabled = bEnabled;
    }

    void OnMainMenuTouchModeChange(eTouchMode mode)
    {
        touchMode = mode;
    }

    /// <summary>
    /// Any hit from any raycaster in the event system counts as UI; when EventSystem.current is
    /// null, twUIManager's event system is used.
    /// </summary>
    bool bIsTouchUILayer(Touch t)
    {
        PointerEventData pe = new PointerEventData(EventSystem.current);
        pe.pressPosition = t.position;
        pe.position = t.position;
        List<RaycastResult> hits = new List<RaycastResult>();
        EventSystem curSystem = EventSystem.current;
        if(curSystem == null) {
            curSystem = Singleton<twUIManager>.Instance.eventsystem;
        }
        curSystem.RaycastAll(pe, hits);
        return (hits.Count > 0);
    }

    // Update is called once per frame
    void Update() {
        if (!touchEnabled) return;

        Touch[] ts = InputHelper.GetTouches(); 
		// All touches share one state and one distance, so several fingers feed the same gesture.
		foreach (Touch t in ts) {
            if(t.phase == TouchPhase.Began) {
                // A touch over UI clears the gesture and returns, skipping the rest of this
                // frame's touches.
                if (bIsTouchUILayer(t)) {
                    m_eTouchState = eTouchState.iNULL;
                    movesdistance = 0;
                    return;
                }
                m_eTouchState = eTouchState.iTouchStart;
                movesdistance = 0;
            }
            else if (t.phase == TouchPhase.Moved || t.phase == TouchPhase.Stationary)
            {
                if (bIsTouchUILayer(t)) {
                    m_eTouchState = eTouchState.iNULL;
                    movesdistance = 0;
                    return;
                }
                // The first Moved or Stationary frame after Began switches the gesture to moving;
                // Stationary frames add no distance.
                if (m_eTouchState == eTouchState.iTouchStart){
                    m_eTouchState = eTouchState.iTouchMoving;
                }
                movesdistance += t.deltaPosition.x;
            }
            else if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
            {
                if (bIsTouchUILayer(t))
                {
                    m_eTouchState = eTouchState.iNULL;
                    movesdistance = 0;
                    return;
                }
                // A tap whose Began and Ended come with no Moved or Stationary frame between them
                // is still in the start state here and is ignored.
                if (m_eTouchState == eTouchState.iTouchMoving)
                {
                    m_eTouchState = eTouchState.iNULL;
                    if (touchMode == eTouchMode.MainMenu)
                    {
                        // Example: deltas of 15, 20 and 10 sum to 45, which passes; a single delta
                        // of -30 does not.
                        if (Mathf.Abs(movesdistance) > MAX_DISANCE)
                        {
                            if (movesdistance > 0)
                            {
                                // A rightward swipe sets reverse, which makes MainMenuHeroView
                                // bring in the left hero.
                                bMoveReserve = true;
                            }
                            else
                            {
                                bMoveReserve = false;
                            }
                            OnTouchMoved(bMoveReserve);
                        }
                    }
                    else if (touchMode == eTouchMode.ScarfView)
                    {
                        // In scarf view there is no distance check; any release after movement
                        // counts as a click.
                        OnTouchClicked();
                    }
                }
            }
        }
	}
}
