/*
 * Holds an item and the UI parts showing its icon, timer and multiplier.
 */
using UnityEngine;
using UnityEngine.UI;

public class twSlotItem : MonoBehaviour {
    public twItems Item;
    public Image Icon;
    public Text Timer;
    public GameObject PanelTimer;

    public GameObject PanelMultiplier;
    public Text Multiplier;
}
