/*
 * Holds Inspector-assigned buttons and texts for one default daily-task row, plus a strIndex
 * string hidden from the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyTasksDefaultItem : MonoBehaviour
{
    public Button videoBtn;

    public Button videoBtn_android;
    public Button videoBtn_Tutorial;


    public Text content;

    public Text Tile;

    [HideInInspector]
    public string strIndex;
}
