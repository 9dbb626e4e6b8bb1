/*
 * Moves a hero from touch input on each physics step and draws a trailing scarf behind its visual
 * on each frame. FixedUpdate lets one main finger own the drag and shifts the hero transform by
 * that finger's world-space movement. It then clamps the hero to a band of the scrolling camera,
 * and after TimerPause without a drag it switches the game to Paused. A touch while Starting or
 * Paused resumes play through StartDragging. Update eases the graphical object toward the hero and
 * feeds recent positions into one or several LineRenderers. Both loops stay idle until InitScarf
 * runs from the scarf-init event; OnDisable undoes the scarf offset that InitScarf added.
 */
using System;
using Gameplay;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class twFingerDrag : MonoBehaviour {
    /// <summary>
    /// Start scales this object by screen size relative to the 600x1024 design size, times this
    /// factor; a 1200x2048 screen gives localScale (5.2, 5.2, 1).
    /// </summary>
    const float scalelevel = 2.6f;
    const int idesignwidth = 600;
    const int idesignheight = 1024;
    twGameManager gameManager;
    public DragState CurrentDragState;
    /// <summary>
    /// Adds up fixed steps spent without a drag while Playing; when it reaches TimerPause the game
    /// pauses. The move methods and StartDragging reset it to 0.
    /// </summary>
    float currentPauseTimer;
    public float TimerPause = .3f;
    /// <summary>
    /// -1 means no finger owns the drag; the first touch seen while idle claims it, and
    /// StopDragging clears it.
    /// </summary>
    private int MainFingerID = -1;
    LineRenderer scarfRenderer;
    public GameObject GraphicalPosition;
    twHero hero;
    bool tutoPlayed;
    public LineRenderer ScarfRenderer { get { return scarfRenderer; } }
    
    [Range (1, 100)]
    public float DragDelayCoeff = 100;
    [Range(0, 20)]
    public float BorderHeight = 1f;
    [Range(.1f, 100)]
    public float PlayFieldWidth = 10;

    public float MinTouchDistance = 5f;
    [Range(2, 100)]
    public int TailLength = 20;
    /// <summary>
    /// Single-scarf trail with the newest point at index 0, capped at TailLength; the renderer has
    /// TailLength+1 vertices because vertex 0 is the live anchor.
    /// </summary>
    List<Vector3> LastDragPoints = new List<Vector3>();
    /// <summary>
    /// The anchor must move farther than this in XY from the newest stored point before a new trail
    /// point is inserted.
    /// </summary>
    public float DistanceLastDragPoint = 0.1f;
    public Vector3 ScarfOffset = Vector3.zero;
    public float FingerReleaseStopDelay = 0.2f;
    /// <summary>
    /// Fixed-step time since the main finger last reported. Once it reaches FingerReleaseStopDelay
    /// while Dragged, the drag is cancelled, which ends a drag whose finger stops reporting without
    /// an Ended phase.
    /// </summary>
    private float fingerDraggedStopTime = -1f;
    GameObject circleTutoPause;
    Vector3 vtLastTransPosition = Vector3.zero;
    Vector3 vtscale = Vector3.zero;
    
    /// <summary>
    /// Vector2.zero means no previous position, so moveTowardsByTouch treats the next position as a
    /// first tap.
    /// </summary>
    Vector2 vtLastTouchPosition = Vector2.zero;
    [Range(0, 10)]
    public float fSpeedScale = 100f;

    /// <summary>
    /// In moveTowards, a target farther than this is approached by a quarter of the gap per call; a
    /// nearer one by half.
    /// </summary>
    public float RangeLongDash = 50f;
    public float LongTimedelta = 4f;
    public float ShortTimedelta = 2f;

    Vector3 vtNewPos = Vector3.zero;

    Hero m_hero;
    GameObject goHero;
    Transform transHero;
    Transform transGraphical;

    float LastTouchTime;
    float LastTouchDelta;
    /// <summary>
    /// 0 means the tutorial autopilot has not started; the first autoMoveHero call stores Time.time
    /// here.
    /// </summary>
    float startingTime;

	// Use this for initialization
	void Start () {
        int rDesignValue = Screen.width;
        int bDesignValue = Screen.height;
        int spWidth = (int)gameObject.GetComponent<SpriteRenderer>().sprite.rect.width;
        int spHeight = (int)gameObject.GetComponent<SpriteRenderer>().sprite.rect.height;
        // Example: on a 1200-pixel-wide screen fScaleX = 1200 / 600 = 2, so vtscale.x = 2 * 2.6 =
        // 5.2.
        float fScaleX = (float)rDesignValue / (float)idesignwidth;
        float fScaleY = (float)bDesignValue / (float)idesignheight;

        vtscale.x = fScaleX * scalelevel;
        vtscale.y = fScaleY * scalelevel;
        vtscale.z = 1f;
        gameObject.transform.localScale = vtscale;
        gameManager = twGameManager.GetGameManager();
        // These refer to the prefab's hero; InitScarf later replaces hero, goHero and transHero
        // with the game manager's live Hero.
        goHero = gameManager.HeroPrefab;
        hero = goHero.GetComponent<twHero>();
        transHero = goHero.transform;
        
        GraphicalPosition = hero.ScarfGraphic;
    }

    void OnEnable()
    {
        // Paired with the removals in OnDisable so that a disabled component gets no touch or
        // scarf events.
        _gEvent.OnTouchEnabled += OnTouchEnabled;
        _gEvent.OnScarfInitCompleted += OnScarfInitCompleted;        
    }

    void OnDisable()
    {
        _gEvent.OnTouchEnabled -= OnTouchEnabled;
        _gEvent.OnScarfInitCompleted -= OnScarfInitCompleted;
        // InitScarf added hero.vtScarfOffset to ScarfOffset. Subtracting it here and clearing the
        // flag lets the next init add it exactly once again, so the offset does not pile up across
        // enable cycles.
        if (bScarfInited && hero != null) ScarfOffset -= hero.vtScarfOffset;
        bScarfInited = false;
    }

    void OnTouchEnabled(bool bEnable)
    {
        touchEnabled = bEnable;
    }
    void OnScarfInitCompleted()
    {
        InitScarf();
    }
    void InitScarf()
    {
        // Guards against repeated init events re-adding the offset or rebuilding the point lists.
        if (!bScarfInited)
        {
            hero = twGameManager.GetGameManager().Hero;
            goHero = hero.gameObject;
            transHero = hero.transform;
            GraphicalPosition = hero.ScarfGraphic;
            ScarfOffset += hero.vtScarfOffset;
            lsscarfRender = hero.lsScarfRenders;
            // More than one renderer in lsScarfRenders selects multi-scarf mode; null, zero or one
            // falls back to the first LineRenderer in the hero's children.
            if (lsscarfRender != null && lsscarfRender.Count > 1)
            {
                bMultiScarf = true;
                lsscarfoffset.Clear();
                lsscarfpoints.Clear();
                Vector3 vtTemp = Vector3.zero;
                int iCount = lsscarfRender.Count;
                int i = 0;
                for (i = 0; i < iCount; i++)
                {
                    // One point list per renderer, with indexes matching lsscarfRender and
                    // lsscarfoffset.
                    List<Vector3> lstemp = new List<Vector3>();
                    lsscarfpoints.Add(lstemp);
                }
                for (i = 0; i < iCount; i++)
                {
                    // Each renderer's local position becomes its per-strand offset, added on top
                    // of ScarfOffset when points are placed.
                    vtTemp = lsscarfRender[i].transform.localPosition;
                    lsscarfoffset.Add(vtTemp);
                    lsscarfRender[i].sortingLayerName = "Avatar";
                    lsscarfRender[i].sortingOrder = 15;
                    lsscarfRender[i].SetVertexCount(TailLength + 1);
                }
                for (i = 0; i < iCount; i++)
                {
                    // Seeds each list with one point so ResetScarf pads it from a count of 1;
                    // ResetScarf then overwrites this seed too.
                    lsscarfpoints[i].Add(transHero.position);
                    ResetScarf(i);
                }
            }
            else
            {
                bMultiScarf = false;
                scarfRenderer = goHero.GetComponentInChildren<LineRenderer>();
                scarfRenderer.sortingLayerName = "Avatar";
                scarfRenderer.sortingOrder = 15;
                scarfRenderer.SetVertexCount(TailLength + 1);
                LastDragPoints.Clear();
                LastDragPoints.Add(transHero.position);
                ResetScarf();
            }
            bScarfInited = true;
        }
    }
    const float PERIOD = 1f;
    /// <summary>
    /// The setter rebinds the hero transforms; transGraphical is the hero's child named "Avatar",
    /// or null if there is none.
    /// </summary>
    public Hero character
    {
        get { return m_hero; }
        set
        {
            m_hero = value;
            goHero = m_hero.gameObject;
            transHero = m_hero.transform;
            transGraphical = transHero.FindChild("Avatar");
        }
    }
    bool touchEnabled = true;
    /// <summary>
    /// Raycasts the touch position against every EventSystem raycaster, and any hit counts as a
    /// touch over UI. With no EventSystem it returns false and the touch goes to the game.
    /// </summary>
    private bool bIsTouchUILayer(Touch t)
    {
        if (EventSystem.current == null) return false;
        var p = new PointerEventData(EventSystem.current);
        p.pressPosition = t.position;
        p.position = t.position;
        var raycasts = new List<RaycastResult>();
        EventSystem.current.RaycastAll(p, raycasts);
        return raycasts.Count > 0;
    }
    private void FixedUpdate()
    {
        if ((!touchEnabled) || (!bScarfInited))
        {
            return;
        }

        // Touch steering, clamping and the pause countdown only run outside ads, the end-score
        // screen and the menu.
        if (gameManager != null && !gameManager.adPlaying && gameManager.CurrentGameStatus != twGameManager.GameStatus.EndScore && gameManager.CurrentGameStatus != twGameManager.GameStatus.Menu)
        {
            // On level 1, until the first touch, the hero follows an autopilot path and the
            // release timer is held near 0.
            if ((gameManager.CurrentGameStatus == twGameManager.GameStatus.Starting) && (gameManager.CurrentLevel == 1) && !tutoPlayed)
            {
                autoMoveHero();
                fingerDraggedStopTime = 0f;
            }

            fingerDraggedStopTime += Time.fixedDeltaTime;
            var touches = InputHelper.GetTouches();
            foreach (var touch in touches)
            {
                // A touch over UI cancels any drag and returns at once, so clamping and the pause
                // countdown are also skipped for this step.
                if (bIsTouchUILayer(touch))
                {
                    CancelTouch();
                    return;
                }                
                // Only while idle can a touch claim the drag. The claiming touch does not move the
                // hero this step; later touches with the same id in the same loop do.
                if (CurrentDragState == DragState.none)
                {
                    if (MainFingerID == -1)
                    {
                        MainFingerID = touch.fingerId;
                        CurrentDragState = DragState.Dragged;
                        // A touch while Starting or Paused resumes play; tutoPlayed also ends the
                        // level-1 autopilot for good.
                        if ((gameManager.CurrentGameStatus == twGameManager.GameStatus.Starting)
                            || (gameManager.CurrentGameStatus == twGameManager.GameStatus.Paused))
                        {
                            tutoPlayed = true;
                            StartDragging();
                            fingerDraggedStopTime = 0f;
                        }
                        CurrentDragState = DragState.Dragged;
                    }                    
                }
                else if (CurrentDragState == DragState.Dragged && touch.fingerId == MainFingerID)
                {
                    // Any report from the main finger, in any phase, counts as activity for the
                    // release timer.
                    fingerDraggedStopTime = 0f;
                    if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                    {
                        CancelTouch();
                    }
                    else if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Began)
                    {
                        // Resumes again if the game is still Starting, or went to Paused while
                        // this finger stayed down.
                        if ((gameManager.CurrentGameStatus == twGameManager.GameStatus.Starting)
                            || (gameManager.CurrentGameStatus == twGameManager.GameStatus.Paused))
                        {
                            StartDragging();
                        }
                        if (CurrentDragState == DragState.none)
                        {
                            CurrentDragState = DragState.Dragged;
                        }
                        // Only the Moved phase adds scroll speed on top of the finger delta.
                        moveTowardsByTouch(touch.position, touch.phase == TouchPhase.Moved);
                        vtLastTouchPosition = touch.position;
                    }
                }
            }
            if (fingerDraggedStopTime >= FingerReleaseStopDelay && CurrentDragState == DragState.Dragged)
            {
                CancelTouch();
            }
            // orthographicSize is half the view height, so the band is camera y ± (size −
            // BorderHeight); camera y 20, size 5 and border 1 clamp the hero's y to [16, 24].
            float sceneCamHeight = Camera.main.orthographicSize;

            //Restrict hero within screen area                                                
            if (gameManager.CurrentGameStatus != twGameManager.GameStatus.Paused)                                  
            if (transHero.position.y < gameManager.ScrollingLevel.ScrollingCamera.transform.position.y - (sceneCamHeight - BorderHeight))
            {
                transHero.position = new Vector3(transHero.position.x, gameManager.ScrollingLevel.ScrollingCamera.transform.position.y - (sceneCamHeight - BorderHeight), 0f);
                // The visual is clamped to the same y so that it does not ease across the border
                // from outside.
                GraphicalPosition.transform.position = new Vector3(GraphicalPosition.transform.position.x, gameManager.ScrollingLevel.ScrollingCamera.transform.position.y - (sceneCamHeight - BorderHeight), 0f);

            }
            if (gameManager.CurrentGameStatus != twGameManager.GameStatus.Paused)  
            if (goHero.gameObject.transform.position.y > gameManager.ScrollingLevel.ScrollingCamera.transform.position.y + (sceneCamHeight - BorderHeight))
            {
                transHero.position = new Vector3(transHero.position.x, gameManager.ScrollingLevel.ScrollingCamera.transform.position.y + (sceneCamHeight - BorderHeight), 0f);
                GraphicalPosition.transform.position = new Vector3(GraphicalPosition.transform.position.x, gameManager.ScrollingLevel.ScrollingCamera.transform.position.y + (sceneCamHeight - BorderHeight), 0f);
            }

            if (gameManager.CurrentGameStatus == twGameManager.GameStatus.Playing)
            {
                // The countdown runs only while Playing and not dragging. Capping the timer at
                // TimerPause makes the pause fire once until something resets it; 0.3 at a 0.02
                // fixed step takes 15 steps.
                if (CurrentDragState != DragState.Dragged && currentPauseTimer < TimerPause)
                {
                    currentPauseTimer += Time.fixedDeltaTime;
                    if (hero == null) return;
                    if (hero.CurrentHeroStatus != twHero.HeroStatus.Dead && currentPauseTimer >= TimerPause)
                    {
                        currentPauseTimer = TimerPause;
                        gameManager.CurrentGameStatus = twGameManager.GameStatus.Paused;
                        gameManager.StopScrolling();
                        //Call pause screen
                        Singleton<twUIManager>.Instance.OnCanvasCmd(null, twUICmd.iShowPausingScreen);
                        SoundManager.GetSoundManager().TransitionPause();
                        AdsManager.Instance.ShowGeneralInterstitial(null, cpAdsMode.PauseScreen);
                        // Pause marker placed at the hero; StartDragging destroys it when play
                        // resumes.
                        circleTutoPause = (GameObject)Instantiate(hero.circleClick);
                        circleTutoPause.transform.position = goHero.transform.position;
                        var magnet = GetComponentInChildren<MagnetHelper>();
                        if (magnet != null) magnet.HideFeedback();


                    }
                }
            }
        } 
	}

    private void CancelTouch()
    {
        // Clearing the last touch position makes the next touch start as a first tap, not as a
        // jump from the old position.
        fingerDraggedStopTime = 0;
        CurrentDragState = DragState.none;
        vtLastTouchPosition = Vector2.zero;
        StopDragging();
    }

    /// <summary>
    /// Builds a screen point from elapsed time and steers toward it with moveTowards. x swings
    /// ±width/4 around the centre and y ±height/15 at twice the rate; at t = 0, cos(π/2) and sin(π)
    /// are 0, so the path starts at the screen centre.
    /// </summary>
    public void autoMoveHero()
    {
        if(startingTime == 0){
            startingTime= Time.time;
            gameManager.Hero.createTutorialTip();
        }

        Vector2 touchPos = new Vector2(Screen.width/2 + (Screen.width / 4) * Mathf.Cos(((Time.time-startingTime)/PERIOD)  + Mathf.PI/2), (Screen.height/2) + (Screen.height / 15) *  Mathf.Sin((2*(Time.time - startingTime)/PERIOD) + Mathf.PI));
        moveTowards(touchPos, false);
    }

    /// <summary>
    /// Moves the hero by the world-space change between the previous and current finger positions,
    /// scaled by fSpeedScale, not to the finger itself, then clamps it to the GameCamera viewport
    /// borders.
    /// </summary>
    public void moveTowardsByTouch(Vector2 screenPosition, bool fingerMoved)
    {
        currentPauseTimer = 0;
        Vector3 vtGap = Vector3.zero;
        
        // With no previous position the current one is adopted, which sends this call down the
        // first-tap branch.
        if (vtLastTouchPosition == Vector2.zero)
        {
            vtLastTouchPosition = screenPosition;
            LastTouchTime = Time.time;
        }
        // For an unchanged position (a first tap or a still finger) the hero only rises by scroll
        // speed times the fixed step, keeping pace with the scroll.
        if (screenPosition == vtLastTouchPosition)//The first tap,SECTED
        {
            vtGap = Vector3.zero;
            vtGap.y = (float)twGameManager.GetGameManager().ScrollingLevel.ScrollingSpeed * Time.fixedDeltaTime;
            transHero.position += vtGap;
            vtLastTransPosition = transHero.position;

        }
        else
        {
            Vector3 touchPos = Vector3.zero, oldTouchPos = Vector3.zero;
            Vector3 lastPos = Vector3.zero;
            Vector3 p2 = Vector3.zero;
            Vector3 p3 = Vector3.zero;

            touchPos.x = vtLastTouchPosition.x;
            touchPos.y = vtLastTouchPosition.y;
            touchPos.z = 0f;


            //WORLD点坐标转换
            lastPos = Camera.main.ScreenToWorldPoint(screenPosition);
            oldTouchPos = Camera.main.ScreenToWorldPoint(touchPos);
            Debug.DrawLine(oldTouchPos, lastPos, Color.yellow, 100f);
            // Example: a finger move of 0.5 world units to the right with fSpeedScale 2 moves the
            // hero 1 unit right before clamping.
            vtGap = lastPos - oldTouchPos;
            vtGap.z = 0f;
            vtGap *= fSpeedScale;
            
            vtGap += transHero.position;
            if (fingerMoved)
            {
                vtGap.y += twGameManager.GetGameManager().ScrollingLevel.ScrollingSpeed * Time.fixedDeltaTime;
            }
            var camparam = Camera.main.gameObject.GetComponent<GameCamera>().ViewPortParam;
            vtGap.x = Mathf.Clamp(vtGap.x, camparam.leftborder, camparam.rightborder);
            vtGap.y = Mathf.Clamp(vtGap.y, camparam.bottomborder, camparam.topborder);
            transHero.position = vtGap;
            Debug.DrawLine(vtLastTransPosition, transHero.position, Color.green, 100f);
            vtLastTransPosition = transHero.position;
        }
    }

    /// <summary>
    /// Eases the hero part of the way toward a clamped target and moves the visual 1/DragDelayCoeff
    /// of the way to the result. With the hero at (0,0), a target of (4,0) and RangeLongDash 50,
    /// the hero lands at (2,0).
    /// </summary>
    public void moveTowards(Vector2 screenPosition, bool fingerMoved)
    {
        currentPauseTimer = 0;

        Vector3 touchPos = Camera.main.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, 0));
        Vector2 currentTouchPos = new Vector2(Mathf.Clamp(touchPos.x,-PlayFieldWidth / 2,PlayFieldWidth / 2), touchPos.y);
        Vector2 playerPosition = new Vector2(transHero.position.x, transHero.position.y); ;
        Vector2 graphicalPosition = new Vector2(GraphicalPosition.transform.position.x, GraphicalPosition.transform.position.y);
        
        Vector2 newPosition;        
        
        if (Vector2.Distance(playerPosition, currentTouchPos) > RangeLongDash)
        {            
            newPosition = Vector2.Lerp(playerPosition, currentTouchPos, 0.25f);
        }
        else 
        {            
            newPosition = Vector2.Lerp(playerPosition, currentTouchPos, 0.5f);
        }
        Vector2 newGraphicalPosition = Vector2.Lerp(graphicalPosition, newPosition, 1f / DragDelayCoeff);
        transHero.position = new Vector3(newPosition.x, newPosition.y, 0);
        GraphicalPosition.transform.position = new Vector3(newGraphicalPosition.x, newGraphicalPosition.y, 0);
    }

    List<Vector3> lsscarfoffset = new List<Vector3>();
    List<List<Vector3>> lsscarfpoints = new List<List<Vector3>>();
    
    bool bMultiScarf,bScarfInited;
    List<LineRenderer> lsscarfRender;
    /// <summary>
    /// Each frame the visual eases toward the hero. The scarf anchor is the visual position plus
    /// ScarfOffset, plus each strand's own offset in multi-scarf mode.
    /// </summary>
    public void Update()
    {
        if (!bScarfInited)
            return;
        if (bMultiScarf)
        {
            GraphicalPosition.transform.position = Vector3.Lerp(GraphicalPosition.transform.position, transHero.position, 1f / DragDelayCoeff);
            int iCount = lsscarfRender.Count;
            for (int i = 0; i < iCount; i++)
            {
                // A new point is inserted only when the anchor has moved past
                // DistanceLastDragPoint, and the oldest point is dropped beyond TailLength.
                if (Vector2.Distance(new Vector2(GraphicalPosition.transform.position.x + ScarfOffset.x + lsscarfoffset[i].x, GraphicalPosition.transform.position.y + ScarfOffset.y + lsscarfoffset[i].y), new Vector2(lsscarfpoints[i][0].x, lsscarfpoints[i][0].y)) > DistanceLastDragPoint)
                {
                    lsscarfpoints[i].Insert(0, GraphicalPosition.transform.position + ScarfOffset + lsscarfoffset[i]);
                    if (lsscarfpoints[i].Count > TailLength)
                    {
                        lsscarfpoints[i].RemoveAt(lsscarfpoints[i].Count - 1);
                    }
                }
                if (lsscarfpoints[i].Count > 1)
                {
                    // The last point moves halfway to its neighbour every frame, so the tail end
                    // draws in when the hero stays still.
                    lsscarfpoints[i][lsscarfpoints[i].Count - 1] = Vector3.Lerp(lsscarfpoints[i][lsscarfpoints[i].Count - 1], lsscarfpoints[i][lsscarfpoints[i].Count - 2], 0.5f);
                }
                // Vertex 0 follows the anchor every frame; stored points fill vertices 1 onward.
                lsscarfRender[i].SetPosition(0, GraphicalPosition.transform.position + ScarfOffset + lsscarfoffset[i]);
                for (int j = 0; j < lsscarfpoints[i].Count; j++)
                {
                    lsscarfRender[i].SetPosition(j + 1, lsscarfpoints[i][j]);
                }
            }
        }
        else
        {
            GraphicalPosition.transform.position = Vector3.Lerp(GraphicalPosition.transform.position, transHero.position, 1f / DragDelayCoeff);

            // if distance between current position of point 1 (last drag point of scarf) and player position is bigger than limit, then add a new point
            if (Vector2.Distance(new Vector2(GraphicalPosition.transform.position.x + ScarfOffset.x, GraphicalPosition.transform.position.y + ScarfOffset.y), new Vector2(LastDragPoints[0].x, LastDragPoints[0].y)) > DistanceLastDragPoint)
            {
                LastDragPoints.Insert(0, GraphicalPosition.transform.position + ScarfOffset);
                if (LastDragPoints.Count > TailLength)
                {
                    LastDragPoints.RemoveAt(LastDragPoints.Count - 1);
                }
            }

            if (LastDragPoints.Count > 1)
            {
                // Same tail contraction as the multi-scarf branch: halfway toward the neighbour
                // each frame.
                LastDragPoints[LastDragPoints.Count - 1] = Vector3.Lerp(LastDragPoints[LastDragPoints.Count - 1], LastDragPoints[LastDragPoints.Count - 2], 0.5f);
            }

            scarfRenderer.SetPosition(0, GraphicalPosition.transform.position + ScarfOffset);
            for (int iPoint = 0; iPoint < LastDragPoints.Count; iPoint++)
            {
                scarfRenderer.SetPosition(iPoint + 1, LastDragPoints[iPoint]);
            }
        }
    }

    /// <summary>
    /// Releases the main finger so the next touch can claim the drag.
    /// </summary>
    private void StopDragging()
    {
        MainFingerID = -1;
        CurrentDragState = DragState.none;
    }

    /// <summary>
    /// Undoes the pause set up in FixedUpdate: scrolling restarts, the pause marker is removed,
    /// magnet feedback is shown, the HUD and normal sound come back, and a dead hero's rebirth is
    /// ended. It does nothing without a game manager.
    /// </summary>
    private void StartDragging()
    {
        if (gameManager != null)
        {
            twGameManager.GetGameManager().UpdateScrollingSpeed();
            gameManager.CurrentGameStatus = twGameManager.GameStatus.Playing;
            gameManager.StartScrolling();
            currentPauseTimer = 0;
            if (circleTutoPause != null)
            {
                Destroy(circleTutoPause);
                circleTutoPause = null;
            }
            if (GetComponentInChildren<MagnetHelper>() != null) GetComponentInChildren<MagnetHelper>().ShowFeedback();
            if (hero.CurrentHeroStatus == twHero.HeroStatus.Dead)
            {
                hero.EndHeroRebirth();//into Rebirth
            }
            Singleton<twUIManager>.Instance.OnCanvasCmd(null, twUICmd.iBackToGameHud);
            Singleton<twUIManager>.Instance.CallCavasAction(twUICanvasTag.Pausing, "Resume", true);
            SoundManager.GetSoundManager().TransitionNormal();
            // A hurt hero gets its hurt animation state set again on resume.
            if (hero.CurrentHeroStatus == twHero.HeroStatus.Hurt)
            {
                GraphicalPosition.GetComponentInChildren<Animator>().SetLayerWeight(1, 1.0f);
                GraphicalPosition.GetComponentInChildren<Animator>().SetBool("hurt", true);
            }
            hero.RemoveMainMagic();
            hero.RemoveMainMagicCanvas();
        }
    }

    public enum DragState { none, Dragged };

    /// <summary>
    /// Pads the strand's list to TailLength, then lays every point in a vertical line below the
    /// visual plus the strand offset, one unit apart. With TailLength 20, index 0 sits 20 units
    /// below and index 19 one unit below. It only acts in multi-scarf mode.
    /// </summary>
    public void ResetScarf(int iIndex)
    {
        if (bMultiScarf)
        {
            for (int i = lsscarfpoints[iIndex].Count; i < TailLength; i++)
            {
                lsscarfpoints[iIndex].Add(GraphicalPosition.transform.position + lsscarfoffset[iIndex] + new Vector3(0, -(TailLength - i), 0));
            }
            for (int i = 0; i < lsscarfpoints[iIndex].Count; i++)
            {
                lsscarfpoints[iIndex][i] = GraphicalPosition.transform.position + lsscarfoffset[iIndex] + new Vector3(0, -(TailLength - i), 0);
            }
        }
    }
    /// <summary>
    /// Single-scarf version of the same layout, also placed from the visual position without
    /// ScarfOffset.
    /// </summary>
    public void ResetScarf()
    {
        for (int i = LastDragPoints.Count; i < TailLength; i++)
        {
            LastDragPoints.Add(GraphicalPosition.transform.position + new Vector3(0, -(TailLength - i), 0));
        }
        for (int i = 0; i < LastDragPoints.Count; i++)
        {
            LastDragPoints[i] = GraphicalPosition.transform.position + new Vector3(0, -(TailLength - i), 0);
        }
    }
}
