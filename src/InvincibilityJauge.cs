/*
 * Gauge item that, on burst, makes the hero invincible for a duration picked by upgrade level.
 * Start reads that duration once from the level table, and Equip copies it onto the hero's own
 * instance.
 */
using UnityEngine;

#pragma warning disable 0108 // to remove warning on "new"

public class InvincibilityJauge : JaugeItem {
	
	[Header ("Invincibility Jauge")]
	public float[] DurationPerLevel = new float[5];

	[HideInInspector]
	public float Duration = 5f;

	public void Start() {
		// Levels 0 and 1 both use the first entry, and higher levels use the entry at level minus
		// one, so level 3 reads DurationPerLevel[2]. A StringInfo must be on this object.
		if (!levelChecked && upgradeLevel < 6) {
			if (upgradeLevel == 0) {
				this.Duration = DurationPerLevel [0];
			} else {
				this.Duration = DurationPerLevel [upgradeLevel-1];
			}
			GetComponent<StringInfo> ().parameters.Add (Duration.ToString ());
			LevelIsChecked ();
		}
	}
		
	public override void JaugeBurst ()
	{
		// The temporary object only carries the duration into Equip and is destroyed right after.
		Invincibility item = new GameObject ().AddComponent<Invincibility> ();
		item.BaseDuration = this.Duration;
		item.Equip (GetComponent<twHero> ());
		Destroy (item.gameObject);

	}

	public override Items Equip (twHero h)
	{
		if (h.GetComponent<InvincibilityJauge> () == null) {
			InvincibilityJauge ij = (InvincibilityJauge)base.Equip (h);
			ij.Duration = this.Duration;
			// Marking the copy as checked stops its Start from overwriting the copied Duration.
			ij.LevelIsChecked ();
			return ij;
		} else {
			h.GetComponent<InvincibilityJauge> ().Duration = this.Duration;
		}


		return null;
	}

	public override StringInfo GetNextLevelStringInfo ()
	{
		if (upgradeLevel < MaxLevel) {
			StringInfo si = gameObject.AddComponent<StringInfo> ();
			si.parameters.Add (DurationPerLevel [upgradeLevel].ToString());
			return si;
		}
		return null;
	}
}
