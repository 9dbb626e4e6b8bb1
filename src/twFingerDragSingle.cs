/*
 * Lets one finger drag the hero around a scrolling playfield, draws one or more trailing scarves
 * behind it, and pauses the game when nobody is dragging. FixedUpdate handles input. A touch that
 * lands within MinTouchDistance of the hero becomes the main finger, and from Starting or Paused
 * that resumes play through StartDragging. Later samples of that finger go through moveTowards.
 * The drag is released when the finger lifts, or when it goes unreported for
 * FingerReleaseStopDelay. Update then eases the graphic toward the hero and feeds the scarf point
 * lists into the LineRenderers. Until InitScarf has run on the scarf-init event, FixedUpdate only
 * performs the level-1 tutorial auto-move and Update does nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using System;

public class twFingerDragSingle : MonoBehaviour {

    /// <summary>
    /// none means no finger owns the hero; Dragged means MainFingerID holds the finger that grabbed
    /// it.
    /// </summary>
    public enum DragState
    {
        none = 0,
        Dragged = 1
    }

    private twGameManager gameManager;

    /// <summary>
    /// Each step the graphic moves 1/DragDelayCoeff of the way toward the hero, so 2 closes half
    /// the gap and 1 snaps it straight onto the hero.
    /// </summary>
    [Range(1, 100)]
    public float DragDelayCoeff = 2.0f;
    /// <summary>
    /// World distance above which moveTowards closes only 25% of the gap instead of 50%, so long
    /// jumps are damped more.
    /// </summary>
    public float RangeLongDash = 2.0f;
    /// <summary>
    /// Margin kept inside the camera's top and bottom edges when the hero is clamped vertically.
    /// </summary>
    [Range(0, 20)]
    public float BorderHeight = 0.5f;
    /// <summary>
    /// The world x of a touch is clamped to plus or minus half of this, so 14 gives a range of -7
    /// to 7.
    /// </summary>
    [Range(0.1f, 100)]
    public float PlayFieldWidth = 14.0f;
    /// <summary>
    /// A new touch grabs the hero only if its world x/y lies closer than this to the hero.
    /// </summary>
    public float MinTouchDistance = 5.0f;
    /// <summary>
    /// Minimum distance the scarf anchor must travel from the newest stored point before another
    /// point is inserted.
    /// </summary>
    public float DistanceLastDragPoint = 0.5f;

    private const float scalelevel = 2.6f;
    private const int idesignwidth = 600;
    private const int idesignheight = 1024;

    /// <summary>
    /// InitScarf overwrites this from the hero's single or multi scarf length, and each
    /// LineRenderer gets TailLength + 1 vertices because vertex 0 is pinned to the anchor.
    /// </summary>
    [Range(2, 100)]
    public int TailLength = 20; //Scarf length

    public DragState CurrentDragState;

    /// <summary>
    /// Time scale of the tutorial path: the horizontal cosine repeats every 2π·PERIOD seconds and
    /// the vertical sine runs twice as fast.
    /// </summary>
    private const float PERIOD = 1.0f;

	public float TimerPause = 0.15f; //How long to wait before pausing game when child is not in sight anymore
    /// <summary>
    /// Reset to 0 by moveTowards and StartDragging, so any movement restarts the countdown to the
    /// pause.
    /// </summary>
    private float currentPauseTimer; //the timer counting how long child is not in sight

    private LineRenderer scarfRenderer; //the LineRenderer that renders the scarf
    public LineRenderer ScarfRenderer
    {
        get
        {
            return scarfRenderer;
        }
    }

    /// <summary>
    /// Index 0 is the newest point, nearest the hero; the list never grows past TailLength.
    /// </summary>
    private List<Vector3> LastDragPoints = new List<Vector3>(); //List of the points of the scarf

    /// <summary>
    /// Visual object that trails HeroPosition; Start and InitScarf replace the inspector value with
    /// the hero's scarf graphic.
    /// </summary>
    public GameObject GraphicalPosition;
    /// <summary>
    /// Added to the graphic position to get the scarf anchor; InitScarf adds the hero's own scarf
    /// offset on top.
    /// </summary>
    public Vector3 ScarfOffset = new Vector3(0, 1.45f, 0);

    public float FingerReleaseStopDelay = 0.2f; //Sometimes dragging only stops after 02 seconds, so we register when dragging stopped with this
    /// <summary>
    /// Seconds since the main finger last reported; it grows every fixed step while play is running
    /// and is cleared by each report.
    /// </summary>
    private float fingerDraggedStopTime = -1;

    private GameObject AvatorObject;

    private twHero hero;
    private bool tutoPlayed;
    private float startingTime;

    /// <summary>
    /// Pulls the hero references from the game manager; InitScarf reads them again from
    /// gameManager.Hero when the scarf is built.
    /// </summary>
    void Start()
    {
        gameManager = twGameManager.GetGameManager();
        HeroPrefab = gameManager.HeroPrefab;
        hero = HeroPrefab.GetComponent<twHero>();
        HeroPosition = HeroPrefab.transform;
        GraphicalPosition = hero.ScarfGraphic;
        AvatorObject = hero.TouchGraphic;
    }

    private GameObject circleTutoPause;

    Hero m_hero;
    /// <summary>
    /// Setting this also points HeroPrefab and HeroPosition at the given object and looks up its
    /// child named "Avatar".
    /// </summary>
    public Hero character
    {
        get { return m_hero; }
        set
        {
            m_hero = value;
            HeroPrefab = m_hero.gameObject;
            HeroPosition = m_hero.transform;
            transGraphical = HeroPosition.FindChild("Avatar");
        }
    }

    void OnEnable()
    {
        _gEvent.OnTouchEnabled += OnTouchEnabled;
        _gEvent.OnScarfInitCompleted += OnScarfInitCompleted;
    }

    /// <summary>
    /// Clearing bScarfInited makes the next scarf-init event rebuild the scarf after the component
    /// is re-enabled.
    /// </summary>
    void OnDisable()
    {
        _gEvent.OnTouchEnabled -= OnTouchEnabled;
        _gEvent.OnScarfInitCompleted -= OnScarfInitCompleted;
        bScarfInited = false;
    }

    private bool touchEnabled = true;
    /// <summary>
    /// While false, FixedUpdate skips all finger handling and runs only the tutorial auto-move.
    /// </summary>
    private void OnTouchEnabled(bool bEnable)
    {
        touchEnabled = bEnable;
    }

    private void OnScarfInitCompleted()
    {
        InitScarf();
    }

    private GameObject HeroPrefab;
    private Transform HeroPosition;
    private Transform transGraphical;
    bool bScarfInited = false;
    /// <summary>
    /// Holds the hero offset already folded into ScarfOffset, so a rebuild swaps it instead of
    /// stacking it: base (0,1.45,0) plus (0,0.2,0) gives (0,1.65,0), and a later hero offset of
    /// (0,0.3,0) gives 1.65 + 0.3 − 0.2 = 1.75.
    /// </summary>
    private Vector3 appliedHeroScarfOffset = Vector3.zero;
    /// <summary>
    /// Runs its body once per enable cycle. A hero with more than one scarf renderer gets multi
    /// mode with a point list and offset per renderer; otherwise the single child LineRenderer and
    /// LastDragPoints are used.
    /// </summary>
    private void InitScarf()
    {
        if (!bScarfInited)
        {
            hero = twGameManager.GetGameManager().Hero;
            HeroPrefab = hero.gameObject;
            HeroPosition = hero.transform;
            GraphicalPosition = hero.ScarfGraphic;
            ScarfOffset += hero.vtScarfOffset - appliedHeroScarfOffset;
            appliedHeroScarfOffset = hero.vtScarfOffset;
            lsscarfRender = hero.lsScarfRenders;
            if (lsscarfRender != null && lsscarfRender.Count > 1)
            {
                bMultiScarf = true;

                // Both lists are cleared so a rebuild after re-enabling doesn't append a second
                // set of offsets or point lists.
                lsscarfoffset.Clear();
                 
                lsscarfpoints.Clear();

                TailLength = hero.MultiScarfLength;
                Vector3 tmpOffset = Vector3.zero;
                int iCount = lsscarfRender.Count;
                int i = 0;
                for (i = 0; i < iCount; i++)
                {
                    // The point lists are all created before the offsets loop, so index i lines up
                    // across lsscarfRender, lsscarfoffset and lsscarfpoints.
                    List<Vector3> lspoints = new List<Vector3>();

                    lsscarfpoints.Add(lspoints);
                }
                 
                for (i = 0; i < iCount; i++)
                {
                    // Each renderer's local position becomes its own extra offset from the shared
                    // anchor, which spreads the scarves apart.
                    tmpOffset = lsscarfRender[i].transform.localPosition;
                    lsscarfoffset.Add(tmpOffset);

                    lsscarfRender[i].sortingLayerName = "Avatar";
                    lsscarfRender[i].sortingOrder = 15;
                    lsscarfRender[i].SetVertexCount(TailLength + 1);

                    lsscarfRender[i].SetWidth(hero.fMultiStartWidth, hero.fMultiEndWidth);
                }
                 
                for (i = 0; i < iCount; i++)
                {
                    // Seeding one point gives ResetScarf a non-empty list to pad up to TailLength;
                    // the seed itself is overwritten there.
                    lsscarfpoints[i].Add(HeroPosition.position);

                    ResetScarf(i);
                }
            }
            else
            {
                bMultiScarf = false;

                TailLength = hero.SingleScarfLength;
                // Single mode takes the first LineRenderer found under the hero.
                scarfRenderer = HeroPrefab.GetComponentInChildren<LineRenderer>();
                scarfRenderer.sortingLayerName = "Avatar";
                scarfRenderer.sortingOrder = 15;
                scarfRenderer.SetVertexCount(TailLength + 1);

                scarfRenderer.SetWidth(hero.fSingleStartWidth, hero.fSingleEndWidth);

                // The list is emptied and seeded with one point before ResetScarf lays out the
                // resting column, just as in multi mode.
                LastDragPoints.Clear();
                LastDragPoints.Add(HeroPosition.position);

                ResetScarf();
            }

            bScarfInited = true;
        }
    }

    /// <summary>
    /// -1 means no finger currently owns the drag.
    /// </summary>
    int MainFingerID = -1;
    /// <summary>
    /// Reports whether the touch position hits any raycast target of the current EventSystem; it
    /// returns false when there is none.
    /// </summary>
    private bool bIsTouchUILayer(Touch t)
    {
        if (EventSystem.current == null)
        {
            return false;
        }

        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.pressPosition = t.position;
        eventData.position = t.position;

        List<RaycastResult> list = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, list);

        return list.Count > 0;
    }

    private float LastTouchTime = 0;
    private float LastTouchDelta = 0;

    private bool bMultiScarf = false;
    private List<LineRenderer> lsscarfRender = null;
    private List<Vector3> lsscarfoffset = new List<Vector3>();
    private List<List<Vector3>> lsscarfpoints = new List<List<Vector3>>();
    /// <summary>
    /// Runs at the fixed physics rate. It grabs, moves or releases the hero, clamps it to the
    /// visible vertical band, and counts idle time toward the automatic pause.
    /// </summary>
    void FixedUpdate()
    {
        if (Singleton<twUIManager>.Instance.CurrentCanvas != null && Singleton<twUIManager>.Instance.CurrentCanvas.CanvasTag == twUICanvasTag.HighScore)
        {
            return;
        }

        // Before touch is enabled or the scarf exists, only the level-1 tutorial path may move the
        // hero, and only until the player has grabbed it once.
        if (!touchEnabled || !bScarfInited)
        {
            if (gameManager != null)
            {
                if (!gameManager.adPlaying)
                {
                    if (gameManager.CurrentGameStatus != twGameManager.GameStatus.EndScore)
                    {
                        if (gameManager.CurrentGameStatus != twGameManager.GameStatus.Menu)
                        {
                            if (gameManager.CurrentGameStatus == twGameManager.GameStatus.Starting)
                            {
                                if (gameManager.CurrentLevel == 1)
                                {
                                    // tutoPlayed becomes true on the first grab, which ends the
                                    // auto-move for good.
                                    if (!tutoPlayed)
                                    {
                                        autoMoveHero();
                                        fingerDraggedStopTime = 0;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return;
        }

        if (gameManager != null)
        {
            if (!gameManager.adPlaying)
            {
                if (gameManager.CurrentGameStatus != twGameManager.GameStatus.EndScore)
                {
                    if (gameManager.CurrentGameStatus != twGameManager.GameStatus.Menu)
                    {
                        if (gameManager.CurrentGameStatus == twGameManager.GameStatus.Starting)
                        {
                            if (gameManager.CurrentLevel == 1)
                            {
                                if (!tutoPlayed)
                                {
                                    autoMoveHero();
                                    fingerDraggedStopTime = 0;
                                }
                            }
                        }
                        // Tick Finger timer only if the game is played , no hurt , no death
                        fingerDraggedStopTime += Time.fixedDeltaTime;
                        foreach (Touch t in InputHelper.GetTouches())
                        {
                            // A new grab is only considered when no drag is in progress; other
                            // fingers are ignored while one is dragging.
                            if (CurrentDragState == DragState.none)
                            {
                                if (MainFingerID == -1)
                                {
                                    // Let's find out if the finger position is near our ball
                                    Vector3 touchPosition = Camera.main.ScreenToWorldPoint(t.position);
                                    // Only x and y are compared, so the depth that
                                    // ScreenToWorldPoint returns has no effect on the grab test.
                                    if (Vector2.Distance(new Vector2(HeroPosition.position.x, HeroPosition.position.y), new Vector2(touchPosition.x, touchPosition.y)) < MinTouchDistance)
                                    {
                                        MainFingerID = t.fingerId;
                                        CurrentDragState = DragState.Dragged;

                                        // Grabbing during Starting or Paused resumes play; during
                                        // Playing the grab only takes control of the hero.
                                        if (gameManager.CurrentGameStatus == twGameManager.GameStatus.Starting ||
                                            gameManager.CurrentGameStatus == twGameManager.GameStatus.Paused)
                                        {
                                            tutoPlayed = true;
                                            StartDragging();
                                            fingerDraggedStopTime = 0;
                                        }
                                    }
                                }
                            }
                            else if (CurrentDragState == DragState.Dragged) // A finger is currently influencing the ball
                            {
                                if (t.fingerId == MainFingerID) // Only the finger which caused the dragging is able to move the ball
                                {
                                    fingerDraggedStopTime = 0;

                                    if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) // Stop dragging if the finger was lifted
                                    {
                                        CancelTouch();
                                    }
                                    else if (t.phase == TouchPhase.Moved || t.phase == TouchPhase.Stationary || t.phase == TouchPhase.Began)
                                    {
                                        // After StartDragging sets the status to Playing, this
                                        // check fails, so the resume logic runs once per pause.
                                        if (gameManager.CurrentGameStatus == twGameManager.GameStatus.Starting ||
                                            gameManager.CurrentGameStatus == twGameManager.GameStatus.Paused)
                                        {
                                            StartDragging();
                                            Debug.Log("StartDragging >>>>>2");
                                        }

                                        moveTowards(t.position, t.phase == TouchPhase.Moved);
                                        // Remembered as the previous screen sample that
                                        // moveTowardsByTouch measures its delta from.
                                        vtLastTouchPosition = t.position;

                                    }
                                }
                            }
                        }
                        //Cancelling drag if there is no finger dragging the ball or lifting the finger was not registered
                        if (fingerDraggedStopTime >= FingerReleaseStopDelay && CurrentDragState == DragState.Dragged)
                        {
                            // With a 0.02 s fixed step and the default 0.2 s delay, about ten
                            // steps without a report from the main finger release the drag.
                            CancelTouch();
                        }

                        // orthographicSize is half the view height, so the camera y ± (size −
                        // BorderHeight) forms the allowed band: camera y 10, size 5 and border 0.5
                        // give 5.5 to 14.5.
                        float size = Camera.main.orthographicSize;

                        if (gameManager.CurrentGameStatus != twGameManager.GameStatus.Paused)
                        {
                            // Hero've go the bottom of screen
                            if (HeroPosition.position.y < gameManager.ScrollingLevel.ScrollingCamera.transform.position.y - (size - BorderHeight))
                            {
                                // The graphic is snapped along with the hero so its lag can't
                                // leave it outside the band; z is forced to 0.
                                HeroPosition.position = new Vector3(HeroPosition.position.x, gameManager.ScrollingLevel.ScrollingCamera.transform.position.y - (size - BorderHeight), 0);
                                GraphicalPosition.transform.position = new Vector3(GraphicalPosition.transform.position.x, gameManager.ScrollingLevel.ScrollingCamera.transform.position.y - (size - BorderHeight), 0);
                            }
                        }

                        if (gameManager.CurrentGameStatus != twGameManager.GameStatus.Paused)
                        {
                            // Hero've go the top of screen
                            if (HeroPrefab.gameObject.transform.position.y > gameManager.ScrollingLevel.ScrollingCamera.transform.position.y + (size - BorderHeight))
                            {
                                HeroPosition.position = new Vector3(HeroPosition.position.x, gameManager.ScrollingLevel.ScrollingCamera.transform.position.y + (size - BorderHeight), 0);
                                GraphicalPosition.transform.position = new Vector3(GraphicalPosition.transform.position.x, gameManager.ScrollingLevel.ScrollingCamera.transform.position.y + (size - BorderHeight), 0);
                            }

                        }

                        // Counts only while Playing with no drag and below the limit. With
                        // TimerPause 0.15 and a 0.02 step, the pause fires on the 8th idle step
                        // (0.16).
                        if (gameManager.CurrentGameStatus == twGameManager.GameStatus.Playing && CurrentDragState != DragState.Dragged && currentPauseTimer < TimerPause)
                        {
                            //if drag has stopped, count the timer
                            currentPauseTimer += Time.fixedDeltaTime;

                            if (hero == null)
                            {
                                return;
                            }

                            // A dead hero never triggers the pause.
                            if (hero.CurrentHeroStatus != twHero.HeroStatus.Dead)
                            {
                                //if the timer is above the max time game should pause
                                if (currentPauseTimer >= TimerPause)
                                {
                                    // Capping the timer at the limit makes the outer condition
                                    // false, so the pause sequence runs once until movement resets
                                    // the timer.
                                    currentPauseTimer = TimerPause;
                                    gameManager.CurrentGameStatus = twGameManager.GameStatus.Paused;
                                    gameManager.StopScrolling();
                                    Singleton<twUIManager>.Instance.OnCanvasCmd(null, twUICmd.iShowPausingScreen);
                                    SoundManager.GetSoundManager().TransitionPause();
                                    AdsManager.Instance.ShowGeneralInterstitial(null, cpAdsMode.PauseScreen);
                                    // A hint marker is placed at this object's position;
                                    // StartDragging destroys it on resume.
                                    circleTutoPause = (GameObject)Instantiate(hero.circleClick);
                                    circleTutoPause.transform.position = this.transform.position;
                                    MagnetHelper magnetHelper = this.GetComponentInChildren<MagnetHelper>();
                                    if (magnetHelper != null)
                                    {
                                        magnetHelper.HideFeedback();
                                    }
                                }
                            }
                        }

                    }
                }
            }
        }
    }

    void CancelTouch()
    {
        StopDragging();
    }


    /// <summary>
    /// Multiplier applied only to the relative drag delta in moveTowardsByTouch.
    /// </summary>
    [Range(0, 10)]
    public float fSpeedScale = 1.0f;

    public float LongTimedelta = 4.0f;
    public float ShortTimedelta = 2.0f;

    /// <summary>
    /// Hero position after the last relative move, used as the start of the debug line.
    /// </summary>
    private Vector3 vtLastTransPosition = Vector3.zero;
    private Vector3 vtscale = Vector3.zero;
    /// <summary>
    /// Vector2.zero is treated as "no previous sample" by moveTowardsByTouch.
    /// </summary>
    private Vector2 vtLastTouchPosition = Vector2.zero;

    Vector3 vtNewPos = Vector3.zero;

    /// <summary>
    /// Steers the hero along a figure-eight around the screen centre: x swings by a quarter of the
    /// width on a cosine, and y swings by a fifteenth of the height at twice the frequency. At the
    /// start both terms are 0, so a 1080-wide screen begins at x 540.
    /// </summary>
    public void autoMoveHero()
    {
        // startingTime 0 means the tutorial hasn't begun; the first call records the time and
        // shows the tutorial tip.
        if (startingTime == 0)
        {
            startingTime = Time.time;
            gameManager.Hero.createTutorialTip();
        }

        if (startingTime == 0)
        {
            startingTime = Time.time;
            gameManager.Hero.createTutorialTip();
        }

        Vector2 screenPos = new Vector2(
           Screen.width / 2 + (Screen.width / 4) * Mathf.Cos((Time.time - startingTime) / PERIOD + Mathf.PI / 2),
           Screen.height / 2 + (Screen.height / 15) * Mathf.Sin(2 * (Time.time - startingTime) / PERIOD + Mathf.PI)
        );
        // The path point is fed through the same absolute follow that a finger uses.
        moveTowards(screenPos, false);
    }

    /// <summary>
    /// Moves the hero relatively, by the world-space delta between the previous and the current
    /// touch, scaled by fSpeedScale and clamped to the GameCamera borders. It never updates
    /// vtLastTouchPosition itself.
    /// </summary>
    public void moveTowardsByTouch(Vector2 screenPosition, bool fingerMoved)
    {
        currentPauseTimer = 0;
        Vector3 vtDir = Vector3.zero;
        // With no previous sample, the current point becomes the previous one, so the first call
        // takes the no-movement branch.
        if (vtLastTouchPosition == Vector2.zero)
        {
            vtLastTouchPosition = screenPosition;
            LastTouchTime = Time.time;
        }

        // An exact match means the finger didn't move, so the hero only rises by one fixed step of
        // scroll speed to keep pace with the level.
        if (screenPosition == vtLastTouchPosition)
        {
            vtDir = Vector3.zero;
            vtDir.y = twGameManager.GetGameManager().ScrollingLevel.ScrollingSpeed * Time.fixedDeltaTime;
            HeroPosition.position += vtDir;

            vtLastTransPosition = HeroPosition.position;
        }
        else
        {
            Vector3 fromPosition = Vector3.zero;

            Vector3 toPositionWorld = Vector3.zero;

            Vector3 fromPositionWorld = Vector3.zero;

            Vector3 toPosition = new Vector3(screenPosition.x, screenPosition.y, 0);

            fromPosition.x = vtLastTouchPosition.x;
            fromPosition.y = vtLastTouchPosition.y;
            fromPosition.z = 0;

            // Both points are converted at the same depth, so their difference is the drag
            // distance in world units; z is then dropped.
            toPositionWorld = Camera.main.ScreenToWorldPoint(toPosition);
            fromPositionWorld = Camera.main.ScreenToWorldPoint(fromPosition);
            Debug.DrawLine(fromPositionWorld, toPositionWorld, Color.yellow, 100);

            vtDir = toPositionWorld - fromPositionWorld;
            vtDir.z = 0;
            vtDir *= fSpeedScale;
            vtDir += HeroPosition.position;

            // A moving finger also gets the scroll advance, so the hero doesn't drift down the
            // screen while dragging.
            if (fingerMoved)
            {
                vtDir.y += twGameManager.GetGameManager().ScrollingLevel.ScrollingSpeed * Time.fixedDeltaTime;
            }

            GameCamera.viewPortStru viewpos = Camera.main.gameObject.GetComponent<GameCamera>().ViewPortParam;

            vtDir.x = Mathf.Clamp(vtDir.x, viewpos.leftborder, viewpos.rightborder);
            vtDir.y = Mathf.Clamp(vtDir.y, viewpos.bottomborder, viewpos.topborder);
            HeroPosition.position = vtDir;
            Debug.DrawLine(vtLastTransPosition, HeroPosition.position, Color.green, 100);

            vtLastTransPosition = HeroPosition.position;
        }
    }

    /// <summary>
    /// Absolute follow: the screen point becomes a world target with x clamped to the playfield,
    /// and the hero closes 25% of the gap when farther than RangeLongDash, else 50%. From (0,0), a
    /// target of (4,0) with range 2 gives (1,0), while (1,0) gives (0.5,0). The y value is left to
    /// FixedUpdate's band clamp.
    /// </summary>
    public void moveTowards(Vector2 screenPosition, bool fingerMoved)
    {
        // Every move, including the tutorial path, restarts the idle countdown to the pause.
        currentPauseTimer = 0;
        Vector3 pos = Camera.main.ScreenToWorldPoint(screenPosition);

         Vector2 currentPosition = new Vector2(Mathf.Clamp(pos.x, -PlayFieldWidth / 2.0f, PlayFieldWidth / 2.0f), pos.y); 
        // Getting the hero and graphic position as Vector2
        Vector2 oldPosition = new Vector2(HeroPosition.position.x, HeroPosition.position.y);
        Vector2 oldPositionGraphic = new Vector2(GraphicalPosition.transform.position.x, GraphicalPosition.transform.position.y);

        // Let's calculate the target position for the hero
        Vector2 targetPosition;
        if (Vector2.Distance(oldPosition, currentPosition) > RangeLongDash)
        {
            targetPosition = Vector2.Lerp(oldPosition, currentPosition, 0.25f);
        }
        else
        {
            targetPosition = Vector2.Lerp(oldPosition, currentPosition, 0.5f);
        }

        // Calculating the graphic position within the target hero position using the DragDelayCoeff
        Vector2 targetPositionGraphic = Vector2.Lerp(oldPositionGraphic, targetPosition, 1.0f / DragDelayCoeff);

        // Applying the calculating position to the hero and graphic objects
        HeroPosition.position = new Vector3(targetPosition.x, targetPosition.y, 0);
        GraphicalPosition.transform.position = new Vector3(targetPositionGraphic.x, targetPositionGraphic.y, 0);
    }

    /// <summary>
    /// Per frame, the graphic eases toward the hero, and each scarf gets a new head point once its
    /// anchor has moved more than DistanceLastDragPoint from the newest point. Each list is trimmed
    /// to TailLength by dropping its oldest point.
    /// </summary>
    public void Update()
    {
        if (!bScarfInited)
        {
            return;
        }

        // Update of the scarf will be not in FixedUpdate to fasten the visual calculation of the scarf during (when using faster drag)

        if (bMultiScarf)
        {
            // Calculating the new graphic position of the hero
            GraphicalPosition.transform.position = Vector3.Lerp(GraphicalPosition.transform.position, HeroPosition.position, 1.0f / DragDelayCoeff);

            int iCount = lsscarfRender.Count;
            for (int i = 0; i < iCount; i++)
            {
                // If the last element of the Queue is still near the graphic object of the hero, we are waiting until the Queue element is far enough to be inserted to the queue
                if (Vector2.Distance(new Vector2(GraphicalPosition.transform.position.x + ScarfOffset.x + lsscarfoffset[i].x, GraphicalPosition.transform.position.y + ScarfOffset.y + lsscarfoffset[i].y), new Vector2(lsscarfpoints[i][0].x, lsscarfpoints[i][0].y)) > DistanceLastDragPoint)
                {
                    lsscarfpoints[i].Insert(0, GraphicalPosition.transform.position + ScarfOffset + lsscarfoffset[i]);
                    if (lsscarfpoints[i].Count > TailLength)
                    {
                        lsscarfpoints[i].RemoveAt(lsscarfpoints[i].Count - 1);
                    }
                }

                //Last point of the scarf are always moved to the first point, to enhance the scarf drawing if the last point is still to far away from the hero
                if (lsscarfpoints[i].Count > 1)
                {
                    // Each frame closes half the gap between the last two points, so after three
                    // still frames only an eighth of it remains.
                    lsscarfpoints[i][lsscarfpoints[i].Count - 1] = Vector3.Lerp(lsscarfpoints[i][lsscarfpoints[i].Count - 1], lsscarfpoints[i][lsscarfpoints[i].Count - 2], 0.5f);
                }

                // The position of the first point of the scarf is always the position of the graphic object of the hero (to avoid bugs between objects and visualization)
                lsscarfRender[i].SetPosition(0, GraphicalPosition.transform.position + ScarfOffset + lsscarfoffset[i]);

                // Passing the scarf points to the LineRenderer of the scarf
                for (int j = 0; j < lsscarfpoints[i].Count; j++)
                {
                    lsscarfRender[i].SetPosition(j + 1, lsscarfpoints[i][j]);
                }
            }
        }
        else
        {
            // Calculating the new graphic position of the hero
            GraphicalPosition.transform.position = Vector3.Lerp(GraphicalPosition.transform.position, HeroPosition.position, 1.0f / DragDelayCoeff);

            // If the last element of the Queue is still near the graphic object of the hero, we are waiting until the Queue element is far enough to be inserted to the queue
            if (Vector2.Distance(new Vector2(GraphicalPosition.transform.position.x + ScarfOffset.x, GraphicalPosition.transform.position.y + ScarfOffset.y), new Vector2(LastDragPoints[0].x, LastDragPoints[0].y)) > DistanceLastDragPoint)
            {
                LastDragPoints.Insert(0, GraphicalPosition.transform.position + ScarfOffset);
                if (LastDragPoints.Count > TailLength)
                {
                    LastDragPoints.RemoveAt(LastDragPoints.Count - 1);
                }
            }

            //Last point of the scarf are always moved to the first point, to enhance the scarf drawing if the last point is still to far away from the hero
            if (LastDragPoints.Count > 1)
            {
                LastDragPoints[LastDragPoints.Count - 1] = Vector3.Lerp(LastDragPoints[LastDragPoints.Count - 1], LastDragPoints[LastDragPoints.Count - 2], 0.5f);
            }

            // The position of the first point of the scarf is always the position of the graphic object of the hero (to avoid bugs between objects and visualization)
            scarfRenderer.SetPosition(0, GraphicalPosition.transform.position + ScarfOffset);

            // Passing the scarf points to the LineRenderer of the scarf
            for (int i = 0; i < LastDragPoints.Count; i++)
            {
                scarfRenderer.SetPosition(i + 1, LastDragPoints[i]);
            }
        }
    }

    /// <summary>
    /// Only releases the finger and leaves the game status alone, so the idle countdown starts on
    /// the next fixed step.
    /// </summary>
    void StopDragging() //Stop dragging
    {
        MainFingerID = -1;
        CurrentDragState = DragState.none;
    }

    /// <summary>
    /// Resumes the game. It refreshes and restarts scrolling, sets Playing, clears the pause timer
    /// and hint, shows the magnet feedback, and revives a dead hero. It also returns the UI to the
    /// game HUD, restores normal sound, and reapplies the hurt animation if needed.
    /// </summary>
    void StartDragging()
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
            if (this.GetComponentInChildren<MagnetHelper>() != null)
            {
                this.GetComponentInChildren<MagnetHelper>().ShowFeedback();
            }

            if (hero.CurrentHeroStatus == twHero.HeroStatus.Dead)
            {
                hero.EndHeroRebirth();
            }

            Singleton<twUIManager>.Instance.OnCanvasCmd(null, twUICmd.iBackToGameHud);

            Singleton<twUIManager>.Instance.CallCavasAction(twUICanvasTag.Pausing, "Resume", true);

            SoundManager.GetSoundManager().TransitionNormal();

            if (hero.CurrentHeroStatus == twHero.HeroStatus.Hurt)
            {
                // The hurt flag and full weight on animator layer 1 are reapplied so a hurt hero
                // keeps that look after resuming.
                AvatorObject.GetComponentInChildren<Animator>().SetBool("hurt", true);
                AvatorObject.GetComponentInChildren<Animator>().SetLayerWeight(1, 1.0f);
            }
            hero.RemoveMainMagic();
            hero.RemoveMainMagicCanvas();
        }
    }

    //When starting the level, reset scarf points to hero start position
    public void ResetScarf(int iIndex)
    {
        // Only multi mode is handled. The list is padded to TailLength, then laid out as a
        // vertical column hanging below the anchor; with TailLength 20, point 0 sits 20 units
        // below and point 19 sits 1 unit below. ScarfOffset is not added here.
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
    /// Pads LastDragPoints to TailLength and lays it out as the same column below the graphic, e.g.
    /// from 20 units down to 1 unit down for a length of 20, without ScarfOffset.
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
