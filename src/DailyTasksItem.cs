/*
 * Holds Inspector-assigned texts, images and buttons for one daily-task row, along with a
 * DailyTasksRecord field that is hidden from the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyTasksItem : MonoBehaviour
{
    public Text txtDescription;

    public Text txtName;

    public Text txtAward_Crycstal;

    public Text txtAward_Diamond;

    public Text txtAward_Stone;

    /// <summary>
    /// 步骤1
    /// </summary>
    public Image imageTask1;

    public Image grade;

    public Image imggrade1;

    public Image imggrade2;

    public Image imggrade3;

    public Image imggrade4;

    public Image imggrade5;

    public Text reward_txt1;

    public Text reward_txt2;

    public Image reward_Image1;

    public Image reward_Image2;

    public Button btnUpdateTask;

    public Button btnUpdateTask_android;


    /// <summary>
    /// This field is public but hidden from the Inspector, so it cannot be set by hand in the
    /// editor.
    /// </summary>
    [HideInInspector]
    public DailyTasksRecord item;
}
