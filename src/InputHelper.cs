using UnityEngine;

/// <summary>
/// The touches the game reads each frame.
/// </summary>
public static class InputHelper
{
	public static Touch[] GetTouches()
	{
		return Input.touches;
	}
}
