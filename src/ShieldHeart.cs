/*
 * Gives a hero one timed shield: the first pickup adds it with this item's duration and checks its
 * level, and later pickups restart the existing shield's timer.
 */
using UnityEngine;

public class ShieldHeart : DurationItem {
	public static int timeGot = 0;

	public override Items Equip (twHero h)
	{
		// Counts every pickup, repeats included.
		timeGot++;
		if(h.GetComponent<ShieldHeart>()==null)
		{
			ShieldHeart s = (ShieldHeart)base.Equip(h);
			s.BaseDuration = BaseDuration;
			s.LevelIsChecked();
			return s;
		}
		else{
			h.GetComponent<ShieldHeart>().ResetTimer(BaseDuration);
			return null;
		}
	}
	
	public override StringInfo GetNextLevelStringInfo()
	{
		if (upgradeLevel < MaxLevel)
		{
			StringInfo si = gameObject.AddComponent<StringInfo>();
			si.parameters.Add(durationPerLevel[upgradeLevel].ToString());	
			return si;
		}
		return null;
	}
}
