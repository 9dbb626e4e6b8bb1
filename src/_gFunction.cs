using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The game's shared helpers.
/// </summary>
public static class _gFunction
{
	// true when both dates fall on the same calendar day
	public static bool isSameDay(DateTime dateBegin, DateTime dateEnd)
	{
		return dateBegin.Year == dateEnd.Year && dateBegin.Month == dateEnd.Month && dateBegin.Day == dateEnd.Day;
	}

	// the UI position (on the plane of the UI root, through the UI camera) of a point of the game's world seen by Camera.main
	public static Vector3 WorldposToUGUIPos(Vector3 worldpos)
	{
		twUIManager uimanager = Singleton<twUIManager>.Instance;
		Camera uicamera = uimanager.UICamera;
		Vector3 viewportpos = Camera.main.WorldToViewportPoint(worldpos);
		viewportpos.z = uimanager.transform.position.z - uicamera.transform.position.z;
		return uicamera.ViewportToWorldPoint(viewportpos);
	}

	// gives dest the layout of src
	public static void CloneRectTransform(RectTransform src, RectTransform dest)
	{
		dest.anchorMin = src.anchorMin;
		dest.anchorMax = src.anchorMax;
		dest.pivot = src.pivot;
		dest.sizeDelta = src.sizeDelta;
		dest.anchoredPosition3D = src.anchoredPosition3D;
		dest.localRotation = src.localRotation;
		dest.localScale = src.localScale;
	}

	// value rounded to the given number of decimals
	public static float FloatToInt(float value, int digits)
	{
		return (float)Math.Round(value, digits, MidpointRounding.AwayFromZero);
	}

	// the number written in a data cell; an empty cell is 0
	public static float GetStringFloat(string value)
	{
		if (string.IsNullOrEmpty(value))
			return 0f;
		return float.Parse(value, CultureInfo.InvariantCulture);
	}
}
