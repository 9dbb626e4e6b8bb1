/*
 * Timed item that sets up a magnet on the hero. Shortly after Start it adds a child trigger circle
 * of Radius that carries a MagnetHelper, and it destroys that child when the timer ends. twEquip
 * updates an achievement counter, then copies its settings and BaseDuration onto the hero's one
 * twCoinMagnet, creating it through the base class if needed, and registers it with the hero.
 */
using UnityEngine;

public class twCoinMagnet : twDurationItem {

	[Header ("CoinMagnet")]
	public float Radius = 5f;
	public float MagnetStrength = 0.5f;
	public GameObject FeedbackHeroPrefab;

	private MagnetHelper magnetHelper;

    /// <summary>
    /// Static, so it counts equips across every instance for the whole session.
    /// </summary>
    public static int timeGot = 0;

	void Awake(){

		this.itemName="水晶磁铁";

	}

	protected override void Start(){
		base.Start ();
		// The 0.1 s delay runs after base Start, and the helper is built only on a component that
		// sits on a twHero.
		Invoke ("InitMagnetHelper" ,0.1f);
	}

	protected override void EndTimer(){
		Destroy (magnetHelper.gameObject);
		base.EndTimer ();
	}


	private void InitMagnetHelper(){
		if (magnetHelper == null && GetComponent<twHero> () != null) {
			GameObject go = new GameObject ("MagnetHelper");
			magnetHelper = go.AddComponent<MagnetHelper> ();
			go.AddComponent<CircleCollider2D> ().radius = this.Radius;
			go.GetComponent<CircleCollider2D> ().isTrigger = true;
			// The position is zeroed before SetParent with worldPositionStays false, so the circle
			// sits exactly at the hero's origin.
			go.transform.position = Vector3.zero;
			go.transform.SetParent (transform, false);
			magnetHelper.MagnetStrength = this.MagnetStrength;
			magnetHelper.FeedbackHeroPrefab = this.FeedbackHeroPrefab;
			magnetHelper.InitFeedback ();
		}
	}

	public override twItems twEquip(twHero h){
		Singleton<twAchieveManager>.Instance.setProgress("CoinMagnetGot", CoinMagnet.timeGot); //成就任务
		CoinMagnet.timeGot++;
		twCoinMagnet current = null;

		if(h.GetComponent<twCoinMagnet>()==null){

			current = (twCoinMagnet)base.twEquip(h);
			current.FeedbackHeroPrefab = this.FeedbackHeroPrefab;
			current.Radius = this.Radius;
			current.MagnetStrength = this.MagnetStrength;
			current.BaseDuration = this.BaseDuration;

		}else{ 

			current = h.GetComponent<twCoinMagnet>();
			current.FeedbackHeroPrefab = this.FeedbackHeroPrefab;
			current.Radius = this.Radius;
			current.MagnetStrength = this.MagnetStrength;
			current.BaseDuration = this.BaseDuration;

		}

		h.GetCoinMagentPlus (current);
		return current;
	}


}
