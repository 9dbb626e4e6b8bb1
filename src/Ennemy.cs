/*
 * Base enemy behaviour shared by the enemy types: a difficulty hook, sprite variation, death
 * handling and contact with the hero. Contact enters through OnTriggerEnter2D, which starts
 * TriggerEnterRoutine. That coroutine either kills the enemy because a hero skill is active or
 * hurts the hero, and both paths end in EnnemyHit. EnnemyHit does nothing unless Killable;
 * otherwise it updates achievements and daily tasks by enemy type, plays pooled death and score
 * feedback, returns the object to its pool or disables its colliders, and notifies EnemyDetect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ennemy : MonoBehaviour
{
    public int ContactDamage = 1;
    public float ScoreValue = 150f;

    public float MoveSpeedIncrease;
    public float BaseMoveSpeed;

    public bool Killable = false;

    public SpriteRenderer variableSprite;

    public List<Sprite> variants;

    // Use this for initialization
    public virtual void Start()
    {
        // Subclasses that override Start must call base.Start for their difficulty values to be
        // set.
        UpdateDifficulty();
    }

    public void applyVariation()
    {
        Pattern mypattern = GetComponentInParent<Pattern>();
        if (variableSprite != null && variants != null && variants.Count > 0 && mypattern != null)
        {
            // The pattern index picks the sprite cyclically: index 5 with 3 variants uses
            // variants[2].
            variableSprite.sprite = variants[mypattern.index % variants.Count];
        }
    }

    /// <summary>
    /// Empty hook; subclasses compute their difficulty-dependent values here.
    /// </summary>
    public virtual void UpdateDifficulty()
    {

    }

    public virtual void EnnemyHit(bool playAnim, bool giveScore)
    {
        if (Killable)
        {
            //TASKS & ACHIEVS UPDATE

            if (this is AlterningEnnemy)
            {
                Singleton<twAchieveManager>.Instance.setProgress("AlterningKill", 1);
            }
            else if (this is HarmlessEnemy)
            {
                Singleton<twAchieveManager>.Instance.setProgress("HarmlessKill", 1);
                twDailyTasksManager.Instance.setProgress("_smallEnemyKilled", 1, TaskType.INCREMENTATION, Singleton<twUIManager>.Instance.InGameHud._showTaskTrack);
                twDailyTasksManager.Instance.setProgress("_totalsmallEnemyKilled", 1, TaskType.INCREMENTATION, Singleton<twUIManager>.Instance.InGameHud._showTaskTrack);
            }
            else if (!(this is DashingEnnemy))
            {
                Singleton<twAchieveManager>.Instance.setProgress("H2kKill", 1);
                twDailyTasksManager.Instance.setProgress("_strongEnemyKilled", 1, TaskType.INCREMENTATION, Singleton<twUIManager>.Instance.InGameHud._showTaskTrack);
            }


            if (playAnim)
            {
                // The death effect variant depends on whether the hero has a SlashBonus; both
                // kinds return to their pool after 1 second.
                if (twGameManager.GetGameManager().Hero.GetComponent<SlashBonus>() == null)
                {
                    PoolObject particle = PoolManager.GetPoolManager().EnnemyDeathFeedback.CallObject(transform.position);
                    particle.PlayAnimation("explosion_corrigé");
                    PoolManager.GetPoolManager().EnnemyDeathFeedback.ReCallObjectDelayed(particle, 1f);
                }
                else
                {
                    PoolObject particle = PoolManager.GetPoolManager().EnnemyDeathFeedbackGoldenSword.CallObject(transform.position);
                    PoolManager.GetPoolManager().EnnemyDeathFeedbackGoldenSword.ReCallObjectDelayed(particle, 1f);
                }
            }

            // Score multiplier: 150 points with a BonusCoeffPerSword of 1.5 shows 225 after
            // flooring.
            float coef = 1;
            if (twGameManager.GetGameManager().Hero.GetComponent<SlashBonus>() != null)
            {
                coef = twGameManager.GetGameManager().Hero.GetComponent<SlashBonus>().BonusCoeffPerSword;
            }

            if (ScoreValue > 0 && giveScore)
            {
                PoolObject po;

                if (twGameManager.GetGameManager().Hero.GetComponent<SlashBonus>() != null)
                {
                    po = PoolManager.GetPoolManager().ScoreUIFeedbackSlashing.CallObject(Vector3.one * -100);//Get plugged to camera
                }
                else
                {
                    po = PoolManager.GetPoolManager().ScoreUIFeedback.CallObject(Vector3.one * -100);//Get plugged to camera
                }

                QuickTextFeedback qtf = po.GetComponent<QuickTextFeedback>();
                qtf.setValue(Mathf.FloorToInt(coef * ScoreValue));
                qtf.attachTo(transform.position);
            }

            // Pooled enemies go back to the pool; others stay in the scene with their colliders
            // off, so they no longer trigger contacts.
            PoolObject pO = GetComponentInParent<PoolObject>();

            if (pO != null)
            {
                pO.RecallSelf();
            }
            else
            {
                foreach (Collider2D col in gameObject.GetComponentsInChildren<Collider2D>())
                {
                    col.enabled = false;
                }
            }

            // Only deaths that give score count as killed enemies; hurting the hero passes false.
            if (giveScore)
            {
                ScoreManager.GetScoreManager().killedEnemies++;
            }

            EnemyDetect.Instance.OnEnemyDestoryed(gameObject.GetComponent<Collider2D>());
        }
    }

    public virtual void OnTriggerEnter2D(Collider2D col)
    {
        twHero heroScript = col.GetComponent<twHero>();
        // Only a hero in the Ok status starts the routine, so contacts while the hero is hurt are
        // ignored.
        if (twGameManager.GetGameManager().CurrentGameStatus == twGameManager.GameStatus.Playing && heroScript != null && heroScript.CurrentHeroStatus == twHero.HeroStatus.Ok)
        {
            StartCoroutine(TriggerEnterRoutine(heroScript));
        }
    }

    IEnumerator TriggerEnterRoutine(twHero heroScript)
    {
        // Active skills only kill a Killable enemy; a non-killable one falls through to the hurt
        // branch.
        if (heroScript.GetComponent<twInsaneMadness>() != null && heroScript.GetComponent<twInsaneMadness>().SkillActive && Killable) //twInsaneMadness Skill active, kill
        {
            PoolManager.GetPoolManager().playSlashFeedback(transform.position);
            SoundManager.GetSoundManager().PlaySlash(true);
            // Each yield defers the next step by one frame, spreading feedback, sound and death
            // across frames.
            yield return null;
            SoundManager.GetSoundManager().PlayEnnemyDeath();
            yield return null;
            EnnemyHit(true, true);
        }
        else if (heroScript.GetComponent<twInvincibility>() != null && heroScript.GetComponent<twInvincibility>().SkillActive && Killable) //twInvincibility Skill active, kill
        {
            PoolManager.GetPoolManager().playSlashFeedback(transform.position);
            SoundManager.GetSoundManager().PlaySlash(true);
            yield return null;
            SoundManager.GetSoundManager().PlayEnnemyDeath();
            yield return null;
            EnnemyHit(true, true);
        }
        else if (heroScript.CurrentHeroStatus != twHero.HeroStatus.Hurt)//Hero can be hurt, hurt and kill the ennemy
        {
            // The hero is marked Hurt at once, so another enemy touching it in the next frames
            // fails the Ok check and does not start a second hit.
            heroScript.CurrentHeroStatus = twHero.HeroStatus.Hurt;
            yield return null;

            Vector2 ePos = new Vector2(gameObject.transform.position.x, gameObject.transform.position.y);
            Vector2 hPos = new Vector2(heroScript.gameObject.transform.position.x, heroScript.gameObject.transform.position.y);

            Collider2D col = gameObject.GetComponent<Collider2D>();
            // The hit effect goes at the hero's position when it lies inside this collider;
            // otherwise it goes at the first collider hit on the line from the hero to the enemy.
            if (col != null && col.OverlapPoint(hPos))
            {
                PoolObject go = PoolManager.GetPoolManager().HeroHitPrefab.CallObject(new Vector3(hPos.x, hPos.y, 0));

                go.transform.SetParent(twGameManager.GetGameManager().ScrollingLevel.transform, true);

                PoolManager.GetPoolManager().HeroHitPrefab.ReCallObjectDelayed(go, 3f);
                yield return null;
            }
            else
            {
                RaycastHit2D rh2d = Physics2D.Linecast(hPos, ePos);

                yield return null;

                if (rh2d.collider != null)
                {
                    PoolObject go = PoolManager.GetPoolManager().HeroHitPrefab.CallObject(new Vector3(rh2d.point.x, rh2d.point.y, 0));

                    go.transform.SetParent(twGameManager.GetGameManager().ScrollingLevel.transform, true);

                    PoolManager.GetPoolManager().HeroHitPrefab.ReCallObjectDelayed(go, 3f);
                    yield return null;
                }
            }

            // Damage is applied after the effect; the enemy then dies without giving score, which
            // only takes effect if Killable.
            heroScript.HeroHit(ContactDamage);
            yield return null;
            EnnemyHit(true, false);
        }
    }
}
