/*
 * The older in-game jauge HUD: one slot per equipped item, with the time left of a duration item
 * (twUICanvasInGameHud is the current one).
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIJauge : MonoBehaviour
{
	[System.Serializable]
	public class ItemSlot
	{
		public Items Item;
		public GameObject PanelTimer;
		public Text Timer;
	}

	public List<ItemSlot> Slots = new List<ItemSlot>();

	/// <summary>
	/// Shows the item's time left, rounded up, in its slot: 12.3 seconds shows "13".
	/// </summary>
	public void UpdateItemTimer(DurationItem durationItem)
	{
		foreach (ItemSlot slot in Slots)
		{
			if (durationItem.Equals(slot.Item))
			{
				slot.PanelTimer.SetActive(true);
				slot.Timer.text = Mathf.CeilToInt(durationItem.TimeLeft).ToString();
				break;
			}
		}
	}
}
