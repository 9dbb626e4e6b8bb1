/*
 * The plain arrow of the bow (twBow, Bow): flies straight up at the scrolling speed plus ShotSpeed
 * while the game is playing, hits the first killable Ennemy or Weakpoint it enters, and is destroyed
 * on a hit or once maxHeight above the main camera.
 */
using UnityEngine;

public class ArrowCollider : MonoBehaviour {

	public float ShotSpeed = 5f;
	private float maxHeight = 15f;

	public void FixedUpdate()
	{
		if (twGameManager.GetGameManager().CurrentGameStatus == twGameManager.GameStatus.Playing)
		{
			transform.position += new Vector3(0, (twGameManager.GetGameManager().ScrollingLevel.ScrollingSpeed + ShotSpeed) * Time.fixedDeltaTime, 0);
			if (transform.position.y >= Camera.main.transform.position.y + maxHeight)
			{
				Destroy(gameObject);
			}
		}
	}

	public void OnTriggerEnter2D(Collider2D col)
	{
		Ennemy ennemy = col.GetComponent<Ennemy>();
		if (ennemy == null || !ennemy.Killable)
		{
			ennemy = col.GetComponent<Weakpoint>() != null ? col.GetComponent<Weakpoint>().Ennemy : null;
		}
		if (ennemy != null)
		{
			ennemy.EnnemyHit(false, true);
			SoundManager.GetSoundManager().PlayBowHitEnnemy();
			Destroy(gameObject);
		}
	}
}
