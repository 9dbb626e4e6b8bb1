/*
 * Spawns the orbital sphere on the hero and moves it in a circle every physics step. The sphere's
 * OrbitalCollider gets a reference back and the lifetime, and it ends the item itself.
 */
using UnityEngine;

public class OrbitalProtector : Items {
	public GameObject OrbitalPrefab;
	private OrbitalCollider orbital;
	private twGameManager gm;

	private float currentAngle = 0;
	public float OrbitalRotationSpeed = 45f;
	public float RadiusOrbital = 1.5f;

	public float TimerOrbital = 30f;

	private void Start(){
		gm = twGameManager.GetGameManager ();
		// Runs only on an instance attached to a hero, and only once, so an instance not on a hero
		// spawns nothing.
		if (GetComponent<twHero> () != null && orbital==null) {
			GameObject o = Instantiate<GameObject> (OrbitalPrefab);
			orbital = o.GetComponentInChildren<OrbitalCollider> ();
			o.transform.position = transform.position;
			o.transform.SetParent (transform, true);
			orbital.Item = this;
			orbital.OrbitalTimer = this.TimerOrbital;
		}
	}

	public void FixedUpdate(){
		if (gm.CurrentGameStatus == twGameManager.GameStatus.Playing && orbital != null) {
			// The angle grows by OrbitalRotationSpeed degrees per second. With speed 45 and radius
			// 1.5, after 2 s the offset is (0, 1.5).
			currentAngle += Time.fixedDeltaTime * OrbitalRotationSpeed;
			orbital.transform.position = transform.position + new Vector3 (Mathf.Cos (currentAngle * Mathf.Deg2Rad) * RadiusOrbital, 
				Mathf.Sin (currentAngle * Mathf.Deg2Rad) * RadiusOrbital, 0);
		}
	}

	public override Items Equip (twHero h)
	{
		// Equipping again while one exists changes nothing and returns null.
		if (h.GetComponent<OrbitalProtector> () == null) {
			OrbitalProtector op = (OrbitalProtector)base.Equip (h);
			op.OrbitalPrefab = this.OrbitalPrefab;
			op.OrbitalRotationSpeed = this.OrbitalRotationSpeed;
			op.TimerOrbital = this.TimerOrbital;
			op.RadiusOrbital = this.RadiusOrbital;

			return op;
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
