/*
 * The run's score and counters. AddScore adds an amount times the jauge multiplier
 * (CurrentMultiplicator, 1 until a jauge fills). The game manager resets the score and counters when
 * a run starts or ends; the universe goes back to the first one with the score. Milestones give
 * AssetDistance100 or AssetDistance500 times the current universe.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first instance to wake; GetScoreManager returns null until then.
	/// </summary>
	static ScoreManager selfHook = null;
	public static ScoreManager GetScoreManager()
	{
		return selfHook;
	}

	[Header("Milestones")]
	public float AssetDistance100 = 100f;
	public float AssetDistance500 = 500f;

	[Header("Run")]
	// Raised by each castle shop passed; the first universe is 1.
	public int CurrentUnivers = 1;
	public int CurrentMultiplicator = 1;
	public int maxMultiplier = 1;
	public int killedEnemies;
	public int openedChests;
	public int brokenRocks;
	public int filledJauges;

	float currentScore;
	public float CurrentScore
	{
		get { return currentScore; }
	}

	void Awake()
	{
		if (selfHook == null)
		{
			selfHook = this;
			if (transform.parent == null)
			{
				DontDestroyOnLoad(gameObject);
			}
		}
		else
		{
			Destroy(this);
		}
	}

	/// <summary>
	/// For example, a coin of 4 with the multiplier at 3 adds 12.
	/// </summary>
	public void AddScore(float amount)
	{
		currentScore += amount * CurrentMultiplicator;
	}

	public void ResetCurrentScore()
	{
		currentScore = 0;
		CurrentUnivers = 1;
	}
}
