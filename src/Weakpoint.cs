/*
 * The weak spot of an enemy: a collider of its own that the hero slashes to kill the enemy. The
 * hero's projectiles and helpers hit Ennemy through it themselves (col.GetComponent<Weakpoint>().Ennemy).
 */
using UnityEngine;

public class Weakpoint : MonoBehaviour {

	public Ennemy Ennemy;

	public void OnTriggerEnter2D(Collider2D col)
	{
		if (twGameManager.GetGameManager().CurrentGameStatus == twGameManager.GameStatus.Playing && col.GetComponent<twHero>() != null)
		{
			PoolManager.GetPoolManager().playSlashFeedback(twGameManager.GetGameManager().Hero.transform.position);
			SoundManager.GetSoundManager().PlaySlash(true);
			SoundManager.GetSoundManager().PlayEnnemyDeath();
			Ennemy.EnnemyHit(true, true);
		}
	}
}
