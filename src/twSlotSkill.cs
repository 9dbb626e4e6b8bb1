/*
 * Holds a bound skill item with its icon, timer and cooldown UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class twSlotSkill : MonoBehaviour {
    public twBindSkillItem Item;
    public Image Icon;
    public Text Timer;
    public GameObject PanelTimer;
    public Image CoolDown;
}
