/*
 * Enemy that never hurts the hero: any hero contact during play kills it with score after a few
 * frames, playing the slash effect at the hero's position along with the slash and death sounds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HarmlessEnemy : Ennemy
{
    public override void OnTriggerEnter2D(Collider2D col)
    {
        if (twGameManager.GetGameManager().CurrentGameStatus == twGameManager.GameStatus.Playing && col.GetComponent<twHero>() != null)
        {
            StartCoroutine(TriggerRoutine());
        }
    }

    IEnumerator TriggerRoutine()
    {
        yield return null;

        //Play animation from hero position.
        PoolManager.GetPoolManager().playSlashFeedback(twGameManager.GetGameManager().Hero.transform.position);
        yield return null;
        SoundManager.GetSoundManager().PlaySlash(true);
        SoundManager.GetSoundManager().PlayEnnemyDeath();
        yield return null;
        //Kill the ennemy
        EnnemyHit(true, true);
    }
}
