/*
 * Drives a collectible pickup from spawn to collection. After a short random delay, the Jauge
 * assigns or applies the coin's type. When the hero touches it, RoutineCollect spreads the sound,
 * rewards, score and feedback over several frames. Ordinary coins then fly toward the top-left of
 * the viewport in Update and either go back to their pool or are destroyed. Diamonds, soulstones
 * and crystals instead set an animator flag and show a floating value. ResetCoin and
 * ResetPoolObject put a reused object back into a collectable state.
 */
using System.Collections;
using UnityEngine;

public class Coin : MonoBehaviour
{
    public enum CoinType
    {
        /// <summary>
        /// A coin in this state gets its type from Jauge.UpdateCoinValue, and ResetCoin returns
        /// pooled coins to it.
        /// </summary>
        TO_BE_DETERMINED,
        COIN1,
        COIN2,
        COIN3,
        DIAMOND,
        CRYSTAL,
        SOULSTONE
    }

    public CoinType CurrentCoinType;
    public int Value = 1;
    public float TimerAnimationCoin = 1.5f;

    /// <summary>
    /// Seconds spent flying since collection; it is set back to 0 once it passes
    /// TimerAnimationCoin.
    /// </summary>
    float currentTimerAnimation = 0;
    protected Transform tr;
    Vector3 baseAnimPos;
    public bool isCollected;
    bool isCollectedAnimPlaying = false;
    /// <summary>
    /// A percentage: a coin spawned as DIAMOND stays one only when a roll in 0 to 100 falls below
    /// this.
    /// </summary>
    [Range(0.0f, 100.0f)]
    [Tooltip("Proba that this Coin will be a diamond")]
    public float ProbaDiamond;
    [Range(0.0f, 100.0f)]
    [Tooltip("Proba that this Coin will be a diamond")]
    public float ProbaSoulStone;
    /// <summary>
    /// Flips every frame, so the shrink is applied only on alternate frames while position updates
    /// every frame.
    /// </summary>
    bool noScale = false;

    public void Start()
    {
        tr = transform;
    }

    public void Update()
    {
        // Gem types never fly; they rely on the animator's picked flag instead.
        if(isCollectedAnimPlaying && CurrentCoinType != CoinType.CRYSTAL && CurrentCoinType != CoinType.DIAMOND && CurrentCoinType != CoinType.SOULSTONE)
        {
            currentTimerAnimation += Time.deltaTime;
            if(currentTimerAnimation > TimerAnimationCoin)
            {
                currentTimerAnimation = 0;
                PoolObject pool = GetComponent<PoolObject>();
                if(pool != null)
                {
                    ResetCoin();
                    pool.RecallSelf();
                }
                else
                {
                    Destroy(gameObject);
                }
            }
            else
            {
                // Viewport (0.05, 1) is just right of the top-left corner, one unit in front of
                // the camera. The target is recomputed each frame so it follows a moving camera.
                Vector3 screenCoord = Camera.main.ViewportToWorldPoint(new Vector3(0.05f, 1, 1));
                tr.position = Vector3.Lerp(baseAnimPos, screenCoord, currentTimerAnimation / TimerAnimationCoin);
                if(!noScale)
                {
                    // With TimerAnimationCoin 1.5 and 0.75 s elapsed, t is 0.5 and the scale is
                    // 0.6.
                    tr.localScale = Vector3.Lerp(Vector3.one, Vector3.one * 0.2f, currentTimerAnimation / TimerAnimationCoin);
                    noScale = true;
                }
                else
                {
                    noScale = false;
                }
            }
        }
    }

    private void ResetCoin()
    {
        // Restores every field the collect path changed, so a recalled coin can be picked up
        // again.
        tr.localScale = Vector3.one;
        isCollected = false;
        isCollectedAnimPlaying = false;
        GetComponent<Collider2D>().enabled = true;
        CurrentCoinType = CoinType.TO_BE_DETERMINED;
    }

    public void UpdateCoinValue()
    {
        // Invoke finds the method by its name string, so renaming updateCoinValue breaks this call
        // silently.
        Invoke("updateCoinValue", Random.Range(0.1f, 0.25f));
    }

    private void updateCoinValue()
    {
        // Example: with ProbaDiamond 30 and a roll of 45, the diamond is swapped for an object
        // from PoolCoin[0] at the same spot and parent. That replacement is typed at once, without
        // the delay, and this diamond goes back to its pool.
        if(CurrentCoinType == CoinType.DIAMOND && Random.Range(0.0f, 100.0f) >= ProbaDiamond)
        {
            PoolObject gems = PoolManager.GetPoolManager().PoolCoin[0].CallObject(transform.position);
            gems.transform.SetParent(transform.parent, true);
            gems.GetComponent<Coin>().updateCoinValue();

            GetComponent<PoolObject>().RecallSelf();
            return;
        }
        else if(CurrentCoinType == CoinType.DIAMOND)
        {
            // A diamond that survives the roll starts with its picked animation cleared.
            GetComponentInChildren<Animator>().SetBool("picked", false);
        }

        // Untyped coins let the Jauge choose a type; coins that already have a type are passed to
        // ForceCoinValue.
        if(CurrentCoinType == CoinType.TO_BE_DETERMINED)
        {
            if(twGameManager.GetGameManager().Jauge != null)
            {
                twGameManager.GetGameManager().Jauge.UpdateCoinValue(this);
            }
        }
        else if(twGameManager.GetGameManager().Jauge != null)
        {
            twGameManager.GetGameManager().Jauge.ForceCoinValue(this);
        }
    }

    public void OnTriggerEnter2D(Collider2D col)
    {
        twHero hero = col.GetComponent<twHero>();
        // isCollected blocks a second trigger from starting another collection while the first is
        // running.
        if(!isCollected && hero != null)
        {
            isCollected = true;
            StartCoroutine(RoutineCollect(hero));
        }
    }

    IEnumerator RoutineCollect(twHero hero)
    {
        // Each yield pushes the next chunk of work to a later frame.
        yield return null;
        if(CurrentCoinType != CoinType.DIAMOND && CurrentCoinType != CoinType.SOULSTONE && CurrentCoinType != CoinType.CRYSTAL)
        {
            SoundManager.GetSoundManager().PlayCoinPicked(CurrentCoinType);

            yield return null;

            // Passing true keeps the world position, so the coin stops following its old parent
            // before the flight start point is recorded.
            tr.SetParent(PoolManager.GetPoolManager().transform, true);
            baseAnimPos = tr.position;

            // This starts the flight handled in Update.
            isCollectedAnimPlaying = true;

            hero.twCoinPieceCollected += Value;

            // Score depends on the tier: COIN1 adds 4, COIN2 adds 6 and COIN3 adds 8.
            if(CurrentCoinType == CoinType.COIN1)
            {
                ScoreManager.GetScoreManager().AddScore(4.0f);
            }
            else if(CurrentCoinType == CoinType.COIN2)
            {
                ScoreManager.GetScoreManager().AddScore(6.0f);
            }
            else if(CurrentCoinType == CoinType.COIN3)
            {
                ScoreManager.GetScoreManager().AddScore(8.0f);
            }

            yield return null;

            Jauge jauge = twGameManager.GetGameManager().Jauge;
            if(CurrentCoinType != CoinType.CRYSTAL)
            {
                jauge.CoinCollected();
            }

            // With the collider off, nothing can trigger during the flight; ResetCoin turns it
            // back on.
            GetComponent<Collider2D>().enabled = false;
            yield return null;

            Singleton<twUIManager>.Instance.InGameHudCallBack(twUICanvasInGameHud.CallBackTag.PlayCollectibleAnim, string.Empty);
        }
        else if(CurrentCoinType == (CoinType.DIAMOND))
        {
            // Diamonds add Value to the daily task counter before the hero totals are updated.
            twDailyTasksManager.Instance.setProgress("_totalDiamondcollected", Value, TaskType.INCREMENTATION, Singleton<twUIManager>.Instance.InGameHud._showTaskTrack);
            SoundManager.GetSoundManager().PlayDiamondPicked();
            yield return null;
            hero.DiamondCollected += Value;
            hero.TotalDiamondCollected += Value;
            yield return null;

            Animator anim = GetComponent<Animator>(); 
            if(anim != null)
            {
                anim.SetBool("picked", true);
            }

            // The feedback is called far off-screen and then placed with attachTo at the coin's
            // position.
            PoolObject scoreFeedback = PoolManager.GetPoolManager().twVirualCurrencyFeedback.CallObject(Vector3.one * -100);
            twQuickTextFeedback qtf = scoreFeedback.GetComponent<twQuickTextFeedback>();
            qtf.setValue(VirtualCurrency.CurrencyType.Diamond, Value);
            qtf.attachTo(transform.position);
        }
        else if(CurrentCoinType == (CoinType.SOULSTONE))
        {
            SoundManager.GetSoundManager().PlayDiamondPicked();
            yield return null;
            hero.SoulStoneCollected += Value;
            hero.TotalSoulStoneCollected += Value;
            yield return null;

            Animator anim = GetComponent<Animator>();
            if(anim != null)
            {
                anim.SetBool("picked", true);
            }

            PoolObject scoreFeedback = PoolManager.GetPoolManager().twVirualCurrencyFeedback.CallObject(Vector3.one * -100);
            twQuickTextFeedback qtf = scoreFeedback.GetComponent<twQuickTextFeedback>();
            qtf.setValue(VirtualCurrency.CurrencyType.SoulStone, Value);
            qtf.attachTo(transform.position);
        }
        else if(CurrentCoinType == (CoinType.CRYSTAL))
        {
            SoundManager.GetSoundManager().PlayDiamondPicked();
            yield return null;
            hero.twCrystalCollected += Value;
            // Crystals add to both twCrystalCollected and TotalCoinCollected.
            hero.TotalCoinCollected += Value;
            yield return null;

            Animator anim = GetComponent<Animator>();
            if(anim != null)
            {
                anim.SetBool("picked", true);
            }

            PoolObject scoreFeedback = PoolManager.GetPoolManager().twVirualCurrencyFeedback.CallObject(Vector3.one * -100);
            twQuickTextFeedback qtf = scoreFeedback.GetComponent<twQuickTextFeedback>();
            qtf.setValue(VirtualCurrency.CurrencyType.Crystal, Value);
            qtf.attachTo(transform.position);
        }
    }

    public void ResetPoolObject()
    {
        // The picked flag is only cleared when the Animator is enabled.
        isCollected = false;
        Animator anim = GetComponent<Animator>();
        if(anim != null && anim.enabled)
        {
            anim.SetBool("picked", false);
        }
    }
}
