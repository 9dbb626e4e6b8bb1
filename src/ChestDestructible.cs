/*
 * A breakable chest: it replaces the base hit logic so each hit only counts its hit points down
 * and shows the hits left, with no reward, achievement or hit-task progress per hit. At zero hit
 * points it unlocks, plays particle and slash effects, releases one reward per point of MaxHP,
 * returns itself to its pool when pooled and adds to a daily destroy task.
 */
using UnityEngine;

public class ChestDestructible : Chest 
{
	protected override void TakeHit()
	{
		timerTouched = -baseTimer;
		if (MaxHP > 0)
			currentHP--;

		ChiffreMesh.text = CurrentHP.ToString();

		// Each hit resets the number's scale to one instead of letting it grow as in the base
		// class.
		ChiffreObject.transform.localScale = Vector3.one;
		ChiffreMesh.transform.localScale = Vector3.one;

		PlayDestructibleChestAnimation();

		if(currentHP <= 0)
		{
			CurrentChestStatus = ChestStatus.Unlocked;
			var chestExplosion = PoolManager.GetPoolManager().ChestExplosionParticle.CallObject(transform.position);
			chestExplosion.PlayParticle();
			var chestExplosionAnim = PoolManager.GetPoolManager().ChestExplosionSlash.CallObject(transform.position);
			chestExplosionAnim.PlayAnimation("Explosion_Coffre");
			PoolManager.GetPoolManager().ChestExplosionParticle.ReCallObjectDelayed(chestExplosion, 1f);
			PoolManager.GetPoolManager().ChestExplosionSlash.ReCallObjectDelayed(chestExplosionAnim, 10);

			// For example, MaxHP 3 releases 3 rewards at once.
			for(int i = 0; i < MaxHP; ++i)
				SpawnRewardAboveChest();

			// kill the pool object if there is one and reset on recall
			PoolObject poolObj = GetComponent<PoolObject>();
			if(poolObj != null)
			{
				// Reset before the recall so the pooled chest comes back Locked with full hit
				// points.
				ResetChest();
				poolObj.RecallSelf();
			}

			SoundManager.GetSoundManager().PlayShieldBreak();

            twDailyTasksManager.Instance.setProgress("_totalDesotyChest3Hit", 1, TaskType.INCREMENTATION, Singleton<twUIManager>.Instance.InGameHud._showTaskTrack);
		}
	}

	void PlayDestructibleChestAnimation()
	{
		if (ChestAnimator != null)
		{
			ChestAnimator.Play("Chest_Hit_Animation", 0, 0f);
		}

		if (!chiffreOut && ChiffreMesh != null)
		{
			ChiffreMesh.characterSize *= 1.05f;
			ChiffreAnimator.Play("Chest3Hit_Chiffre_Pop");
			chiffreOut = true;
		}

		ChiffreMesh.text = HitCount().ToString();
		ChiffreAnimator.Play("Chest3Hit_Chiffre_HitScale");
	}

	/// <summary>
	/// Shows the hits left, so the number counts down.
	/// </summary>
	protected override int HitCount()
	{
		return currentHP;
	}
}
