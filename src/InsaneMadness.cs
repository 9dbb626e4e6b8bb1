/*
 * Timed item that spawns the insane sword on the hero at Start, makes it blink once in the last
 * 2.5 seconds, and removes it when the timer ends.
 */
using UnityEngine;

public class InsaneMadness : DurationItem
{
	/// <summary>
	/// Makes sure BlinkInsaneSword is called only once per countdown.
	/// </summary>
	private bool blinkStarted = false;

	protected override void Start()
	{
		base.Start();
		if (GetComponent<twHero>() != null)
		{
			GetComponent<twHero>().SpawnInsaneSword();
		}
	}

	public override Items Equip(twHero h)
	{
		if (h.GetComponent<InsaneMadness>() == null)
		{
			InsaneMadness clone = (InsaneMadness)base.Equip (h);
			clone.BaseDuration = this.BaseDuration;
			clone.LevelIsChecked();
			return clone;
		} 
		else
		{
			h.GetComponent<InsaneMadness> ().ResetTimer (this.BaseDuration);
			// Re-equipping restarts the timer, so the blink is armed again for the new final
			// seconds.
			h.GetComponent<InsaneMadness> ().blinkStarted = false;
			return null;
		}
	}

	protected override void EndTimer()
	{
		GetComponent<twHero>().RemoveInsaneSword();

		base.EndTimer();
	}

	public override void FixedUpdate()
	{
		base.FixedUpdate();

		// With BaseDuration 10, the blink starts once currentDuration passes 7.5.
		if (!blinkStarted && currentHero != null && twGameManager.GetGameManager().CurrentGameStatus == twGameManager.GameStatus.Playing && currentDuration + 2.5f > BaseDuration)
		{
			currentHero.BlinkInsaneSword (0.2f);
			blinkStarted = true;
		}
	}

	public override StringInfo GetNextLevelStringInfo()
	{
		if (upgradeLevel < MaxLevel) {

			StringInfo stringInfo = gameObject.AddComponent<StringInfo>();
			stringInfo.parameters.Add(durationPerLevel[upgradeLevel].ToString());
			return stringInfo;

		} else {
			return null;

		}
	}
}
