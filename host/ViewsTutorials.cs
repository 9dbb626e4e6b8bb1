using System.Collections.Generic;
using GameDefine;
using UnityEngine;

// The tutorial canvases' records, which their prefabs hold. Only what the code's keys name: which key each record saves,
// which canvas each step waits for and which of its buttons ends it. No texts (the prefabs' wording is not in the code).
static class Tutorials
{
	// The main-menu key tutorials: the main HUD's buttons whose clicks save their keys, the pointer shown over the first
	// one not done. The in-game ones: the two first-meet keys ToutorialIngameCollider raises, each shown with the arrow icon.
	public static void KeyTutorials(twUICanvasToutorial c)
	{
		c.lsToutMainmenu = new List<ToutorialRecordSetMainMenu>();
		foreach ((ToutorialTriggerKey key, string button) in new[] { (ToutorialTriggerKey.iPlaybtn, "btnStartGame"),
			(ToutorialTriggerKey.iScarfBtn, "btnGetScarf"), (ToutorialTriggerKey.iUpgradeHeroBtn, "btnUpgradeHero") })
			c.lsToutMainmenu.Add(new ToutorialRecordSetMainMenu
			{
				Refname = key.ToString(),
				_data = new ToutorialData { key = key },
				_show = new ToutorialShowControl_MainMenu { canvastag = twUICanvasTag.MainMenuHud, btnName = button },
			});
		c.lsTouInGame = new List<ToutorialRecordSetInGame>();
		foreach (ToutorialTriggerKey key in new[] { ToutorialTriggerKey.iFirstMeetCurrencyChest, ToutorialTriggerKey.iFirstMeetItemChest })
			c.lsTouInGame.Add(new ToutorialRecordSetInGame
			{
				Refname = key.ToString(),
				_data = new ToutorialData { key = key },
				_show = new ToutorialShowControl_InGame { bShowIcon = true, IconType = ToutIngameIcontype.iArrow },
			});
	}

	// The tutorial groups. The main line: start a game from the main HUD and leave the tutorial level by its dialog's exit
	// (saves iTutorialLevelCompleted, which ends the tutorial level; Pausing's btnHome rewinds this group), then take the
	// main tutorial reward (saves iMainTutoRewardCompleted); finishing the line saves its other keys. The trigger group:
	// once a scarf is unlocked (iTriggerShowScarf), the main HUD's scarf button (saves iScarfTutorialCompleted).
	// Each step points the finger effect at its button and ends when the button is clicked.
	public static void Groups(twUICanvasTutorialGroups g)
	{
		var finger = (twUITutorialGroupItem_ProcEffect_FingerAnim)ViewsBuild.Add(ViewsBuild.Node(g.transform, "FingerAnim").gameObject,
			typeof(twUITutorialGroupItem_ProcEffect_FingerAnim));
		finger.effectType = TutorialProcEffectType.iFingerAnim;
		g.lsEffects = new List<twUITutorialGroupItem_ProcEffect_Base> { finger };
		// the canvas sorts above the screens and dialogs; its mask, shown with a step's panel, covers the screen
		g.GetComponent<Canvas>().overrideSorting = true;
		g.GetComponent<Canvas>().sortingOrder = 10;
		g._imgMask.transform.SetParent(g._rootpanel.transform, false);
		g._imgMask.rectTransform.sizeDelta = g.GetComponent<RectTransform>().sizeDelta;

		g.lsMainGroupItems = new List<twUITutorialGroupItem>
		{
			Group(TutorialGroupTag.iGroupStartGame, TutorialGroupTriggerKey.iTutorialLevelCompleted,
				Step(twUICanvasTag.MainMenuHud, "btnStartGame"), Step(twUICanvasTag.Dlg_TutorialLevelCompleted, "btnExit")),
			Group(TutorialGroupTag.iGroupTutoReward, TutorialGroupTriggerKey.iMainTutoRewardCompleted,
				Step(twUICanvasTag.Dlg_MainTutorialReward, "btnExit")),
		};
		twUITutorialGroupItem scarf = Group(TutorialGroupTag.iGroupShowScarf, TutorialGroupTriggerKey.iScarfTutorialCompleted,
			Step(twUICanvasTag.MainMenuHud, "btnGetScarf"));
		scarf.triggerGroupActiveKey = TutorialGroupTriggerActiveKey.iTriggerShowScarf;
		g.lsTriggerGroupItems = new List<twUITutorialGroupItem> { scarf };
	}

	static twUITutorialGroupItem Group(TutorialGroupTag tag, TutorialGroupTriggerKey key, params twUITutorialGroupItem_Proc[] steps)
	{
		return new twUITutorialGroupItem { refname = tag.ToString(), sSaveTag = tag, TriggerKey = key, lsProc = new List<twUITutorialGroupItem_Proc>(steps) };
	}

	static twUITutorialGroupItem_Proc Step(twUICanvasTag canvas, string button)
	{
		return new twUITutorialGroupItem_Proc
		{
			refname = button,
			AttachCanvasTag = canvas,
			procTargetType = TutorialProcTargetType.iButton,
			sTargetName_Android = button,
			sTargetName_IOS = button,
			procEffectType = TutorialProcEffectType.iFingerAnim,
		};
	}
}
