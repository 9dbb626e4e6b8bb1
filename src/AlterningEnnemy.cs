/*
 * Enemies that switch between a vulnerable state and a spikes-out state on a shared clock. A
 * static timer, advanced only through IncreaseTimer, drives every instance, so all alternating
 * enemies with the same AlterningTimer flip together; each instance keeps its own
 * lastAlterningTimer to detect when a new period starts. On each flip FixedUpdate enables or
 * disables the spike colliders, plays animations and may ask AlterningSoundManager to recompute
 * the loop volume. Between flips it runs the eye warning animation and scales the vulnerable-time
 * circle. Instances register with the sound manager in Start and leave it in OnDestroy, so the
 * manager must exist first.
 */
using System.Collections.Generic;
using UnityEngine;

public class AlterningEnnemy : Ennemy
{
    public enum StateAlternatingEnnemy
    {
        Vulnerable,
        SpikeOut
    }

    public StateAlternatingEnnemy CurrentStateAlternatingEnnemy;
    public bool isInvuFirst = false;

    /// <summary>
    /// Index of the next period boundary; it starts at 0, so the first playing FixedUpdate always
    /// sets an initial state.
    /// </summary>
    int lastAlterningTimer;
    public float AlterningTimer = 1.5f;
    /// <summary>
    /// Static, so one clock is shared by all instances; nothing in this class resets it.
    /// </summary>
    private static float currentAlternationTimer = 0;

    public Weakpoint WeakPoint;

    public GameObject Spikes;
    public string VulnerableAnimationState;
    public string SpikeOutAnimationState;

    private Animator animator;

    public GameObject FeedbackTimeVulnerable;
    [Tooltip("Final scale of the vulnerable time feedback circle")]
    public Vector3 ScaleFinalFeedbackTimeVulnerable = Vector3.zero;
    private Vector3 baseFeedbackTimeVulnerableScale;

    [Tooltip("Distance from the hero at which the sound will be played during an alterning")]
    public float DistancePlayAlterningSound = 30;


    /// <summary>
    /// Registers for sound before anything else; the base Start, and so UpdateDifficulty, is not
    /// called from here. The feedback circle's editor scale is stored as the lerp start.
    /// </summary>
    public override void Start()
    {
        AlterningSoundManager.Manager.CurrentAlterningEnnemies.Add(this);

        animator = GetComponentInChildren<Animator>();

        if (FeedbackTimeVulnerable != null)
        {
            baseFeedbackTimeVulnerableScale = FeedbackTimeVulnerable.transform.localScale;
        }
    }


    /// <summary>
    /// Static gate letting at most one instance trigger the sound recalculation between two
    /// IncreaseTimer calls; IncreaseTimer clears it.
    /// </summary>
    private static bool playOnce = false;

    public void FixedUpdate()
    {
        if (twGameManager.GetGameManager().CurrentGameStatus == twGameManager.GameStatus.Playing)
        {
            // Example with AlterningTimer 1.5: a timer of 3.2 gives 2.13 ≥ 2, so a flip happens,
            // lastAlterningTimer becomes 3 and period 2 is even.
            if (currentAlternationTimer / AlterningTimer >= lastAlterningTimer)// The state changes
            {
                if (playOnce == false && Vector3.Distance(transform.position, twGameManager.GetGameManager().Hero.transform.position) < DistancePlayAlterningSound)
                {
                    PlayAlternatingSound();
                }

                lastAlterningTimer = Mathf.FloorToInt(currentAlternationTimer / AlterningTimer) + 1;

                // Even periods take the first state (vulnerable when isInvuFirst, spikes
                // otherwise) and odd periods take the other.
                if (Mathf.FloorToInt(currentAlternationTimer / AlterningTimer) % 2 == 0)
                {
                    if (isInvuFirst)
                    {
                        DeactivateSpikes();
                        CurrentStateAlternatingEnnemy = StateAlternatingEnnemy.Vulnerable;
                    }
                    else
                    {
                        ActivateSpikes();
                        CurrentStateAlternatingEnnemy = StateAlternatingEnnemy.SpikeOut;
                    }
                }
                else
                {
                    if (isInvuFirst)
                    {
                        ActivateSpikes();
                        CurrentStateAlternatingEnnemy = StateAlternatingEnnemy.SpikeOut;
                    }
                    else
                    {
                        DeactivateSpikes();
                        CurrentStateAlternatingEnnemy = StateAlternatingEnnemy.Vulnerable;
                    }
                }
            }
            else
            {
                // Fraction of the current period elapsed; past PercentEyeAnimation (0.8 means the
                // last 20%) the eye switch warns of the coming spikes, once per vulnerable phase
                // because ActivateSpikes resets the flag.
                if (eyeAnimationPlayed == false && CurrentStateAlternatingEnnemy == StateAlternatingEnnemy.Vulnerable && currentAlternationTimer / AlterningTimer % 1 > PercentEyeAnimation)
                {
                    eyeAnimationPlayed = true;
                    animator.Play("Enemy_SubAnimation_Alterning_SwitchEye");
                }

                if (CurrentStateAlternatingEnnemy == StateAlternatingEnnemy.Vulnerable && FeedbackTimeVulnerable != null && AlterningTimer != 0)
                {
                    // The lerp factor runs from 0 to 1 over one period, so the circle goes from
                    // its base scale to the final scale as vulnerable time runs out.
                    FeedbackTimeVulnerable.transform.localScale = Vector3.Lerp(baseFeedbackTimeVulnerableScale, ScaleFinalFeedbackTimeVulnerable, (currentAlternationTimer % AlterningTimer) / AlterningTimer);
                }
            }
        }
    }

    private void DeactivateSpikes()
    {
        animator.Play("BaseState_SwitchEye");
        foreach (Collider2D co in Spikes.GetComponentsInChildren<Collider2D>())
        {
            co.enabled = false;
        }
        animator.Play(VulnerableAnimationState);

        if (FeedbackTimeVulnerable != null)
        {
            // The circle is shown and reset to its base scale at the start of each vulnerable
            // phase.
            FeedbackTimeVulnerable.GetComponent<SpriteRenderer>().enabled = true;
            FeedbackTimeVulnerable.transform.localScale = baseFeedbackTimeVulnerableScale;
        }
    }

    private void ActivateSpikes()
    {
        // Rearms the eye warning for the next vulnerable phase.
        eyeAnimationPlayed = false;
        foreach (Collider2D co in Spikes.GetComponentsInChildren<Collider2D>())
        {
            co.enabled = true;
        }
        animator.Play(SpikeOutAnimationState);

        if (FeedbackTimeVulnerable != null)
        {
            FeedbackTimeVulnerable.GetComponent<SpriteRenderer>().enabled = false;
        }
    }

    public void OnTriggerEnter2D(Collider2D col)
    {
        // Contact only runs the base hurt/kill handling while spikes are out; in the vulnerable
        // state this handler ignores contact.
        if (CurrentStateAlternatingEnnemy == StateAlternatingEnnemy.SpikeOut)
        {
            base.OnTriggerEnter2D(col);
        }
    }

    /// <summary>
    /// Each call advances the shared clock by one fixed step and reopens the sound gate;
    /// alternation only progresses as often as this is called.
    /// </summary>
    public static void IncreaseTimer()
    {
        currentAlternationTimer += Time.fixedDeltaTime;

        if (playOnce == true)
        {
            playOnce = false;
        }
    }

    [Range(0, 1)]
    public float PercentEyeAnimation = 0.8f;
    bool eyeAnimationPlayed = false;

    static void PlayAlternatingSound()
    {
        if (playOnce == false)
        {
            playOnce = true;
            AlterningSoundManager.Manager.CalculateSoundEffect();
        }
    }

    /// <summary>
    /// Unregisters so the sound manager stops counting this enemy.
    /// </summary>
    public void OnDestroy()
    {
        AlterningSoundManager.Manager.CurrentAlterningEnnemies.Remove(this);
    }
}
