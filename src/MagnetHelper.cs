/*
 * While the game is playing, pulls non-diamond coins inside its trigger toward itself, and keeps a
 * feedback object on the hero. Start animates the object that InitFeedback creates, so
 * InitFeedback must run before Start.
 */
using UnityEngine;

public class MagnetHelper : MonoBehaviour {
	public GameObject FeedbackHeroPrefab;
	private GameObject feedbackHero;
	/// <summary>
	/// Maximum distance a coin moves per physics step while it is inside the trigger.
	/// </summary>
	public float MagnetStrength = 0.5f;
	/*
	 * Instance descriptor of the Magnet bonus
	 * Attach any coins in a certain radius to the hero 
	 */
	public void Start(){
		feedbackHero.GetComponent<Animator> ().Play ("hero_feedback_magnet1");
	}
	public void InitFeedback()
	{
		feedbackHero = (GameObject)Instantiate (FeedbackHeroPrefab);
		feedbackHero.transform.position = twGameManager.GetGameManager ().Hero.transform.position;
		feedbackHero.transform.SetParent (twGameManager.GetGameManager ().Hero.transform, true);
	}

	public void OnTriggerStay2D(Collider2D col){

		if(twGameManager.GetGameManager().CurrentGameStatus==twGameManager.GameStatus.Playing){
			if(col.GetComponent<Coin>() && col.GetComponent<Coin>().CurrentCoinType!=Coin.CoinType.DIAMOND){
				col.transform.position=Vector3.MoveTowards(col.transform.position,transform.position,MagnetStrength);
			}
		}
	}
	public void HideFeedback(){
		feedbackHero.SetActive (false);
	}
	public void ShowFeedback(){
		feedbackHero.SetActive (true);
	}
	public void OnDestroy(){
		// The feedback is parented to the hero, not to this object, so it has to be destroyed
		// here.
		if (feedbackHero != null) {
			Destroy (feedbackHero);
		}
	}
}
