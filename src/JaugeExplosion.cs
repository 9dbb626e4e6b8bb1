/*
 * Gauge item that, on burst, plays an optional animation on the hero and, after DelayExplosion
 * seconds, kills each killable enemy within Radius of the hero.
 */
using UnityEngine;

public class  JaugeExplosion : JaugeItem {

	/*
	 * Instance descriptor of the JaugeExplosion bonus
	 * Kill all killable enemies within a radius around the hero
	 */
	public GameObject AnimJaugePrefab;

	public float Radius = 5f;
	public float DelayExplosion = 0.5f;

	public override void JaugeBurst ()
	{
		PlayJaugeFull ();
	}

	public void PlayJaugeFull(){
		if (AnimJaugePrefab != null) {
			GameObject anim = Instantiate<GameObject> (AnimJaugePrefab);
			anim.transform.position = transform.position;
			anim.transform.SetParent (transform, true);
			Destroy (anim, 4f);
		}

		// Invoke looks the method up by name, so renaming TriggerExplosion silently stops the
		// explosion.
		Invoke ("TriggerExplosion", DelayExplosion);
	}




	public void TriggerExplosion(){
		Debug.Log ("JaugeExplosion.TriggerExplosion - Radius " + Radius);
		foreach (Ennemy e in FindObjectsOfType<Ennemy> ()) {
			if (e.Killable) {
				// Distance uses only x and y. With Radius 5, an enemy offset by (3, 4) is exactly
				// 5 away and is hit.
				if (Vector2.Distance (new Vector2 (e.transform.position.x, e.transform.position.y), new Vector2 (transform.position.x, transform.position.y)) <= Radius) {
					e.EnnemyHit (true, true);
				}
			}
		}
	}

	public override Items Equip (twHero h)
	{
		// If the hero already has one, nothing is copied or updated and null is returned.
		if (h.GetComponent<JaugeExplosion> () == null) {
			JaugeExplosion obj = (JaugeExplosion)base.Equip (h);
			obj.Radius = this.Radius;
			obj.AnimJaugePrefab = this.AnimJaugePrefab;
			obj.DelayExplosion = this.DelayExplosion;
			return obj;
		}
			
		return null;
	}

	public override StringInfo GetNextLevelStringInfo ()
	{
		if (upgradeLevel < MaxLevel) {
			StringInfo si = gameObject.AddComponent<StringInfo> ();
		}
		return null;
	}
}
