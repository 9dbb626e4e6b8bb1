/*
 * Moves this transform upward at ScrollingSpeed units per second unless ScrollStoped is set, and
 * on each scrolling frame recomputes the world rectangle seen through Camera.main, which tile code
 * reads through LevelManager. Once objectiveChanged is raised, it also eases the main camera's
 * orthographic size toward sizeObjective at RecoilSpeed.
 */
using UnityEngine;
[RequireComponent(typeof(Camera))]
public class LevelCamera : MonoBehaviour {

    private Camera mainCamera;
    private float sizeObjective;
    private bool objectiveChanged;
    private bool m_bscrollstoped = false;
    public struct viewPortStru
    {
        public float leftborder;
        public float rightborder;
        public float bottomborder;
        public float topborder;
        public float width;
        public float height;
    }

    viewPortStru viewport = new viewPortStru();
    Vector3 vtNewPos = Vector3.zero;
    public float MaxSize = 20f;
    public float MinSize = 10f;
    public float RecoilSpeed = 2f;
    public float RecoilHitSpeed = 4f;
    public float CoeffRecoil = 1f;
    float m_fscrollingspeed = 1.5f;
    Vector3 cornerPos = Vector3.zero;

    public float SizeObjective
    {
        get { return sizeObjective; }
    }
    public viewPortStru ViewPortParam
    {
        get { return viewport; }
    }

    public float ScrollingSpeed
    {
        get { return m_fscrollingspeed; }
        set { m_fscrollingspeed = value; }
    }
    public bool ScrollStoped
    {
        get { return m_bscrollstoped; }
        set { m_bscrollstoped = value; }
    }

    public Vector3 CurrentPos
    {
        get { return transform.position; }
    }
    void Awake()
    {
        GetScreenViewPort();
    }
    void Start()
    {
        if(mainCamera == null)
        {
            mainCamera = Camera.main;

            mainCamera.orthographic = true;
        }

    }

    /// <summary>
    /// Projects viewport corner (1,1) at the camera's depth to get the top-right world point, then
    /// mirrors it about the camera position for left and bottom. Example: camera at (0,5,-10) with
    /// corner (3,10) gives left -3, right 3, bottom 0, top 10, width 6 and height 10.
    /// </summary>
    void GetScreenViewPort()
    {
        Vector3 vtPos = Vector3.zero; 
        vtPos.x = 1f;
        vtPos.y = 1f;
        vtPos.z = Mathf.Abs((-Camera.main.transform.position.z));

        cornerPos = Camera.main.ViewportToWorldPoint(vtPos);

        viewport.leftborder = Camera.main.transform.position.x - (cornerPos.x - Camera.main.transform.position.x);
        viewport.rightborder = cornerPos.x;
        viewport.topborder = cornerPos.y;
        viewport.bottomborder = Camera.main.transform.position.y - (cornerPos.y - Camera.main.transform.position.y);
        viewport.width = viewport.rightborder - viewport.leftborder;
        viewport.height = viewport.topborder - viewport.bottomborder;
    }

    void Update()
    {

        if(!m_bscrollstoped)
        {
            // Measured before this frame's move, so the borders trail the scroll by one frame.
            GetScreenViewPort();

            vtNewPos = this.transform.position;
            vtNewPos.y = vtNewPos.y + m_fscrollingspeed * Time.deltaTime;
            this.transform.position = vtNewPos;
        }


        if (objectiveChanged)
        {
            // MoveTowards never overshoots, so the exact equality test below is eventually met and
            // clears the flag.
            mainCamera.orthographicSize = Mathf.MoveTowards(mainCamera.orthographicSize, sizeObjective, RecoilSpeed * Time.deltaTime);
            if(mainCamera.orthographicSize == sizeObjective)
            {
                objectiveChanged = false;
            }
        }

    }

    /// <summary>
    /// Runs Start first when called before Start, so Update's size easing has a camera to act on.
    /// </summary>
    public void SizeChangedIncrement(float fspeed, float fbase )
    {
        if(mainCamera == null)
        {
            Start();
        }
        sizeObjective = Mathf.Clamp(fbase + fspeed * CoeffRecoil, MinSize, MaxSize);
        objectiveChanged = true;
    }

    public void ChangeRecoilSpeed(float recoilSpeed)
    {
        RecoilSpeed = recoilSpeed;
    }
       

}
