/*
 * The rewarded-video button of the older menus. While its reward's coin animation plays, the title
 * screen may not open.
 */
using UnityEngine;

public class IncentivizedAdButton : MonoBehaviour
{
	public static bool IsCoinAnimationPlaying = false;
}
