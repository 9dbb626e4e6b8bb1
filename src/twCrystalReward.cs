/*
 * One-shot pickup. It adds Rewardcount to the hero's crystal and total coin counts, reports the
 * new crystal total to the daily task and the increment to achievements, updates the gauge, and
 * returns null so nothing stays equipped.
 */
using UnityEngine;

public class twCrystalReward : twItems {

	public int Rewardcount = 100;

	void Awake(){

		this.itemName="水晶奖励";

	}

	public override twItems twEquip(twHero h){
		h.twCrystalCollected += Rewardcount;
		h.TotalCoinCollected += Rewardcount;
		this.itemName = "水晶+" + Rewardcount;
		twDailyTasksManager.Instance.setProgress("_crystalcollected", h.twCrystalCollected, TaskType.EVENEMENT, Singleton<twUIManager>.Instance.InGameHud._showTaskTrack);
		Jauge jauge = twGameManager.GetGameManager().Jauge;
		Singleton<twAchieveManager>.Instance.setProgress("TotalCollectedCoins", Rewardcount);
		jauge.CoinCollected();
		return null;
	}

}
