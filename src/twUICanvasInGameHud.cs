using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class twUICanvasInGameHud : twUICanvasBase {
	#region CallBack Tags
	/// <summary>
	/// Tags understood by OnInGameHudCallBack; ResetItemsSlot, ResetSlotEquip and ResetSlotSkill
	/// have no case there and are ignored.
	/// </summary>
	public enum CallBackTag
	{
		PlayCollectibleAnim,
		PlayJauge85,
		StopJauge85,
		UpdateJauge,
		PlayJaugeExplosion,
		ResetJauge,
		ResetHearts,//心
		HeroLooseHeart,
		ResetHeartContainer,//容器
		
		ResetItemsSlot,
		ResetSlotEquip,//装备
		ResetSlotSkill,//技能
		StopHighScoreGlitter,
	}
	#endregion
	
	#region Jauge
	public Image JaugeImage;
	/// <summary>
	/// Height in UI units of one jauge level; it sizes the frame, the fill bar and the spacing of
	/// the segment bars.
	/// </summary>
	public float JaugePartLength = 100f;

	public Animator anim_Collected;

	/// <summary>
	/// Divider bars between levels; the bar at index i is enabled when the jauge reaches level i +
	/// 2.
	/// </summary>
	public List<Image> JaugeSegmentBarres = new List<Image>();

	public Image JaugeBar;
	/// <summary>
	/// Current jauge level, starting at 1; GrowJauge keeps it below jauge.JaugeObjectives.Length.
	/// </summary>
	public int CurrentJaugeLevel = 1;

	public Text InGameScore;
	public Text InGameCollectible;

	public Image HighScoreExplosion;
	public ParticleSystem HighScoreGlitter;

	/// <summary>
	/// Remembers that the 85% glow is on, so ShowJauge can start it again after the HUD has been
	/// hidden.
	/// </summary>
	private bool jauge85Playing = false;

	public List<Image> BloodImg = new List<Image>();

	public Transform BloodEffectPanle;

	/// <summary>
	/// Height of JaugeImage before any level is added, read once in OnEnable; every resize adds
	/// levels to this base.
	/// </summary>
	private float jaugeImageBaseHeightScale;

	private Jauge jauge;
	/// <summary>
	/// Guards the one-time setup in OnEnable so later enables only re-subscribe to events.
	/// </summary>
	private bool binited = false;
	#endregion

	#region Hearts
	[Header("Hearts")]
	public GameObject HeartPrefab;
	public RectTransform HeartsUp;
	public RectTransform HeartsBot;
	public Image UIHeartPrefab;
	public Sprite HUDFullHeart;
	public Sprite HUDEmptyHeart;

	public GameObject BrokenHeart;

	public List<Image> listHearts;
	/// <summary>
	/// Number of heart slots set by ResetHeartContainer; slots at or above this index stay hidden.
	/// </summary>
	private int curMaxHP;


	#endregion

	#region SlotItems
	[Header("SlotItems")]
	public twSlotItem ItemSlotPrefab;
	public twSlotSkill skillSlotPrefab;
	public RectTransform EquipItemsSlotRectTrans;
	public RectTransform SkillSlotRectrans;
	private twSlotSkill slotSkillBind;
	/// <summary>
	/// Slots built by ResetItemsSlot, kept so timer and text updates can find the slot for an item.
	/// </summary>
	private List<twSlotItem> slotsEquiped = new List<twSlotItem>();

	public Transform SkillEffectPanel;
	public List<Image> SkillEffectImg = new List<Image>();

	#endregion

	#region TaskTrackShow
	/// <summary>
	/// Banner that shows progress on a tracked task; only the first ShowItem in lsShowItem is ever
	/// filled.
	/// </summary>
	[Serializable]
	public class TaskTrackShow
	{
		/// <summary>
		/// One banner line: bUse marks it as in use, and am plays its fade-in.
		/// </summary>
		[Serializable]
		public class ShowItem
		{
			public bool bUse;
			public RectTransform panelitem;
			public Text textInfo;
			public Animator am;
		}
		public List<ShowItem> lsShowItem;

		/// <summary>
		/// Hides every line and clears its text; used before each new message and when the HUD
		/// fades in.
		/// </summary>
		public void DisableItems()
		{
			lsShowItem.ForEach (si => {
				si.bUse = false;
				si.panelitem.gameObject.SetActive(false);
				si.textInfo.text = string.Empty;
			});
		}

		/// <summary>
		/// sdes is a format string whose {0} receives the red "progress/count" text, e.g. progress
		/// 3 and count 5 become " 3/5" in red. The loop breaks after its first pass, so only
		/// lsShowItem[0] is used.
		/// </summary>
		public void ShowTaskTrackInfo(string sdes,int progress ,int count)
		{
			Debug.Log("ShowTaskTrackInfo:" + sdes + progress + "/" + count);
			DisableItems ();
			int cl = lsShowItem.Count;
			for (int i = 0; i < cl; i++) {
				lsShowItem [i].bUse = true;
				lsShowItem [i].textInfo.text = string.Format (sdes, " <color=#ff1616ff> " + progress + "/" + count + "</color>");
				lsShowItem [i].panelitem.gameObject.SetActive (true);
				lsShowItem [i].am.Play ("TaskTrackShow_fadein");
				break;
			}
		}
	}
	[Header("TaskTrackShow")]
	public twUICanvasInGameHud.TaskTrackShow _taskshow;

	public TutoInstruction ingametuto;


	/// <summary>
	/// Handed to twDailyTasksManager.setProgress so task progress can be shown here; set in
	/// OnEnable.
	/// </summary>
	public Action<string,int,int> _showTaskTrack;
	#endregion

	private Vector3 rotcooldown = Vector3.zero;

	private void OnEnable()
	{
		// One-time setup runs only once a game manager exists; until then each enable only
		// subscribes to events.
		if (twGameManager.GetGameManager () != null && !binited) {
			jauge = twGameManager.GetGameManager().Jauge;

			// Must be read before ResetJauge, which adds one level to this height.
			jaugeImageBaseHeightScale = JaugeImage.rectTransform.sizeDelta.y;
			ResetJauge();

			for(int i = 0; i< JaugeSegmentBarres.Count; i++){
				Image bar = JaugeSegmentBarres [i];
				// Moves bar i down by (i + 1) level lengths; with JaugePartLength 100, bar 0 drops
				// 100 and bar 1 drops 200, matching the level edges.
				bar.rectTransform.anchoredPosition = new Vector2 (bar.rectTransform.anchoredPosition.x, bar.rectTransform.anchoredPosition.y - (i + 1) * JaugePartLength);
			}

			// Resetting texts

			InGameScore.text = "0";
			InGameCollectible.text = "0";


			BloodImg.ForEach (im => {
				im.DOFade (0, 0.1f).Play();
			});
			BloodEffectPanle.gameObject.SetActive (false);
			SkillEffectPanel.gameObject.SetActive(false);
			_showTaskTrack = showTaskTrackInfo;
			binited = true;
		}

		// Subscribed on every enable and removed in OnDisable, so handlers are not stacked.
		_gEvent.OnGameSceneLoaded += new Action(OnGameSceneLoaded);

		if (twDailyTasksManager.Instance) {
			twDailyTasksManager.Instance.taskRecords += OnGameTaskComplete;
		}
	}





	private void showTaskTrackInfo(string desc,int progress,int count)
	{
		_taskshow.ShowTaskTrackInfo (desc, progress, count);
	}

	/// <summary>
	/// Every task record shows the completion dialog except the "_totallevelUpTimes" group; a null
	/// argument does nothing.
	/// </summary>
	private void OnGameTaskComplete(object sender, twDailyTasksEventArgs e)
	{
		if (e != null) {
			if (e.taskRecord.TaskGroup == "_totallevelUpTimes") {
				return;
			}
			showTaskCompleteDlg ();
		}
	}

	private void OnDisable()
	{
		_gEvent.OnGameSceneLoaded -= new Action(OnGameSceneLoaded);

		if (twDailyTasksManager.Instance) {
			twDailyTasksManager.Instance.taskRecords -= OnGameTaskComplete;
		}
	}

	private void OnGameSceneLoaded()
	{
		StartCoroutine (ShowWatchDialogProc ());
	}
	/// <summary>
	/// Turns touch input off and waits a frame before asking whether the start-of-game ad offer
	/// should appear. Touch comes back either in the dialog callback or right away when no offer is
	/// shown. Accepting the offer sets the hero's WatchViedioPlusEffect and shows a tip; declining
	/// clears the flag.
	/// </summary>
	System.Collections.IEnumerator ShowWatchDialogProc()
	{
		_gEvent.ChangeTouchModeEnabled (false);
		yield return null;
		bool bview =AdsManager.Instance.isStartGameDisplayAddition();		

		if (bview == true) {
			yield return null;
			// 弹出观看广告	
			Singleton<twUIManager>.Instance.ShowPreGameWatchViedioDlg(Singleton<twUIManager>.Instance.InGameHud,delegate (bool bok) {
				_gEvent.ChangeTouchModeEnabled (true);  
				if(bok)
				{
					twGameManager.GetGameManager().Hero.WatchViedioPlusEffect = true;
					Singleton<twUIManager>.Instance.ShowTips(null, true, "提 示", "恭喜，成功获得王的祝福", false, string.Empty, true, "确定", null, TextAnchor.MiddleCenter);
				}
				else
				{
					twGameManager.GetGameManager().Hero.WatchViedioPlusEffect = false;
				}
			});
		} else {
			_gEvent.ChangeTouchModeEnabled (true);
		}
		yield return null;
	}



	public void showTaskCompleteDlg()
	{
		StartCoroutine (ShowTaskCompleteDlg ());
	}

	/// <summary>
	/// Waits a frame, then shows the task-complete dialog over the HUD with a callback that does
	/// nothing.
	/// </summary>
	System.Collections.IEnumerator ShowTaskCompleteDlg()
	{
		yield return null;
		float fview = 1;

		float framdon = UnityEngine.Random.Range (0, 1f);
		bool bview= framdon <= fview;
		yield return null;

		Singleton<twUIManager>.Instance.ShowTaskCompleteDlg(Singleton<twUIManager>.Instance.InGameHud,delegate (bool bok) {
		});
		yield return null;
	}		

	/// <summary>
	/// Parameters are text: UpdateJauge needs a parsable float, ResetHeartContainer an integer, and
	/// HeroLooseHeart animates only for the exact, case-sensitive string "true".
	/// </summary>
	public void OnInGameHudCallBack(CallBackTag tag, string param) {
		switch(tag) {
			case CallBackTag.PlayCollectibleAnim:
				PlayCollectibleAnim();
				break;
			case CallBackTag.PlayJauge85:
				PlayJauge85();
				break;
			case CallBackTag.PlayJaugeExplosion:
				PlayJaugeExplosion();
				break;
			case CallBackTag.StopJauge85:
				StopJauge85();
				break;
			case CallBackTag.UpdateJauge:
				UpdateJauge(float.Parse(param));
				break;
			case CallBackTag.ResetJauge:
				ResetJauge();
				break;
			case CallBackTag.HeroLooseHeart:
				HeroLooseHeart(param.Equals("true"));
				break;
			case CallBackTag.ResetHeartContainer:
					ResetHeartContainer(int.Parse(param));
					break;
			case CallBackTag.ResetHearts:
				ResetHearts();
				break;
			case CallBackTag.StopHighScoreGlitter:
				StopHighScoreGlitter();
				break;
		}
	}

	private void PlayCollectibleAnim() {
		if (anim_Collected != null) {
			// Restarts the collect animation from its first frame on layer 0, even if it is
			// already playing.
			anim_Collected.Play("Animation HUD - Collect", 0, 0);
		}
	}

	/// <summary>
	/// progression runs from 0 to 1 across all levels so far: at level 2 with JaugePartLength 100,
	/// 0.5 gives a bar 100 high.
	/// </summary>
	private void UpdateJauge(float progression)
	{
		JaugeBar.rectTransform.sizeDelta = new Vector2(JaugeBar.rectTransform.sizeDelta.x, Mathf.Abs(Mathf.Lerp(0, CurrentJaugeLevel * JaugePartLength, progression)));
	}

	private void StopHighScoreGlitter()
	{
		Singleton<twUIManager>.Instance.UIParticalControl ("HighScoreGlitter" , false);
	}

	public void PlayJauge85() {
		// We need to update the glow when the jauge HUD gets visible again
		jauge85Playing = true;

		Singleton<twUIManager>.Instance.UIParticalControl ("Jauge85" , true);
		JaugeBar.GetComponent<Animator>().SetBool("Glow85", true);


	}

	public void StopJauge85() {
		jauge85Playing = false;

		Singleton<twUIManager>.Instance.UIParticalControl ("Jauge85" , false);
		JaugeBar.GetComponent<Animator>().SetBool("Glow85", false);
	}

	/// <summary>
	/// Restores the 85% glow once the HUD is visible again, if it was on before.
	/// </summary>
	public void ShowJauge()
	{
		if (jauge85Playing) {
			PlayJauge85();
		}
	}

	/// <summary>
	/// With bplay false the explosion particles stop and the jauge does not grow.
	/// </summary>
	public void PlayJaugeExplosion(bool bplay = true) {
		// Update the jauge status
		Singleton<twUIManager>.Instance.UIParticalControl ("JaugeExplosion" , bplay);
		if (bplay == true) {
			GrowJauge ();
		} 
	}

	private void GrowJauge()
	{
		CurrentJaugeLevel++;

		// Task progress gets the new level before the clamp below runs.
		twDailyTasksManager.Instance.setProgress ("_maxJaugeLevel",CurrentJaugeLevel,TaskType.EVENEMENT,Singleton<twUIManager>.Instance.InGameHud._showTaskTrack);

		
		// Past the last objective the level is held at Length - 1 and nothing is resized: with 4
		// objectives, levels go 2 and 3, then the next growth leaves it at 3.
		if (CurrentJaugeLevel >= jauge.JaugeObjectives.Length)
		{
			CurrentJaugeLevel = jauge.JaugeObjectives.Length - 1;
		}
		else
		{
			// Level 2 enables segment 0, level 3 segment 1, and so on.
			JaugeSegmentBarres[CurrentJaugeLevel - 2].enabled = true;

			// The frame is the base height plus one JaugePartLength per level, e.g. base plus 200
			// at level 2 with a part length of 100.
			JaugeImage.rectTransform.sizeDelta = new Vector2(JaugeImage.rectTransform.sizeDelta.x, jaugeImageBaseHeightScale + JaugePartLength * CurrentJaugeLevel);
			JaugeImage.GetComponent<Animator>().Play("HUD_JaugeBase_Grow");
		}
	}

	/// <summary>
	/// Returns to level 1: segments hidden, frame at base plus one level, fill bar empty, grow
	/// animation back to its idle state.
	/// </summary>
	public void ResetJauge()
	{
		CurrentJaugeLevel = 1;
		foreach (var item in JaugeSegmentBarres) {
			item.enabled = false;
		}

		JaugeImage.rectTransform.sizeDelta = new Vector2(JaugeImage.rectTransform.sizeDelta.x, jaugeImageBaseHeightScale + JaugePartLength);
		JaugeBar.rectTransform.sizeDelta = new Vector2(JaugeBar.rectTransform.sizeDelta.x, 0);

		JaugeImage.GetComponent<Animator>().Play("New State");
	}

	/// <summary>
	/// Rewrites the score and coin texts every frame: zero while the game is Starting, live values
	/// while it is Playing, left as they are otherwise.
	/// </summary>
	protected override void Update()
	{
		base.Update();

		if (twGameManager.GetGameManager() != null && twGameManager.GetGameManager().CurrentGameStatus == global::twGameManager.GameStatus.Starting) {
			InGameScore.text="0";
			InGameCollectible.text="0";
		}

		if (twGameManager.GetGameManager() != null && twGameManager.GetGameManager().CurrentGameStatus == global::twGameManager.GameStatus.Playing) {
			InGameScore.text=ScoreManager.GetScoreManager().CurrentScore.ToString();
			InGameCollectible.text=twGameManager.GetGameManager().Hero.twCoinPieceCollected.ToString();
		}
	}


	void HeroLooseHeart(bool animPlaying)
	{
		LooseOneHeart (animPlaying);
	}


	/// <summary>
	/// Each blood image fades to full over 0.3 s and back out over 0.3 s; the panel is hidden when
	/// a fade sequence completes.
	/// </summary>
	private void PlayRedGlow()
	{
		float fduration = 0.3f;
		BloodEffectPanle.gameObject.SetActive(true);
		BloodImg.ForEach (im => {
			Sequence sq=DOTween.Sequence();
			Tween t1= im.DOFade(1f, fduration);
			Tween t2= im.DOFade(0f, fduration);
			sq.Append(t1);
			sq.Append(t2);
			sq.Play().OnComplete(()=>{
				BloodEffectPanle.gameObject.SetActive(false);
			});

		});



	}

	/// <summary>
	/// Disables the collect animator and stops the glitter once the HUD has faded out.
	/// </summary>
	public override void FadeOutComplete() {
		base.FadeOutComplete();
		anim_Collected.enabled = false;
		StopHighScoreGlitter();
	}

	/// <summary>
	/// Re-enables the collect animator and clears any task banner left from before.
	/// </summary>
	public override void FadeInComplete()
	{
		base.FadeInComplete();
		anim_Collected.enabled = true;
		_taskshow.DisableItems ();
	}

	protected override void OnBack()
	{
		base.OnBack ();
	}

	/// <summary>
	/// Hides and empties every heart, then shows the first MaxHp as full. MaxHp must not exceed
	/// listHearts.Count, since the second loop indexes the list directly. Nothing changes if
	/// HeartsUp or HeartsBot is unset.
	/// </summary>
	public void ResetHeartContainer(int MaxHp) {
		Debug.Log ("ResetHeartContainer");
		if (HeartsUp != null && HeartsBot != null) {
			curMaxHP = MaxHp;
			for (int i = 0; i < listHearts.Count; i++) {
				listHearts [i].sprite = HUDEmptyHeart;
				listHearts [i].gameObject.SetActive (false);
			}
			for (int i = 0; i < MaxHp; i++) {
				listHearts [i].gameObject.SetActive (true);
				listHearts [i].sprite = HUDFullHeart;
			}
		}
	}

	/// <summary>
	/// Finds the smallest width and height among the hearts, starting from 9999, and gives every
	/// heart a square preferred size equal to the smaller of the two.
	/// </summary>
	private void resizeHearts()
	{
		Vector2 ResizeScale = new Vector2 (9999,9999);
		foreach (Image item in listHearts) {
			ResizeScale= Vector2.Min(item.GetComponent<RectTransform>().sizeDelta,ResizeScale);
		}

		if (ResizeScale != Vector2.zero) {
			foreach (Image item in listHearts) {
				item.GetComponent<LayoutElement> ().preferredWidth = Mathf.Min(ResizeScale.x,ResizeScale.y);
				item.GetComponent<LayoutElement> ().preferredHeight = Mathf.Min(ResizeScale.y,ResizeScale.x);
			}
		}
	}


	/// <summary>
	/// Shows hearts below the hero's HP as full, those from HP up to curMaxHP as empty, and hides
	/// the rest. With HP 2, curMaxHP 4 and five slots: 0 and 1 full, 2 and 3 empty, 4 hidden. If HP
	/// exceeds either the slot count or curMaxHP, nothing changes.
	/// </summary>
	public void ResetHearts()
	{
		Debug.Log ("ResetHearts");
		{
			if(twGameManager.GetGameManager ().Hero.CurrentHp <= listHearts.Count && twGameManager.GetGameManager ().Hero.CurrentHp <= curMaxHP)
			{ 
				for (int i = 0; i < listHearts.Count; i++) {
					if (i >= twGameManager.GetGameManager ().Hero.CurrentHp) {
						if (i < curMaxHP) 
						{
							listHearts [i].gameObject.SetActive (true);
							listHearts [i].sprite = HUDEmptyHeart;
						}
						else
						{
							listHearts [i].gameObject.SetActive (false);
							listHearts [i].sprite = HUDEmptyHeart;
						}
					} else {
						listHearts [i].gameObject.SetActive (true);
						listHearts [i].sprite = HUDFullHeart;
					}
				}
			}

		}
	}


	public void LooseOneHeart(bool animPlaying) {
		Debug.Log ("LooseOneHeart");
		Image heartTolose = null;

		// Looking for a not broken heart
		for (int i = listHearts.Count - 1; i >= 0; i--) {
			if (listHearts [i].gameObject.activeSelf) {
				Image currentHeart = listHearts [i];
				if (currentHeart.enabled && currentHeart.sprite == HUDFullHeart) {
					heartTolose = currentHeart;
					break;
				}
			}
		}

		// If no heart is full, nothing happens.
		if (heartTolose != null) {
			if (animPlaying) {
				GameObject lostHeart = (GameObject)Instantiate (BrokenHeart);
				// The broken-heart copy is placed on the particle canvas at the lost heart's
				// position, then destroyed after one second.
				lostHeart.GetComponent<RectTransform> ().SetParent (Singleton<twUIManager>.instance.ParticuleCanvas.GetComponent<RectTransform> ());
				lostHeart.GetComponent<RectTransform> ().localScale = Vector3.one;
				lostHeart.GetComponent<RectTransform> ().position = heartTolose.rectTransform.position;

				lostHeart.GetComponent<Animator> ().Play ("HUD_Coeur_Lose");
				Destroy (lostHeart, 1f);

				PlayRedGlow ();
				heartTolose.sprite = HUDEmptyHeart;
			} else {
				heartTolose.sprite = HUDEmptyHeart;
			}
		}
	}

	/// <summary>
	/// Replaces the bound-skill slot with a new one for hero.twBindInventory and copies its
	/// SkillEffectBG into the skill flash images. The skill timer and cooldown methods use
	/// slotSkillBind, so this must run before them.
	/// </summary>
	public void ResetSkillSlot()
	{
		if (skillSlotPrefab != null && SkillSlotRectrans != null) {
			if (slotSkillBind != null) {
				Destroy (slotSkillBind.gameObject);
			}
			twHero hero = twGameManager.GetGameManager ().Hero;

			if (hero != null && hero.twBindInventory != null) {
				// We instantiate the UISlot into the parent
				twBindSkillItem item = hero.twBindInventory;
				slotSkillBind = Instantiate (skillSlotPrefab);

				if (item.HUDImage != null) {
					slotSkillBind.Icon.sprite = item.HUDImage;
				} 
				slotSkillBind.transform.SetParent (SkillSlotRectrans);
				slotSkillBind.transform.localScale = Vector3.one;
				slotSkillBind.GetComponent<RectTransform> ().anchoredPosition3D = Vector3.zero;
				slotSkillBind.PanelTimer.SetActive (false);
				slotSkillBind.Item = item;
				for (int i = 0; i < SkillEffectImg.Count; i++) {
					SkillEffectImg [i].sprite = slotSkillBind.Item.SkillEffectBG;
				} 
			}
		} else {
			Debug.LogWarning ("UIJauge.ResetItemSlot - Item slot not set properly, please check the UIJauge component");
		}
	}

	/// <summary>
	/// Rebuilds the equipment slots: the old ones are destroyed, then one slot is made per non-null
	/// inventory item, with timer and multiplier hidden. Jauge items refresh their slot after it
	/// has been added to slotsEquiped.
	/// </summary>
	public void ResetItemsSlot() {
		if (ItemSlotPrefab != null && EquipItemsSlotRectTrans != null && SkillSlotRectrans != null) {
			// We delete all the old UISlotItem
			for (int i = 0; i < slotsEquiped.Count; i++) {
				Destroy(slotsEquiped[i].gameObject);
			}
			slotsEquiped.Clear();
			twHero hero = twGameManager.GetGameManager().Hero;
			if (hero != null) {
				// --
				// We instantiate one prefab item per item of the hero, and we stock them in memory in case we need to update them
				foreach(twItems item in hero.twInventory) {
					if (item != null) {
						// We instantiate the UISlot into the parent
						twSlotItem slotItem = Instantiate(ItemSlotPrefab);
						if (item.HUDImage != null) {
							slotItem.Icon.sprite = item.HUDImage;
						} 

						slotItem.transform.SetParent(EquipItemsSlotRectTrans);
						slotItem.transform.localScale = Vector3.one;
						slotItem.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
						slotItem.PanelTimer.SetActive(false);
						slotItem.PanelMultiplier.SetActive(false);
						slotItem.Item = item;
						slotsEquiped.Add(slotItem);
						if(item is twJaugeItem)
						{
							item.ResfreshSlot();
						}
					}
				}
			}
		} else {
			Debug.LogWarning ("UIJauge.ResetItemSlot - Item slot not set properly, please check the UIJauge component");
		}
	}



	/// <summary>
	/// Updates the first slot whose item matches: it swaps the multiplier for the timer and rounds
	/// the time up, so 2.1 s left shows "3".
	/// </summary>
	public void UpdateItemTimer(twDurationItem durationItem) {
		foreach (twSlotItem slot in slotsEquiped) {
			if (durationItem.Equals(slot.Item)) {
				// We activate and update the corresponding counter
				slot.PanelMultiplier.SetActive(false);
				slot.PanelTimer.SetActive(true);
				
				slot.Timer.text = Mathf.CeilToInt(durationItem.TimeLeft).ToString();
				break;
			}
		}
	}

	/// <summary>
	/// Shows the remaining active time in place of the cooldown, rounded up.
	/// </summary>
	public void UpdateSkillItemTimer(twBindSkillItem durationItem) {
		if (durationItem.Equals (slotSkillBind.Item)) {
			if(slotSkillBind.CoolDown.gameObject.activeSelf)
			{
				slotSkillBind.CoolDown.gameObject.SetActive (false);
			}
			slotSkillBind.PanelTimer.SetActive (true);

			slotSkillBind.Timer.text = Mathf.CeilToInt (durationItem.TimeLeft).ToString ();

		}

	}


	/// <summary>
	/// While the skill is active, flashes the effect images in and out over 0.3 s each and marks
	/// the effect as played until a flash ends. Otherwise it hides the panel and clears the mark.
	/// </summary>
	public void UpdateSkillItemEffect(twBindSkillItem item) {
		if (item.SkillActive) {
			item.bEffectPlayed = true;
			float fduration = 0.3f;
			SkillEffectPanel.gameObject.SetActive(true);
			SkillEffectImg.ForEach (im => {
				Sequence sq=DOTween.Sequence();
				Tween t1= im.DOFade(1f, fduration);
				Tween t2= im.DOFade(0f, fduration);
				sq.Append(t1);
				sq.Append(t2);
				sq.Play().OnComplete(()=>{
					item.bEffectPlayed = false;
				});

			});
		} else {
			SkillEffectPanel.gameObject.SetActive(false);
			item.bEffectPlayed = false;
		}
	}

	public void UpdateSkillItemCoolDown(twBindSkillItem durationItem) {
		if (durationItem.Equals (slotSkillBind.Item)) {
			if(slotSkillBind.PanelTimer.activeSelf)
			{
				slotSkillBind.PanelTimer.SetActive (false);
			}
			if(!slotSkillBind.CoolDown.gameObject.activeSelf)
			{
				slotSkillBind.CoolDown.gameObject.SetActive (true);
			}


			if (durationItem.TimeCoolDown == 0) {
				lastrotation = 0;
			}

			// TimeCoolDown is used as a 0 to 1 fraction: 0.25 gives a fill of 0.75, and 0 gives a
			// full overlay.
			slotSkillBind.CoolDown.fillAmount = 1f - durationItem.TimeCoolDown;

		}

	}

	private float lastrotation = 0;

	/// <summary>
	/// Shows text in the multiplier panel of the first matching slot, hiding its timer.
	/// </summary>
	public void UpdateItemText(twItems item, string text) {
		foreach (twSlotItem slot in slotsEquiped) {
			if (item.Equals(slot.Item)) {
				// We activate and update the corresponding counter
				slot.PanelTimer.SetActive(false);
				slot.PanelMultiplier.SetActive(true);
				slot.Multiplier.text = text;
				break;
			}
		}
	}
}
