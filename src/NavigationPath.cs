/*
 * Chains the APathPart components of one object into a route and hands navigators from part to
 * part. A navigator calls GetNavigatorPosition for its position: the first call attaches it to the
 * first part, and later calls delegate to its current part. EndOfPathReached, called when a
 * navigator finishes its current part, detaches it and attaches it to the neighbouring part in its
 * direction. At either end of the list it wraps (Loop), reverses (PingPong) or leaves the
 * navigator on that part (Once).
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class NavigationPath : MonoBehaviour {

    [SerializeField]
    private List<APathPart> pathParts = new List<APathPart>();

    public enum NavigationMode { Once, PingPong, Loop }
    public NavigationMode CurrentNavigationMode = NavigationMode.PingPong;

    public void Update()
    {
        // In the editor the list is rebuilt every frame from the attached components, so route
        // order follows component order. In play mode the serialized list is used as is.
        if (!Application.isPlaying)
        {
            pathParts.Clear();
            pathParts.AddRange(GetComponents<APathPart>());
        }
    }

	public Vector3 GetNavigatorPosition(Navigator nav)
    {
        if(pathParts.Count!=0)
        {
            // The first time :
            if(nav.CurrentPathPart==null)
            {
                nav.CurrentPathPart = pathParts[0];
                // InitialProgress is passed only while InitialProgressRead is false; otherwise the
                // part's own default start is used.
                if (!nav.InitialProgressRead)
                {
                    pathParts[0].AddNavigatorToPath(nav, nav.InitialProgress);
                }
                else
                {
                    pathParts[0].AddNavigatorToPath(nav);
                }
            }
            

            return nav.CurrentPathPart.UpdateNavigatorPosition(nav);
        }
        // Reached only with an empty part list; the navigator gets the origin.
        Debug.LogWarning("NavigationPath.GetNavigatorPosition - No path parts found ! " + name);
        return Vector3.zero;
    }

    public void EndOfPathReached(Navigator nav)
    {
        if (nav.CurrentNavigatorDirection == Navigator.NavigatorDirection.Forward)
        {
            // Finds the index of the current part. If the part is not in this path, nothing
            // changes. Once mode has no branch below, so on the last part the navigator stays
            // attached there.
            for (int i = 0; i < pathParts.Count; i++)
            {
                if (nav.CurrentPathPart == pathParts[i])
                {
                    if (i < pathParts.Count - 1)
                    {
                        pathParts[i].RemoveNavigatorToPath(nav);
                        nav.CurrentPathPart = pathParts[i + 1];
                        // The current progress value is passed unchanged to the next part.
                        nav.CurrentPathPart.AddNavigatorToPath(nav,nav.CurrentProgress);
                    }
                    else if (CurrentNavigationMode == NavigationMode.Loop)
                    {
                        nav.CurrentPathPart.RemoveNavigatorToPath(nav);
                        nav.CurrentPathPart = pathParts[0];
                        nav.CurrentPathPart.AddNavigatorToPath(nav, nav.CurrentProgress);
                    }
                    else if (CurrentNavigationMode == NavigationMode.PingPong)
                    {
                        nav.CurrentPathPart.RemoveNavigatorToPath(nav);
                        nav.CurrentNavigatorDirection = Navigator.NavigatorDirection.Backward;
                        // Reversal at the last part re-adds the navigator to the same part at
                        // progress 1, now heading backward.
                        nav.CurrentProgress = 1;
                        nav.CurrentPathPart.AddNavigatorToPath(nav, 1);
                    }
                    break;
                }
            }
        }
        else if(nav.CurrentNavigatorDirection == Navigator.NavigatorDirection.Backward)
        {
            for (int i = 0; i < pathParts.Count; i++)
            {
                if (nav.CurrentPathPart == pathParts[i])
                {
                    if (i > 0)
                    {
                        pathParts[i].RemoveNavigatorToPath(nav);
                        // Moving backward enters the previous part at progress 1, so its walk
                        // starts from that end.
                        nav.CurrentProgress = 1;
                        nav.CurrentPathPart = pathParts[i - 1];
                        nav.CurrentPathPart.AddNavigatorToPath(nav, nav.CurrentProgress);
                    }
                    else if (CurrentNavigationMode == NavigationMode.Loop)
                    {
                        nav.CurrentPathPart.RemoveNavigatorToPath(nav);
                        // Looping backward wraps from the first part to the last, again at
                        // progress 1.
                        nav.CurrentPathPart = pathParts[pathParts.Count-1];
                        nav.CurrentProgress = 1;
                        pathParts[pathParts.Count-1].AddNavigatorToPath(nav, nav.CurrentProgress);
                    }
                    else if (CurrentNavigationMode == NavigationMode.PingPong)
                    {
                        nav.CurrentPathPart.RemoveNavigatorToPath(nav);
                        nav.CurrentNavigatorDirection = Navigator.NavigatorDirection.Forward;
                        // Reversal at the first part mirrors the forward case: same part, progress
                        // 0, heading forward again.
                        nav.CurrentProgress = 0;
                        nav.CurrentPathPart.AddNavigatorToPath(nav, 0);
                    }
                    break;
                }
            }
        }


    }
}
