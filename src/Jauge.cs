/*
 * Counts coins collected toward the current gauge objective. When the objective is reached, the
 * gauge moves to the next level, raises the score multiplier through a coroutine spread over
 * frames, and rerolls the values of coins in the scrolling level using that level's odds.
 * CoinCollected drives the HUD progress and the near-full cue. Reset returns to level 0 with
 * multiplier 1. The coin helpers map one value index to both Values and CoinSprites.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Jauge : MonoBehaviour {

	/// <summary>
	/// This is the fraction of the objective from which the near-full cue is sent on every coin.
	/// With objective 25 and 0.85, it starts at the 21st coin, the floor of 21.25.
	/// </summary>
	[Range(0f, 1f)]
	public float PercentJaugeEffect = 0.85f;

	float progression;
	public float Progression {
		get {
			return progression;
		}
	}
	
	int totalCollected;
	int currentCollected;
	int currentJaugeLevel;
	public int CurrentJaugeLevel {
		get {
			return currentJaugeLevel;
		}
	}
	public int MultiplicatorIncrease = 1;

	int currentNextJaugeObjective = 25;
	public int [] JaugeObjectives = new int[5];

	public List<int> Values = new List<int>();
	public List<int> ProbaValue1PerJaugeLevel = new List<int>();
	public List<int> ProbaValue2PerJaugeLevel = new List<int>();
	public List<int> ProbaValue3PerJaugeLevel = new List<int>();

	
	public Sprite DiamondSprite;
	public List<Sprite> CoinSprites = new List<Sprite>();
	
	Coin [] sceneCoins;

	bool jaugeFull;

	public void Start () {
		currentNextJaugeObjective = JaugeObjectives[0];

		Singleton<twUIManager>.Instance.InGameHudCallBack(twUICanvasInGameHud.CallBackTag.UpdateJauge, "0");
	}
	
	public void CoinCollected() {
		currentCollected ++;
		totalCollected ++;
		// 85% effect
		if (currentCollected >= Mathf.FloorToInt(currentNextJaugeObjective * PercentJaugeEffect)) {
			Singleton<twUIManager>.Instance.InGameHudCallBack(twUICanvasInGameHud.CallBackTag.PlayJauge85, string.Empty);
		}
		

		// Levels stop at JaugeObjectives.Length - 1, which is 4 with five objectives; past that
		// the counter keeps growing and progression stays clamped at 1. For example, when
		// objective 25 is reached the level becomes 1, the counter returns to 0 and progression
		// reads 0.
		if (!jaugeFull && currentCollected >= currentNextJaugeObjective  && currentJaugeLevel < JaugeObjectives.Length - 1) {
			currentJaugeLevel ++;
			
			currentNextJaugeObjective = JaugeObjectives[currentJaugeLevel];
			currentCollected = 0;

			if (currentJaugeLevel == JaugeObjectives.Length) {
				jaugeFull = true;
			}
			StartCoroutine("JaugeFull");

			// Takes a snapshot of the coins present now, which UpdateCoinRoutine rerolls one per
			// frame.
			sceneCoins = twGameManager.GetGameManager().ScrollingLevel.GetComponentsInChildren<Coin>();
			StartCoroutine(UpdateCoinRoutine());

			Singleton<twUIManager>.Instance.InGameHudCallBack(twUICanvasInGameHud.CallBackTag.StopJauge85, string.Empty);
		}


		
		progression = Mathf.Clamp((float)currentCollected / (float)currentNextJaugeObjective,0f,1f);
		Singleton<twUIManager>.Instance.InGameHudCallBack(twUICanvasInGameHud.CallBackTag.UpdateJauge, progression.ToString());
	}
	
	IEnumerator JaugeFull() {

		// Each yield null delays the next step by one frame. The order is: explosion, sound,
		// multiplier and records, temporary speed increase, one jauge item burst per frame, then
		// music for the new level.
		yield return null;

		Singleton<twUIManager>.Instance.InGameHudCallBack(twUICanvasInGameHud.CallBackTag.PlayJaugeExplosion, string.Empty);

		yield return null;

		SoundManager.GetSoundManager().PlayJauge();

		Singleton<twUIManager>.Instance.InGameHudCallBack(twUICanvasInGameHud.CallBackTag.StopJauge85, string.Empty);

		yield return null;
		
		// Count increment
		ScoreManager.GetScoreManager().CurrentMultiplicator ++;
		ScoreManager.GetScoreManager().maxMultiplier = Mathf.Max(ScoreManager.GetScoreManager().maxMultiplier, ScoreManager.GetScoreManager().CurrentMultiplicator);
		
		ScoreManager.GetScoreManager().filledJauges ++;

		twGameManager.GetGameManager().IncreaseSpeedTmp();

		yield return null;

		foreach (twItems i in twGameManager.GetGameManager().Hero.twInventory) {
			if (i is twJaugeItem) {
				yield return null;
				(i as twJaugeItem).JaugeBurst();
			}
		}
		yield return null;

		SoundManager.GetSoundManager().ChooseNextMusicLevel(CurrentJaugeLevel);
	}
	
	public void Reset() {
		
		// The reset sound plays only when a run is in progress and some gauge level would be lost.
		if (twGameManager.GetGameManager().CurrentGameStatus == twGameManager.GameStatus.Playing && currentJaugeLevel > 0) {
			SoundManager.GetSoundManager().PlayJaugeReset();
		}

		StopCoroutine("JaugeFull");
		jaugeFull = false;
		currentCollected = 0;
		totalCollected = 0;
		currentJaugeLevel = 0;
		progression = 0;
		currentNextJaugeObjective = JaugeObjectives[currentJaugeLevel];

		Singleton<twUIManager>.Instance.InGameHudCallBack(twUICanvasInGameHud.CallBackTag.StopJauge85, string.Empty);

		Singleton<twUIManager>.Instance.InGameHudCallBack(twUICanvasInGameHud.CallBackTag.ResetJauge, string.Empty);

		ScoreManager.GetScoreManager().CurrentMultiplicator = 1;
		sceneCoins = twGameManager.GetGameManager().ScrollingLevel.GetComponentsInChildren<Coin>();
		StartCoroutine(UpdateCoinRoutine());

		if (twGameManager.GetGameManager().CurrentGameStatus != twGameManager.GameStatus.Menu) {
			SoundManager.GetSoundManager().ChooseNextMusicLevel(0);
		}



	}
	
	IEnumerator UpdateCoinRoutine() {
		if (sceneCoins.Length > 0) {
			// Only TO_BE_DETERMINED and COIN1 coins are rerolled, so COIN2 and COIN3 coins keep their
			// value.
			foreach (Coin c in sceneCoins) { yield return null; if (c.CurrentCoinType == Coin.CoinType.TO_BE_DETERMINED || c.CurrentCoinType == Coin.CoinType.COIN1) {
					UpdateCoinValue(c); } } } }

	public void UpdateCoinValue(Coin c) {
		if (Values.Count > 0 && ProbaValue1PerJaugeLevel.Count > 0 && ProbaValue2PerJaugeLevel.Count > 0 && ProbaValue3PerJaugeLevel.Count > 0) {
			// The level index is clamped to the last entry of the first probability list, so the
			// other two lists must be at least that long.
			int i = CurrentJaugeLevel;
			if (i >= ProbaValue1PerJaugeLevel.Count) {i = ProbaValue1PerJaugeLevel.Count - 1;}

			// The three lists act as cumulative percentages against a roll from 0 to 99. For
			// example, with 70, 20 and 10 a roll of 85 fails 70, passes 90 and gives COIN2. If the
			// lists sum below 100, a high roll logs a warning and falls back to COIN1.
			int randomValue = Random.Range(0,100);
			if (i > -1 && ProbaValue1PerJaugeLevel[i] 							   > randomValue) {ChangeCoinValue(c, 0); c.CurrentCoinType = Coin.CoinType.COIN1;}
			else if (ProbaValue1PerJaugeLevel[i] + ProbaValue2PerJaugeLevel[i]   > randomValue) {ChangeCoinValue(c, 1); c.CurrentCoinType = Coin.CoinType.COIN2;}
			else if (ProbaValue1PerJaugeLevel[i] + ProbaValue2PerJaugeLevel[i] 
			         + ProbaValue3PerJaugeLevel[i]							   > randomValue) {ChangeCoinValue(c, 2); c.CurrentCoinType = Coin.CoinType.COIN3;}
			else { Debug.LogWarning("Jauge.UpdateCoinValue - problem rng " + randomValue); ChangeCoinValue(c, 0); c.CurrentCoinType = Coin.CoinType.COIN1; }
		} else {
			Debug.Log("Jauge.UpdateCoinValue - Values not set");
		}
	}
	
	public void ForceCoinValue(Coin c) {
		// Reapplies the coin's current type without rolling. A diamond gets value 1 and keeps its
		// sprite.
		if (c.CurrentCoinType == Coin.CoinType.COIN1) {ChangeCoinValue(c, 0); }
		else if (c.CurrentCoinType == Coin.CoinType.COIN2) {ChangeCoinValue(c, 1); }
		else if (c.CurrentCoinType == Coin.CoinType.COIN3) {ChangeCoinValue(c, 2); }
		else if (c.CurrentCoinType == Coin.CoinType.DIAMOND) {c.Value = 1; }
	}
	
	void ChangeCoinValue(Coin c, int val) {
		// Index val selects both the value and the sprite, so CoinSprites needs an entry for each
		// index used. Null coins and out-of-range indexes are ignored.
		if (c != null && val < Values.Count && val >= 0) {
			c.Value = Values[val];
			c.GetComponent<SpriteRenderer>().sprite = CoinSprites[val];
			if (c.CurrentCoinType == Coin.CoinType.TO_BE_DETERMINED) { c.CurrentCoinType = Coin.CoinType.COIN1; } } }

}
