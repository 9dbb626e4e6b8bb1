/*
 * Contract for path segments: report a navigator's position, and add it (optionally at a progress)
 * or remove it.
 */
using UnityEngine;

public abstract class APathPart : MonoBehaviour {

    public abstract Vector3 UpdateNavigatorPosition(Navigator nav);

    public abstract void AddNavigatorToPath(Navigator nav);
    public abstract void AddNavigatorToPath(Navigator nav, float progress);

    public abstract void RemoveNavigatorToPath(Navigator nav);

}
