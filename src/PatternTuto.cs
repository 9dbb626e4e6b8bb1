/*
 * A pattern of the tutorial level (twScrollingLevelTuto), which keeps generating copies of the
 * current tutorial pattern until one is validated. When the hero enters it, the in-game instruction
 * box shows its instruction (twTutoInfo, IconInstruction). Its objective is to get through it
 * unhit: when the hero leaves it by the top without having been hit inside it, it is validated and
 * tells the level, which moves on to the next tutorial pattern. A hit is the hero's status leaving
 * Ok while inside (the status it entered with does not count).
 */
using UnityEngine;

public class PatternTuto : Pattern {

	[Header("Tutorial")]
	public string twTutoInfo;
	public Sprite IconInstruction;

	[HideInInspector]
	public Pattern FollowingPattern;
	[HideInInspector]
	public int IndexValidated;
	[HideInInspector]
	public bool isValidated = false;

	private bool heroWasInside = false;
	private bool heroHit = false;
	private twHero.HeroStatus lastHeroStatus;

	public override void Update() {
		base.Update();
		if (Application.isPlaying) {
			if (IsHeroInside && !heroWasInside) {
				heroHit = false;
				lastHeroStatus = twGameManager.GetGameManager().Hero.CurrentHeroStatus;
				ShowInstruction();
			}
			if (IsHeroInside) {
				WatchHero();
			}
			heroWasInside = IsHeroInside;
		}
	}

	void WatchHero() {
		twHero.HeroStatus status = twGameManager.GetGameManager().Hero.CurrentHeroStatus;
		if (status != twHero.HeroStatus.Ok && lastHeroStatus == twHero.HeroStatus.Ok) {
			heroHit = true;
		}
		lastHeroStatus = status;
	}

	void ShowInstruction() {
		twScrollingLevelTuto level = twGameManager.GetGameManager().ScrollingLevel as twScrollingLevelTuto;
		TutoInstruction theTuto = Singleton<twUIManager>.Instance.InGameTutoInstruction;
		if (!isValidated) {
			theTuto.gameObject.SetActive(true);
			theTuto.ChangeText(twTutoInfo, IndexValidated + 1 >= level.PatternTutoPrefab.Count);
			theTuto.ChangePicture(IconInstruction);
		}
	}

	protected override void ExitPattern() {
		twHero hero = twGameManager.GetGameManager().Hero;
		bool byTheTop = hero.transform.position.y > transform.position.y + Height / 2;
		WatchHero();
		base.ExitPattern();
		if (byTheTop && !heroHit && !isValidated) {
			isValidated = true;
			(twGameManager.GetGameManager().ScrollingLevel as twScrollingLevelTuto).ValidatePatternTuto(this);
		}
	}
}
