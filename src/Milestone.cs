/*
 * Labels a distance marker with its height. On the hero's first contact it plays its animation and
 * a sound and shows a floating score equal to the type's distance asset times CurrentUnivers.
 */
using UnityEngine;

public class Milestone : MonoBehaviour {

    public enum MilestoneType { Milestone100, Milestone500}
    public MilestoneType CurrentMilestoneType;

    public TextMesh text;

    private bool reached = false;
	// Use this for initialization
	void Start () {

	    if(text != null)
        {
            // The height is rounded down to a hundred, and longer labels get smaller text. For
            // example, y 1234.5 shows "1200" at size 0.54 - 0.07 × 4 = 0.26.
            text.text = ((int)(Mathf.Floor(transform.position.y / 100) * 100)).ToString();
            text.characterSize = 0.54f - (0.07f * text.text.Length);
        }
	
	}
	
	void OnTriggerEnter2D(Collider2D col)
    {
        if (!reached && col.GetComponent<twHero>() != null)
        {
            if(GetComponentInChildren<Animator>() != null)
            {
                GetComponentInChildren<Animator>().Play("Level_Distance_Reached");
            }
            // Set before scoring so that later contacts are ignored.
            reached = true;

            ScoreManager manager = ScoreManager.GetScoreManager();
            float MilestoneAmount = 0;
            if (CurrentMilestoneType == MilestoneType.Milestone100)
            {
                MilestoneAmount = manager.AssetDistance100 * manager.CurrentUnivers;
                SoundManager.GetSoundManager().PlayDistance();
            } else if (CurrentMilestoneType == MilestoneType.Milestone500)
            {
                MilestoneAmount = manager.AssetDistance500 * manager.CurrentUnivers;
                SoundManager.GetSoundManager().PlayDistance500();
            }
            

            // The feedback is spawned off-screen, then attached to the marker position, and the
            // amount is floored to an int.
            PoolObject feedback = PoolManager.GetPoolManager().ScoreUIFeedback.CallObject(Vector3.one * -100);
            feedback.GetComponent<QuickTextFeedback>().setValue(Mathf.FloorToInt(MilestoneAmount));
            feedback.GetComponent<QuickTextFeedback>().attachTo(transform.position);
        }
    }
}
