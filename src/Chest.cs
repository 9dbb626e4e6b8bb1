/*
 * A chest that the hero hits during play: each hit counts down its hit points, reports progress to
 * achievements and daily tasks, animates the hit-count number and launches one random reward. The
 * collider trigger checks game state and lock status, then TakeHit does the bookkeeping,
 * PlayChestAnimation updates the number and SpawnRewardAboveChest picks a reward type and hands
 * the new object to RewardSpawner. The subclass overrides TakeHit and HitCount to change what a
 * hit does and what number is shown. ResetChest restores the starting state for reuse.
 */
using UnityEngine;


[ExecuteInEditMode]
public class Chest : MonoBehaviour
{
	protected enum ChestStatus { Locked, Unlocked }

	/// <summary>
	/// The five chances are percentages laid end to end on one 0 to 100 roll; in the editor
	/// ProbaCoin1 is filled with whatever the other four leave over.
	/// </summary>
	[Range(0,100)]
	public float ProbaSoulStone = 10;

	[Range(0,100)]
	public float ProbaDiamond = 10;

	[Range(0,100)]
	public float ProbaCoin3 = 15;

	[Range(0,100)]
	public float ProbaCoin2 = 25;

	[Range(0,100)]
	public float ProbaCoin1;

	protected ChestStatus CurrentChestStatus;

	public GameObject PrefabCoin;

	public GameObject PrefabDiamond;

	public GameObject PrefabSoulStone;

	public int hitCounter = 0;

	protected float timerTouched;

	public GameObject SlashFeedbackPrefab;

	//--
	[Tooltip("MaxHp of this Chest - Set to 0 or negative to have an infinite Chest")]
	public int MaxHP = 3;
	/// <summary>
	/// Only a starting value; Awake and ResetChest both copy MaxHP into it.
	/// </summary>
	protected int currentHP = 3;
	public int CurrentHP { get { return currentHP; } }
	//--

	[Range(0.01f, 10)]
	public float baseTimer = 0.1f;
	
	//-- Chest elements aspect    
	[Header("Chest animation ")]
	[Tooltip("The Scale of the Chiffre object will be multiplied by this coeff at each hit")]
    public float ChiffreSizeCoeff = 1.05f;

	public Animator ChestAnimator;

	public GameObject ChiffreObject;
    public Animator ChiffreAnimator;
	public TextMesh ChiffreMesh;

	private Vector3 baseChiffreObjectScale;

	private float baseChiffreCharacterSize;

	protected bool chiffreOut;

	//-- 

	private bool bSpawnDiamonded, bSpawnSoulStone;

	public float RandomSpawnWidth = 4f;
	public float MinRandomHeight = 8f;
	public float MaxRandomHeight = 12f;
	
	public void Awake()
	{
		// Awake runs in edit mode too, because of ExecuteInEditMode.
		currentHP = MaxHP;
		hitCounter = 0;
		if (ChiffreMesh != null)
		{
			ChiffreMesh.text = string.Empty;

            baseChiffreCharacterSize = ChiffreMesh.characterSize;
            var meshRenderer = ChiffreMesh.GetComponent<MeshRenderer>();
            // Puts the number text on the "Avatar" sorting layer at order 51.
            meshRenderer.sortingLayerName = "Avatar";
            meshRenderer.sortingOrder = 51;
		}

		if (ChiffreObject != null)
		{
            // Kept so ResetChest can undo the growth applied by each hit.
            baseChiffreObjectScale = ChiffreObject.transform.localScale;
		}

		bSpawnDiamonded = false;
		bSpawnSoulStone = false;
	}

	
	public void OnTriggerEnter2D(Collider2D col)
	{
		// A hit counts only during play, only from an object carrying twHero, and only while the
		// chest is Locked; a chest set to Unlocked ignores further contact.
		if (twGameManager.GetGameManager().CurrentGameStatus == twGameManager.GameStatus.Playing &&
			col.GetComponent<twHero>() != null && CurrentChestStatus == ChestStatus.Locked)
		{
			TakeHit();

			//-- pool slash feedback
			var chestExplosion = PoolManager.GetPoolManager().ChestExplosionSlash.CallObject(transform.position);
			chestExplosion.PlayAnimation("Explosion_Coffre");
			PoolManager.GetPoolManager().playSlashFeedback(twGameManager.GetGameManager().Hero.transform.position);
			PoolManager.GetPoolManager().ChestExplosionSlash.ReCallObjectDelayed(chestExplosion, 1f);
			//-- 
			if (this is ChestDestructible)
				SoundManager.GetSoundManager().PlayWeakChestHit();
			else
				SoundManager.GetSoundManager().PlayChestHit();

			SoundManager.GetSoundManager().PlaySlash();
		}
	}

	public void Update()
	{
		if (Application.isPlaying)
		{
			if (twGameManager.GetGameManager().CurrentGameStatus == twGameManager.GameStatus.Playing)
			{
				// After a hit timerTouched is negative and counts back up to 0, clamped there.
				if (timerTouched < 0)
				{
					timerTouched += Time.deltaTime;
					if (timerTouched >= 0)
						timerTouched = 0;
				}
			}
		}
		else
		{
            // Edit-mode only: with the defaults 25 + 15 + 10 + 10 = 60, ProbaCoin1 becomes 40.
            float sum = ProbaCoin2 + ProbaCoin3 + ProbaDiamond + ProbaSoulStone;
            if (sum < 100)
            {
                ProbaCoin1 = 100 - sum;
            }
            else
                Debug.LogWarning("Editor - Chest.Update - You have too high proba of precious coins ! Total proba on 100% : " + sum);
		}
	}
    
	protected virtual void TakeHit()
	{
		timerTouched = -baseTimer;
		// With MaxHP at 0 or below the chest never loses hit points.
		if (MaxHP > 0)
			currentHP--;

        if (currentHP == 0 || MaxHP <= 0)
        {
            Singleton<twAchieveManager>.Instance.setProgress("TotalChestOpened", 1);
			ScoreManager.GetScoreManager().openedChests++;
        }

        // tasks n achievements
        hitCounter++;
        // Passes the chest's cumulative hit count, not a delta of 1.
        Singleton<twAchieveManager>.Instance.setProgress("ChestHits", hitCounter);
		System.Type type = GetType();

		// An exact type test, so only a plain ChestDestructible is excluded, not a class derived
		// from it.
		if(type != typeof(ChestDestructible))
			twDailyTasksManager.Instance.setProgress("_hitIronChestCounts", hitCounter, TaskType.EVENEMENT, Singleton<twUIManager>.Instance.InGameHud._showTaskTrack);

		PlayChestAnimation();
		SpawnRewardAboveChest();
	}

	protected void PlayChestAnimation()
	{
		if (ChestAnimator != null)
		{
			ChestAnimator.Play("Chest_Hit_Animation", 0, 0f);
		}

		// Grows on every hit; with the default 1.05, three hits give about 1.158 times the base
		// scale.
		ChiffreObject.transform.localScale*= ChiffreSizeCoeff;

		// The pop animation and the text enlargement happen only on the first hit after a reset,
		// tracked by chiffreOut.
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
	/// The number shown on the chest; here the running hit total.
	/// </summary>
	protected virtual int HitCount()
	{
		return hitCounter;
	}

	protected void SpawnRewardAboveChest()
	{
		//--
		float rand = Random.Range(0f, 100f);
		Coin.CoinType rewardType = Coin.CoinType.COIN1;
		// With the defaults, a roll of 5 gives a soul stone, 15 a diamond, 30 COIN3, 50 COIN2 and
		// 70 falls through to the COIN1 default.
		if (rand < ProbaSoulStone)
		{
			// Once either rare flag is set, later rolls in the soul-stone or diamond range give
			// COIN1 instead.
			if (bSpawnDiamonded || bSpawnSoulStone)
				rewardType = Coin.CoinType.COIN1;
			else
			{
				rewardType = Coin.CoinType.SOULSTONE;
				bSpawnSoulStone = true;
			}
		}
		else if(rand < ProbaDiamond + ProbaSoulStone)
		{
			if (bSpawnDiamonded || bSpawnSoulStone)
				rewardType = Coin.CoinType.COIN1;
			else
			{
				rewardType = Coin.CoinType.DIAMOND;
				bSpawnSoulStone = true;
			}
		}
		else if(rand < ProbaCoin3 + ProbaDiamond + ProbaSoulStone)
		{
			rewardType = Coin.CoinType.COIN3;
		}
		else if(rand < ProbaCoin3 + ProbaDiamond + ProbaCoin2 + ProbaSoulStone)
		{
			rewardType = Coin.CoinType.COIN2;
		}
		//--

		GameObject award = null;
		//-- instantiate corresponding prefab
		if (PrefabCoin != null && (rewardType == Coin.CoinType.COIN1 || rewardType == Coin.CoinType.COIN2 || rewardType == Coin.CoinType.COIN3))
		{
			award = GameObject.Instantiate(PrefabCoin);
		}
		else if (PrefabDiamond != null && rewardType == Coin.CoinType.DIAMOND)
		{
			award = GameObject.Instantiate(PrefabDiamond);
		}
		else if (PrefabSoulStone != null && rewardType == Coin.CoinType.SOULSTONE)
		{
			award = GameObject.Instantiate(PrefabSoulStone);
		}

		award.GetComponent<Coin>().CurrentCoinType = rewardType;
		//--

		award.transform.position = transform.position;

        // The full prefab scale is kept as the target the reward grows back to while it flies.
        Vector3 newScale = award.transform.localScale;

		int heightSign = 1;
		// Target x is drawn in [-2, 2] with the default width of 4, and the target sits 8 to 12
		// units above the chest with the default heights.
		Vector3 targetPosition = new Vector3(Random.Range(-RandomSpawnWidth/2, RandomSpawnWidth/2), award.transform.position.y + heightSign * Random.Range(MinRandomHeight, MaxRandomHeight), 0);
		
		float distance = Vector3.Distance(targetPosition, award.transform.position);

		award.transform.localScale = award.transform.localScale/2;

        // Requires a Pattern above the chest; world position is kept when reparenting.
        award.transform.SetParent(GetComponentInParent<Pattern>().transform, true);
	
		Collider2D [] colls = award.GetComponentsInChildren<Collider2D>();
		// Colliders stay off while the reward is in flight.
		foreach(Collider2D coll in colls)
			coll.enabled = false;

		// These four lists are appended together, so one index gives a reward with its target
		// position, target scale and starting distance.
		RewardSpawner.instance.spawningRewards.Add(award);
		RewardSpawner.instance.spawningTargets.Add(targetPosition);
		RewardSpawner.instance.spawningScaleTargets.Add(newScale);
		RewardSpawner.instance.spawningInitialDistances.Add(distance);
	}

	public virtual void ResetChest()
	{
		// Locks the chest again and clears the number and its scale so a reused chest starts like
		// a new one.
		currentHP = MaxHP;
		CurrentChestStatus = ChestStatus.Locked;

		hitCounter = 0;
		if (ChiffreMesh != null)
		{
			ChiffreMesh.text = string.Empty;
			ChiffreMesh.characterSize = baseChiffreCharacterSize;
		}
		ChiffreObject.transform.localScale = baseChiffreObjectScale;
		ChiffreAnimator.Play("Chest3Hit_Chiffre_Base");
		chiffreOut = false;
		bSpawnDiamonded = false;
		bSpawnSoulStone = false;
	}
}
