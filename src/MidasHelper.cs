/*
 * Turns enemies entering its trigger into coin bags, up to EnnemyCount of them, then removes the
 * Midas effect from the hero and destroys itself. Start builds the trigger collider, and both
 * trigger callbacks feed TurnEnnemy, which counts the conversions.
 */
using UnityEngine;

public class MidasHelper : MonoBehaviour {
	public GameObject CoinBagPrefab;
	public GameObject FeedbackMidasHelperPrefab;
	public GodMidas MidasItem;

	public float Radius = 5f;
	public int EnnemyCount = 5;

	private int currentEnnemyCount = 0;
	private bool countReached = false;

	private void Start(){

		// With Radius 5, the box is 18 by 7 with its centre offset by 0.5, covering y from -3 to 4
		// relative to this object.
		BoxCollider2D collider = gameObject.AddComponent<BoxCollider2D> ();
		collider.size = new Vector2 (18, Radius + 2);
		collider.offset = new Vector2 (0, Radius / 2 - 2);
		collider.isTrigger = true;

		// A kinematic body lets trigger callbacks fire without physics moving the object.
		Rigidbody2D body = gameObject.AddComponent<Rigidbody2D> ();
		body.isKinematic = true;

		if (FeedbackMidasHelperPrefab != null) {
			GameObject feedbackMidasHelper = (GameObject)Instantiate (FeedbackMidasHelperPrefab);
			feedbackMidasHelper.transform.position = transform.position + new Vector3 (0, Radius, 0);
			feedbackMidasHelper.transform.SetParent (transform, true);
		}


	}

	public void FixedUpdate(){
		// Pins x and z to 0 every physics step and keeps only the vertical position.
		transform.position = new Vector3 (0, transform.position.y, 0);
	}
	public void OnTriggerEnter2D(Collider2D col){
		if (col.GetComponentInChildren<Ennemy> ()!=null
			&& col.GetComponentInChildren<Ennemy>().Killable) {
			TurnEnnemy (col.GetComponentInChildren<Ennemy> ());
		}else if(col.GetComponent<Weakpoint>()!=null){
			TurnEnnemy (col.GetComponent<Weakpoint> ().Ennemy);
		}
	}
	public void OnTriggerStay2D(Collider2D col){
		if (col.GetComponentInChildren<Ennemy> ()!=null
			&& col.GetComponentInChildren<Ennemy>().Killable) {
			TurnEnnemy (col.GetComponentInChildren<Ennemy> ());
		}else if(col.GetComponent<Weakpoint>()!=null){
			TurnEnnemy (col.GetComponent<Weakpoint> ().Ennemy);
		}
	}
	private void TurnEnnemy(Ennemy e){
		// Destroy takes effect at the end of the frame, so this flag stops later triggers in the
		// same frame from converting more enemies.
		if (countReached) return;
		GameObject coinbag = Instantiate (CoinBagPrefab);
		coinbag.transform.position = e.transform.position;
		// The bag is parented to the enemy's pattern, or else to the hero's current pattern; if
		// neither exists, it stays at the root.
		if (e.GetComponentInParent<Pattern>() != null) {
			coinbag.transform.SetParent (e.GetComponentInParent<Pattern> ().transform, true);
		} else if (twGameManager.GetGameManager().Hero.CurrentPattern != null) {
			coinbag.transform.SetParent (twGameManager.GetGameManager().Hero.CurrentPattern.transform, true);
		}
		PoolObject po_fb = PoolManager.GetPoolManager ().FeedbackMidasWand.CallObject (e.transform.position);
		PoolManager.GetPoolManager ().FeedbackMidasWand.ReCallObjectDelayed (po_fb, 1.5f);
		e.EnnemyHit(false,true);
		// change position + animation because feedback should be in front of hero
		PoolObject p = PoolManager.GetPoolManager ().FeedbackMidas.CallObject (twGameManager.GetGameManager ().Hero.transform);
		p.GetComponent<Animator> ().Play ("Midas_new");
		PoolManager.GetPoolManager ().FeedbackMidas.ReCallObjectDelayed (p, 1.5f);
		currentEnnemyCount++;
		// With EnnemyCount 5, the fifth conversion ends the effect, and the sound below still
		// plays for it.
		if (currentEnnemyCount >= EnnemyCount) {
			countReached = true;
			twGameManager.GetGameManager ().Hero.RemoveGodMidas ();
			Destroy (gameObject);
		}
		SoundManager.GetSoundManager ().PlayGodMidasTransform ();
	}

	public void OnDestroy(){
		// Because this runs on destruction from any cause, the effect is always removed from the
		// hero. MidasItem must be assigned.
		MidasItem.RemoveMidasHelper ();
		if (twGameManager.GetGameManager ().Hero != null) {
			twGameManager.GetGameManager ().Hero.RemoveGodMidas ();
		}
	}
}
