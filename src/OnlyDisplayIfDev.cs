/*
 * Hides this object's Canvas as soon as it wakes.
 */
using UnityEngine;

public class OnlyDisplayIfDev : MonoBehaviour {

    private void Awake()
    {
        GetComponent<Canvas>().enabled = false;
    }

}
