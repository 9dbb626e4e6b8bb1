/*
 * Declares a private hi-res shot flag and a public size multiplier that defaults to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class TakeScreenShot : MonoBehaviour
{
    private bool takeHiResShot;
    public int sizeMultiplier = 1;
}
