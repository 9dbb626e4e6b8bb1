/*
 * Turns touch mode off while this object is enabled and back on when it is disabled.
 */
using UnityEngine;

public class twUIBackgroundImage : MonoBehaviour {

	// Use this for initialization
    void OnEnable()
    {
        _gEvent.ChangeTouchModeEnabled(false);
    }

    void OnDisable()
    {
        _gEvent.ChangeTouchModeEnabled(true);
    }
}
