/*
 * Timed item that plays the "on" sound and spawns the invincibility bubble when it lands on the
 * hero. When the timer ends, it plays the "off" sound and removes the bubble.
 */
using UnityEngine;

public class Invincibility : DurationItem 
{

	public void Start()
	{
		base.Start();
		if (GetComponent<twHero>() != null) 
		{
			SoundManager.GetSoundManager().PlayInvincibilityOn();
            GetComponent<twHero>().SpawnInvincibilityBubble();
		}
	}

	public override Items Equip(twHero h)
	{
		Singleton<twAchieveManager>.Instance.setProgress ("InvincibilityEquipped", 1);

		if (h.GetComponent<Invincibility>() == null)
		{
			Invincibility clone = (Invincibility) base.Equip(h);
			clone.BaseDuration = this.BaseDuration;
			clone.LevelIsChecked();
			return clone;
		}
		else
		{
			// A second pickup only restarts the held copy's timer with this pickup's duration.
			h.GetComponent<Invincibility>().ResetTimer(this.BaseDuration);
			return null;
		}
	}

	protected override void EndTimer()
	{
		SoundManager.GetSoundManager().PlayInvincibilityOff();
		GetComponent<twHero>().RemoveInvincibilityBubble();
		// The sound and bubble are handled before the base removes and destroys this component.
		base.EndTimer();

	}

	public override StringInfo GetNextLevelStringInfo()
	{
		if (upgradeLevel < MaxLevel) {

			StringInfo stringInfo = gameObject.AddComponent<StringInfo>();
			stringInfo.parameters.Add(durationPerLevel[upgradeLevel].ToString());
			return stringInfo;
		} 

		return null;
	}
}
