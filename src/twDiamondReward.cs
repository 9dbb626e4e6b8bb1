/*
 * One-shot pickup. It adds RewardCount to the hero's run and total diamond counts, reports the
 * increment to achievements and the daily task, plays a sound, and returns null so nothing stays
 * equipped.
 */
using UnityEngine;

public class twDiamondReward : twItems {

	public int RewardCount = 100;

	void Awake(){

		this.itemName="钻石奖励";

	}

	public override twItems twEquip(twHero h){
		h.DiamondCollected += RewardCount;
		h.TotalDiamondCollected += RewardCount;
		this.itemName = "钻石+" + RewardCount;
		Singleton<twAchieveManager>.Instance.setProgress("TotalCollectedDiamonds", RewardCount);
		twDailyTasksManager.Instance.setProgress("_totalDiamondcollected", RewardCount, TaskType.INCREMENTATION, Singleton<twUIManager>.Instance.InGameHud._showTaskTrack);
		SoundManager.GetSoundManager().PlayDiamondPicked();
		return null;
	}

}
