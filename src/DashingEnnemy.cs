/*
 * Enemy that waits until the hero comes within an acquisition radius, aims at the hero for a short
 * acquisition time, then dashes toward it while re-aiming each physics step, and finally rushes
 * straight ahead once close enough. FixedUpdate runs this as a four-state machine: noTarget,
 * Acquiring, Dashing and Rushing. UpdateDifficulty, called through the base Start, sets speed,
 * radius, acquisition time and rushing range from the game manager's difficulty. A spotted marker
 * follows the enemy, clamped below the top of the view, and is destroyed when the dash times out,
 * when the enemy leaves the camera range or when it is hit.
 */
using UnityEngine;

public class DashingEnnemy : Ennemy
{
    //Time before detecting the target after being triggered
    float currentAcquisitionTime;
    /// <summary>
    /// Counts up during Acquiring and resets when the dash starts.
    /// </summary>
    float timerAcquisition;
    private float CurrentDashTime;

    public GameObject HeroSpottedPrefab;
    private GameObject heroSpottedFeedback;

    enum DashingEnnemyStatus
    {
        noTarget,
        Acquiring,
        Dashing,
        Rushing
    }
    /// <summary>
    /// Starts as noTarget, the first declared member.
    /// </summary>
    DashingEnnemyStatus CurrentDashingEnnemyStatus;

    private twHero hero;

    [Range(0.1f, 100f)]
    public float BaseAcquisitionRadius = 5;
    public float AcquisitionRadiusIncrease = 1;
    private float currentAcquisitionRadius = 5;

    public float BaseDashingSpeed = 4;
    public float DashingSpeedIncrease = 1;
    private float currentMoveSpeed = 4;

    public float BaseAcquisitionTime = 0.5f;
    public float AcquisitiontimeDecrease = 0.1f;

    /// <summary>
    /// Dash duration in seconds; zero or a negative value means the dash only ends by reaching
    /// rushing range.
    /// </summary>
    public float DashTime = -1;

    public float BaseRushingRange = 2;
    public float RushingRangeDecrease = 0.25f;
    private float currentRushingRange = 2;

    public Vector3 HeroSpottedOffset = Vector3.zero;

    /// <summary>
    /// Never reset, so each instance plays the detect sound at most once, and only when a marker
    /// prefab is set.
    /// </summary>
    bool soundPlayed = false;

    public override void Start()
    {
        // The hero is cached before base.Start runs UpdateDifficulty.
        hero = twGameManager.GetGameManager().Hero;
        base.Start();
    }

    private void FixedUpdate()
    {
        if (twGameManager.GetGameManager().CurrentGameStatus == twGameManager.GameStatus.Playing)
        {
            if (CurrentDashingEnnemyStatus == DashingEnnemyStatus.noTarget)
            {
                if (Vector3.Distance(hero.gameObject.transform.position, gameObject.transform.position) < currentAcquisitionRadius)
                {
                    CurrentDashingEnnemyStatus = DashingEnnemyStatus.Acquiring;

                    if (HeroSpottedPrefab != null)
                    {
                        heroSpottedFeedback = Instantiate(HeroSpottedPrefab) as GameObject;
                        heroSpottedFeedback.transform.localScale = transform.InverseTransformVector(heroSpottedFeedback.transform.localScale);

                        float ortho = Camera.main.orthographicSize;
                        // y is clamped to one unit below the top of the scrolling camera's view,
                        // so the marker stays visible for enemies above the screen.
                        heroSpottedFeedback.transform.position = new Vector3(transform.position.x + HeroSpottedOffset.x, Mathf.Min(twGameManager.GetGameManager().ScrollingLevel.ScrollingCamera.transform.position.y + ortho - 1, transform.position.y + HeroSpottedOffset.y), 0);
                        heroSpottedFeedback.GetComponent<Animator>().Play("Spotted_Feedback_animation");

                        if (soundPlayed == false)
                        {
                            SoundManager.GetSoundManager().PlayDashingDetect();
                            soundPlayed = true;
                        }
                    }
                }
            }
            else if (CurrentDashingEnnemyStatus == DashingEnnemyStatus.Acquiring)
            {
                timerAcquisition += Time.fixedDeltaTime;
                if (timerAcquisition > currentAcquisitionTime)
                {
                    timerAcquisition = 0;
                    CurrentDashingEnnemyStatus = DashingEnnemyStatus.Dashing;
                    // Reparented to the scrolling level with its world position kept, so from here
                    // on it moves in the level's frame.
                    transform.SetParent(twGameManager.GetGameManager().ScrollingLevel.transform, true);
                }

                // dir points from the hero to the enemy; rotating by angle − 90 aligns
                // transform.up with it, so moving along −up heads toward the hero.
                Vector3 dir = gameObject.transform.position - hero.gameObject.transform.position;
                dir.Normalize();
                float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

                gameObject.transform.rotation = Quaternion.Euler(0, 0, angle - 90);
            }
            else if (CurrentDashingEnnemyStatus == DashingEnnemyStatus.Dashing)
            {
                // When the time limit passes, the enemy goes back to noTarget and can be acquired
                // again with a new marker.
                if (DashTime > 0)
                {
                    CurrentDashTime += Time.fixedDeltaTime;
                    if (CurrentDashTime > DashTime)
                    {
                        CurrentDashTime = 0;
                        CurrentDashingEnnemyStatus = DashingEnnemyStatus.noTarget;
                        if (heroSpottedFeedback != null)
                        {
                            Destroy(heroSpottedFeedback);
                            heroSpottedFeedback = null;
                        }
                    }
                }
                Vector3 dir = gameObject.transform.position - hero.gameObject.transform.position;
                dir.Normalize();
                float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

                gameObject.transform.rotation = Quaternion.Euler(0, 0, angle - 90);

                // Moves this step even when the time limit has just expired.
                gameObject.transform.position += gameObject.transform.up * -(currentMoveSpeed * Time.fixedDeltaTime);

                // Inside rushing range it stops re-aiming and keeps its last heading.
                if (Vector3.Distance(transform.position, hero.transform.position) < currentRushingRange)
                {
                    CurrentDashingEnnemyStatus = DashingEnnemyStatus.Rushing;
                    if (heroSpottedFeedback != null)
                    {
                        heroSpottedFeedback.GetComponent<Animator>().Play("Charge_Feedback_animation");
                    }
                }

                if (heroSpottedFeedback != null)
                {
                    float ortho = Camera.main.orthographicSize;
                    heroSpottedFeedback.transform.position = new Vector3(transform.position.x + HeroSpottedOffset.x, Mathf.Min(twGameManager.GetGameManager().ScrollingLevel.ScrollingCamera.transform.position.y + ortho - 1, transform.position.y + HeroSpottedOffset.y), 0);
                }
            }
            else
            {
                gameObject.transform.position += gameObject.transform.up * -(currentMoveSpeed * Time.fixedDeltaTime);

                // Rushing has no target test; the enemy is only removed once it is 30 units from
                // the main camera.
                if (Vector3.Distance(transform.position, Camera.main.transform.position) > 30)
                {
                    if (heroSpottedFeedback != null)
                    {
                        Destroy(heroSpottedFeedback);
                    }
                    Destroy(gameObject);
                }

                if (heroSpottedFeedback != null)
                {
                    float ortho = Camera.main.orthographicSize;
                    heroSpottedFeedback.transform.position = new Vector3(transform.position.x + HeroSpottedOffset.x, Mathf.Min(twGameManager.GetGameManager().ScrollingLevel.ScrollingCamera.transform.position.y + ortho - 1, transform.position.y + HeroSpottedOffset.y), 0);
                }
            }
        }
    }

    public override void UpdateDifficulty()
    {
        int cd = twGameManager.GetGameManager().CurrentDifficulty;

        // coeffDiff grows as CoeffDifficulty raised to half the difficulty.
        float coeffDiff = Mathf.Pow(twGameManager.GetGameManager().CoeffDifficulty, twGameManager.GetGameManager().CurrentDifficulty / 2f);

        // Example with CoeffDifficulty 1, difficulty 1 and DashingSpeedIncrease 1: coeffDiff is 1,
        // exp(−1) ≈ 0.37, and speed is 4 + 1.37 × 2 ≈ 6.74. At difficulty 0 the exponent is
        // −infinity, the term is 0 and speed is base + 2 × increase; for positive products the
        // term stays below 1.
        float tmpDeltaInverse = Mathf.Exp(-1 / (coeffDiff * twGameManager.GetGameManager().CurrentDifficulty * DashingSpeedIncrease));
        currentMoveSpeed = BaseDashingSpeed + (DashingSpeedIncrease + tmpDeltaInverse) * 2;

        tmpDeltaInverse = Mathf.Exp(-1 / (coeffDiff * twGameManager.GetGameManager().CurrentDifficulty * AcquisitionRadiusIncrease));
        currentAcquisitionRadius = BaseAcquisitionRadius + (AcquisitionRadiusIncrease + tmpDeltaInverse) * 2;

        // Linear decreases clamped at 0: at difficulty 3 the acquisition time is 0.5 − 0.3 = 0.2
        // s; at difficulty 8 the rushing range is 2 − 2 = 0.
        currentAcquisitionTime = Mathf.Max(0, BaseAcquisitionTime - AcquisitiontimeDecrease * cd);
        currentRushingRange = Mathf.Max(0, BaseRushingRange - RushingRangeDecrease * cd);
    }

    public override void EnnemyHit(bool playAnim, bool giveScore)
    {
        // Base handling runs first; the marker is then destroyed separately because it is not
        // parented to the enemy.
        base.EnnemyHit(playAnim, giveScore);

        if (heroSpottedFeedback != null)
        {
            Destroy(heroSpottedFeedback);
        }
    }
}
