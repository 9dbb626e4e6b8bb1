/*
 * The older UI's popups. A popup with one button is shown by the current UI's tips dialog
 * (twUIManager.ShowTips); its icon is the sprite of that name in the SpriteContainer. The callback,
 * if any, gets GoYes when the button closes the popup.
 */
using UnityEngine;
using System;

public class UIPopupManager : MonoBehaviour
{
	public static UIPopupManager Instance = null;

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
			if (transform.parent == null)
			{
				DontDestroyOnLoad(gameObject);
			}
		}
		else
		{
			Destroy(this);
		}
	}

	public void ShowButtonPopUp(string title, string description, bool showIcon, Sprite icon, string buttonText, Action<CloseMethod> callback)
	{
		Singleton<twUIManager>.Instance.ShowTips(null, true, title, description, showIcon && icon != null, icon != null ? icon.name : string.Empty, true, buttonText, () =>
		{
			if (callback != null)
			{
				callback(CloseMethod.GoYes);
			}
		});
	}
}
