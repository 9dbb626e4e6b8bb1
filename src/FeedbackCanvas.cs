/*
 * The popup a castle shop shows when an item is bought: the item's name and picture.
 */
using UnityEngine;
using UnityEngine.UI;

public class FeedbackCanvas : MonoBehaviour
{
	public Image Image;
	public Text itemName;
}
