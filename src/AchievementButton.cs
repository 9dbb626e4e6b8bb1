/*
 * Drives one achievement row. When the player collects a reward whose progress meets the current
 * level's condition, it grants the reward, saves, advances the row's level and starts a
 * flying-diamond animation. FixedUpdate runs that animation: it spawns diamond sprites at the
 * reward button over animationDuration and moves them to the diamond counter, shrinking them on
 * the way. A static flag and owner reference let only one button animate at a time across all
 * rows.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class AchievementButton : MonoBehaviour
{
    public Achievement Achievement;
    public float animationDuration = 2f;
    public float animationSpeed = 10f;
    /// <summary>
    /// Number of diamonds the next animation spawns; StartAnimation overwrites it with the reward's
    /// diamond count.
    /// </summary>
    private int diamondTargetCount = 5;

    public int achievementLevel = 0;

    [Header("Infos")]
    public Text AchievementId;
    public Text AchievementDescription;
    public RawImage jauge;

    [Header("Status Icon")]
    public Image StatusIcon;
    public Sprite StarON;
    public Sprite StarOFF;
    public Image[] stars;
    public GameObject[] StarsSeparator;
    public Sprite IconUnlocked;
    //Levels 1, 2 and 3 Icons
    public Sprite[] IconRewards;
    public Sprite IconLocked;
    public Image AchievementIcon;
    public Button RewardButton;
    public Sprite DisabledButtonSprite;
    public Color DisabledColorText;

    [Header("Animation reward")]
    public GameObject RewardPrefab;

    /// <summary>
    /// Shared by every button. collect refuses while it is true, so a second reward cannot start
    /// until the running animation has finished.
    /// </summary>
    private static bool diamondAnimationPlaying = false;
    public static bool IsDiamondAnimationPlaying {
        get { return diamondAnimationPlaying; }
    }

    private float currentAnimationTime = 0;
    private static AchievementButton buttonPlaying;

    private int diamondAnimationCurrentCount = 0;

	private List<RectTransform> diamonds = new List<RectTransform>();
    private RectTransform animationTarget;

    void Start()
    {
		RewardButton.GetComponent<Animator>().SetBool("newAchievement", false);

        setButton();

        animationTarget = UIManager.GetUIManager().CollectibleInfoDiamond.GetComponent<RectTransform>();

        Text[] texts = GetComponentsInChildren<Text>();

        foreach (Text text in texts)
        {
            // The reward button's own text keeps its font and size; every other child text gets
            // the UI manager's font and a scaled size, rounded up.
            if (text != RewardButton.GetComponentInChildren<Text>())
            {
                text.font = UIManager.UsedFont;
                text.fontSize = Mathf.CeilToInt(text.fontSize * UIManager.FontSizeFactor); 
            }
        }

    }

    public void FixedUpdate()
    {
        if (diamondAnimationPlaying && buttonPlaying == this)
        {
            currentAnimationTime += Time.fixedDeltaTime;
            RectTransform rewardTransform = RewardButton.GetComponent<RectTransform>();

            // Spawns diamonds evenly over the duration: diamond k appears once elapsed/duration
            // exceeds k/count. With duration 2 and count 5 they spawn after 0, 0.4, 0.8, 1.2 and
            // 1.6 seconds, the first on the first tick.
            if (diamondAnimationCurrentCount < diamondTargetCount && currentAnimationTime / animationDuration > (float)diamondAnimationCurrentCount / (float)diamondTargetCount)
            {
                GameObject spawnedDiamond= Instantiate(RewardPrefab);
                RectTransform currentDiamondT = spawnedDiamond.GetComponent<RectTransform>();
                currentDiamondT.SetParent(UIManager.GetUIManager().UIParticuleCanvas.transform);
                currentDiamondT.position = rewardTransform.position;
                currentDiamondT.localScale = Vector3.one;
                diamondAnimationCurrentCount++;
                diamonds.Add(currentDiamondT);
            }

            List<RectTransform> destroyedDiamonds = new List<RectTransform>();

            foreach (RectTransform diamond in diamonds)
            {
                diamond.position = Vector3.MoveTowards(diamond.position, animationTarget.position, animationSpeed * Time.fixedDeltaTime);
                // Ratio of remaining distance to the full button-to-target distance: 1 at the
                // button and 0 at the target. The scale therefore shrinks from 1 to 0.25 as the
                // diamond arrives, and Lerp clamps the ratio to that range.
                float distanceScaleFactor = Vector3.Distance(animationTarget.position, diamond.position) / Vector3.Distance(animationTarget.position, rewardTransform.position);
                diamond.localScale = Vector3.Lerp(Vector3.one * 0.25f, Vector3.one, distanceScaleFactor);

                // Arrived diamonds are only marked here because the list cannot change while it is
                // being enumerated. Each one plays the pick-up sound once.
                if (Vector3.Distance(diamond.position, animationTarget.position) < 0.25f)
                {
                    destroyedDiamonds.Add(diamond);
                    SoundManager.GetSoundManager().PlayDiamondPicked();
                }
            }

            for (int i = 0; i < destroyedDiamonds.Count; i++)
            {
                diamonds.Remove(destroyedDiamonds[i]);
                Destroy(destroyedDiamonds[i].gameObject);
            }

            // Ends only after the full duration has passed, so every diamond has spawned, and
            // every diamond has reached the target.
            if (currentAnimationTime > animationDuration && diamonds.Count == 0)
            {
                diamondAnimationPlaying = false;
                buttonPlaying = null;
            }


        }
    }

    void OnDestroy()
    {
        if (buttonPlaying == this)
        {
            diamondAnimationPlaying = false;
            buttonPlaying = null;
        }
    }

    void StartAnimation(int diamondCount)
    {
        Debug.Log("AchievementButton.StartAnimation - Achievement " + Achievement.id + ", Diamond count " + diamondCount);
        diamondAnimationPlaying = true;
        buttonPlaying = this;
        diamondAnimationCurrentCount = 0;
        currentAnimationTime = 0f;
        diamondTargetCount = diamondCount;
    }

    public void setButton(bool switchSprite = true)
    {

    }

    public void collect()
    {
        SoundManager.GetSoundManager().PlayClics();

        // Collects only when progress meets this row's level condition, no diamond animation is
        // running on any button, and this row's level matches the achievement's current level.
        if (Achievement.progress >= Achievement.conditionValues[achievementLevel] && !diamondAnimationPlaying && achievementLevel == Achievement.currentLevel)
        {
            Achievement.grantReward();

            StartAnimation(Achievement.CurrentRewardDiamondCount());

            // A failed save is logged and swallowed, so the row still advances below.
            try
            {
                SaveLoad.Save();
            }
            catch (System.Exception e)
            {
                Debug.LogError("GameStats.SaveGameStat - IOExcepetion while Saving : " + e.Message + " StackTrace : " + e.StackTrace);
            }
            updateButton();
        }
    }

    public void updateButton()
    {
        // Advances the level up to the last one, maxLevel - 1. With maxLevel 3, level 0 becomes 1
        // and queues IconRewards[1], and 1 becomes 2 and queues IconRewards[2]. At 2 the level
        // stays and the unlocked icon is queued.
        if (achievementLevel < Achievement.maxLevel - 1)
        {
            achievementLevel++;

            if (achievementLevel <= Achievement.maxLevel - 1)
            {
                StatusIcon.GetComponentInParent<AchievementButtonAnim>().NextSprite = IconRewards[achievementLevel];
            }
            else
            {
                StatusIcon.GetComponentInParent<AchievementButtonAnim>().NextSprite = IconUnlocked;
            }
        }
        else
        {
            StatusIcon.GetComponentInParent<AchievementButtonAnim>().NextSprite = IconUnlocked;
        }

        setButton(false);
        //Animation upgrade
        StatusIcon.GetComponentInParent<Animator>().Play("Achievements_IconStatus_Upgrade", 0, 0);
    }
}
