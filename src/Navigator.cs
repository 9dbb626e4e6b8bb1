/*
 * Moves an object along a NavigationPath by letting the path turn its progress into a position. In
 * the editor, Update keeps finding the path through the parent chain and snaps the object onto it
 * unless ManualPosition is set. In play, Start takes the shared move speed, and FixedUpdate places
 * the object on every physics step while the game is Playing. At the end of the path, progress
 * goes back to 0 and the path decides what happens next.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Navigator : MonoBehaviour
{
    public NavigationPath NavigationPath;
    public NavigatorDirection CurrentNavigatorDirection;

    [Range(0, 1)]
    public float InitialProgress;

    protected APathPart currentPathPart;
    public APathPart CurrentPathPart { get { return currentPathPart; } set { currentPathPart = value; } }

    protected bool initialProgressRead = false;
    /// <summary>
    /// This flag is read once: the first read returns false, and every read sets it, so all later
    /// reads return true.
    /// </summary>
    public bool InitialProgressRead { get { bool tmp = initialProgressRead; initialProgressRead = true; return tmp; } }

    [Range(0, 1)]
    [SerializeField]
    protected float currentProgress;

    public float CurrentProgress { get { return currentProgress; } set { currentProgress = value; } }

    [Tooltip("Editor only - Set to true to disable the automatic positioning of an object")]
    public bool ManualPosition = false;

    protected Transform tr;

    public float MoveSpeed = 2;

    void Start()
    {
        tr = transform;
        if (Application.isPlaying)
        {
            // Parks the object away from its scene position until FixedUpdate places it on the
            // path.
            transform.position = new Vector3(-100, -100, 0);
			// NavigatorManager's Start must run first, because its singleton is only set there.
			MoveSpeed = NavigatorManager.GetNavigatorManager().CurrentMoveSpeed;
            if (NavigationPath == null && GetComponentInParent<NavigationPath>() != null)
            {
                NavigationPath = GetComponentInParent<NavigationPath>();

                // especially for skeleton group he is dad but its THE USED PATH so we have to pick the mom
                if (GetComponent<NavigationPath>() != null)
                    NavigationPath = transform.parent.GetComponentInParent<NavigationPath>();
            }
        }
        else
        {
            currentProgress = InitialProgress;
        }
    }

    public enum NavigatorDirection
    {
        Forward, Backward
    }

    public virtual void FixedUpdate()
    {
        if (NavigationPath != null)
        {
            if (twGameManager.GetGameManager().CurrentGameStatus == twGameManager.GameStatus.Playing)
            {
                // Nothing in this method sets the flag, so progress is reset to InitialProgress on
                // every step until something reads InitialProgressRead.
                if (!initialProgressRead)
                {
                    currentProgress = InitialProgress;
                }

                tr.position = NavigationPath.GetNavigatorPosition(this);
            }
        }
        else
        {
            Debug.Log("Navigator.FixedUpdate - No NavigationPath found - Object name " + name);
        }
    }

    public void Update()
    {
        if (!Application.isPlaying)
        {
            if (GetComponentInParent<NavigationPath>() != null)
            {
                NavigationPath = GetComponentInParent<NavigationPath>();
                // GetComponentInParent also checks this object itself, so when the object carries
                // its own path, the search starts again from its parent.
                if (GetComponent<NavigationPath>() != null)
                    NavigationPath = tr.parent.GetComponentInParent<NavigationPath>();
            }
            if (!ManualPosition && NavigationPath != null)
                tr.position = NavigationPath.GetNavigatorPosition(this);
        }
    }

    public void EndOfPathReached()
    {
        currentProgress = 0;

        NavigationPath.EndOfPathReached(this);
    }
}
