/*
 * Hits every killable enemy near the shield on demand, and puts the exploding shield on a hero.
 * Equipping goes through the shield base, which adds the component or restarts the timer of a
 * shield already there. The added copy then takes this item's prefab and radius.
 */
using UnityEngine;

public class ShieldExplosion : ShieldHeart {

	public GameObject ExplosionPrefab;
	[Range(0f,10f)]
	public float ExplosionRadius = 7f;

	public void TriggerExplosion()
	{
		if (ExplosionPrefab != null)
		{
			foreach(Ennemy e in FindObjectsOfType<Ennemy>()){
				// Distance is measured in the XY plane only, so differences in depth are ignored.
				if(Vector2.Distance(new Vector2(e.transform.position.x,e.transform.position.y), new Vector2(transform.position.x,transform.position.y)) <= ExplosionRadius && e.Killable){
					PoolObject o = PoolManager.GetPoolManager().FeedbackHitNoPJ.CallObject(e.transform.position);
					o.PlayAnimation("Feedback Hit - NoPJ");
					PoolManager.GetPoolManager().FeedbackHitNoPJ.ReCallObjectDelayed(o,1f);
					e.EnnemyHit(false,true);
					GameObject g = GameObject.Instantiate(ExplosionPrefab) as GameObject;
					g.transform.position = transform.position;
					GameObject.Destroy(g, 1f);
					
				}
			}
		}
	}

	public override Items Equip (twHero h)
	{
		if (h.GetComponent<ShieldExplosion>()==null)
		{
			ShieldExplosion e = (ShieldExplosion)base.Equip(h);
			if (e != null)
			{
				e.ExplosionPrefab = ExplosionPrefab;
				e.ExplosionRadius = ExplosionRadius;
				return e;
			}
			return null;
		}
		else
			return base.Equip(h);
	}
}
