/*
 * Hit box of the orbiting sphere. It kills killable enemies, and the enemies behind weakpoints,
 * that it touches, showing a pooled hit feedback. After OrbitalTimer seconds of play, it removes
 * its OrbitalProtector from the hero and destroys both.
 */
using UnityEngine;

public class OrbitalCollider : MonoBehaviour {
	/// <summary>
	/// The protector replaces this default with its TimerOrbital.
	/// </summary>
	public float OrbitalTimer = 20f;
	private OrbitalProtector item;

	/// <summary>
	/// Write-only; the protector sets it so that the timer removes the right item.
	/// </summary>
	public OrbitalProtector Item{
		set{
			item = value;
		}
	}

	private float currentTimer = 0;

	public void FixedUpdate(){
		if (twGameManager.GetGameManager ().CurrentGameStatus == twGameManager.GameStatus.Playing) {
			// Time counts only while playing, so pauses do not shorten the sphere's life.
			currentTimer += Time.fixedDeltaTime;
			if (currentTimer >= OrbitalTimer) {

				twGameManager.GetGameManager ().Hero.Inventory.Remove (item);
				Destroy (item);
				Destroy (gameObject);
			}
		}
	}

	/*
	 * Instance descriptor of the OrbitalProtector bonus
	 * Represents the hit box of the sphere around the hero 
	 * Kill any ennemies or weakpoints in contact with the sphere 
	 */
	public void OnTriggerEnter2D(Collider2D col){
		if (col.GetComponent<Ennemy> () != null && col.GetComponent<Ennemy>().Killable) {
			col.GetComponent<Ennemy> ().EnnemyHit (true, true);

			PoolObject po = PoolManager.GetPoolManager ().FeedbackHitNoPJ.CallObject (col.transform.position);
			po.PlayAnimation ("Feedback Hit - NoPJ");
			PoolManager.GetPoolManager ().FeedbackHitNoPJ.ReCallObjectDelayed (po, 1f);
		}else if(col.GetComponent<Weakpoint>()!=null) {
			PoolObject po = PoolManager.GetPoolManager ().FeedbackHitNoPJ.CallObject (col.transform.position);
			po.PlayAnimation ("Feedback Hit - NoPJ");
			PoolManager.GetPoolManager ().FeedbackHitNoPJ.ReCallObjectDelayed (po, 1f);
			col.GetComponent<Weakpoint> ().Ennemy.EnnemyHit (true, true);
		}
	}
}
