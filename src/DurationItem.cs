/*
 * Base for items that expire. On the hero, time builds up in FixedUpdate during play outside the
 * shop, and the UI gauge is refreshed each step. EndTimer removes and destroys the component once
 * BaseDuration is reached.
 */
using UnityEngine;

public abstract class DurationItem : Items
{
	protected float currentDuration;
	protected twHero currentHero;

	[Header("Duration Item")]
	[Tooltip("BaseDuration of this item per level - Use the value -1f to make an item last forever")]
	public float[] durationPerLevel = new float[5];

	[HideInInspector]
	public float BaseDuration = 30;

	/// <summary>
	/// Seconds remaining, for example 30 - 12.5 = 17.5.
	/// </summary>
	public float TimeLeft
	{
		get
		{
			return BaseDuration - currentDuration;
		}
	}

	protected virtual void Start()
	{
		if (GetComponent<Hero>() != null)
		{
			currentHero = GetComponent<twHero>();
			bool hasDestroyed = false;
			// If the hero already holds another item of exactly the same type, that item's timer
			// restarts, and this newcomer takes itself out of the inventory and is destroyed.
			foreach(Items i in currentHero.Inventory)
			{
				if (i is DurationItem)
				{
					if (i.GetType () == GetType () && i != this)
					{
						((DurationItem)i).ResetTimer ();
						hasDestroyed = true;
					}
				}
			}
			if (hasDestroyed)
			{
				currentHero.Inventory.Remove (this);
				Destroy (this);
			}
		}

		if (!levelChecked && upgradeLevel < 6) 
		{
			if (upgradeLevel == 0) {
				BaseDuration = durationPerLevel[0];
            } else {
				BaseDuration = durationPerLevel[upgradeLevel - 1];
			}
			GetComponent<StringInfo>().parameters.Add(BaseDuration.ToString());
			LevelIsChecked();
		}
	}

	protected void ResetTimer()
	{
		Debug.Log ("DurationItem.ResetTimer - Object " + name);
		currentDuration = 0;
	}

	protected void ResetTimer(float baseDuration)
	{
		Debug.Log ("DurationItem.ResetTimer - Object " + name);
		currentDuration = 0;
		BaseDuration = baseDuration;

	}

	public virtual void FixedUpdate()
	{
		// A BaseDuration of -1 marks an item that never expires, so its timer never advances.
		if (currentHero != null && twGameManager.GetGameManager ().CurrentGameStatus == twGameManager.GameStatus.Playing && BaseDuration != -1f && !currentHero.IsInShop)
		{
			currentDuration += Time.fixedDeltaTime;
			UIManager.GetUIManager ().UIJauge.UpdateItemTimer (this);

			// At 30 s with a 0.02 s step, this fires after 1500 steps.
			if (currentDuration >= BaseDuration)
			{
				EndTimer ();
			}
		}
	}

	protected virtual void EndTimer()
	{
		currentHero.Inventory.Remove (this);
		Destroy (this);
	}
}
