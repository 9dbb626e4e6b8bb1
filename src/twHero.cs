/*
 * Unity component that runs the hero's life cycle in a run: hit points, the short Hurt window
 * after a hit, the death countdown with its circle, revival, and the visuals that item effects
 * attach to the avatar. Item pickups and score or crystal bonuses are passed straight to the
 * HeroState component found in Awake. FixedUpdate returns early while an ad plays. Otherwise,
 * during Playing it clears tutorial tips and ends the Hurt window. During EndScore with a Dead
 * hero it counts down TimerDeath and then calls finalDeath. Whenever the hero is Ok or Hurt, it
 * grows a leftover death circle and then removes it. A hit runs HeroHit, then HeroHitRoutine, and
 * may reach CreateDeathCircle; a revival runs ReviveHero and SpawnHeroRebirth, and ends when
 * EndHeroRebirth sets the circle expanding.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;
public class twHero : MonoBehaviour {
	/// <summary>
	/// Life states of the hero. Ok and Hurt let FixedUpdate grow the death circle, Dead drives the
	/// countdown, and finalDeath sets FinalDeath.
	/// </summary>
	public enum HeroStatus {
		Ok,		
		Hurt,  
		Dead,
		DeadMenu,
		FinalDeath    
	};
	// ProgressVal
	ObfuscatedInt _twCoinPieceCollected = new ObfuscatedInt();
	public int twCoinPieceCollected { get{ return _twCoinPieceCollected.Value; } set{ _twCoinPieceCollected.Value = value; } }
	ObfuscatedInt _twScore = new ObfuscatedInt();
	public int twScore { get{ return _twScore.Value; } set{ _twScore.Value = value; } }
	ObfuscatedInt _twCrystalCollected = new ObfuscatedInt();
	public int twCrystalCollected { get{ return _twCrystalCollected.Value; } set{ _twCrystalCollected.Value = value; } }
	[SerializeField]
	int currentHp = 3;
	public int MaxHp = 3;
	/// <summary>
	/// Seconds a hit keeps the hero in Hurt. With a 0.02 s fixed step and a value of 1, FixedUpdate
	/// returns the hero to Ok after roughly 50 steps.
	/// </summary>
	public float HurtInvincibleTime = 1f;
	private bool _bwatcheffect = false;
	public bool WatchViedioPlusEffect{ get{ return _bwatcheffect; } set{ _bwatcheffect = value; } }
	public twHero.HeroStatus CurrentHeroStatus;
	/*Item settings*/
	public float currentHurtInvicibletime = 0;
	private twGameManager gameManager;
	private bool isInShop = false;
	public bool IsInShop {
		get { return isInShop; }
		set { isInShop = value; }
	}
	/// <summary>
	/// While true, the EndScore countdown branch of FixedUpdate is skipped as a whole, both the
	/// timer and the circle shrink.
	/// </summary>
	private bool _pausedeathtimer = false;
	public bool PauseDeathTimer {
		get { return _pausedeathtimer; }
		set { _pausedeathtimer = value; }
	}
	private GameObject circleDeath;						//space that indicated how much time heor can die
	public GameObject CircleDeathPrefab;				//prefab to create circleDeath
	[Range(0.01f, 1f)]
	public float CircleDeathAnimationSpeed = 0.2f;
	/// <summary>
	/// Lower bound for the circle's scale during the countdown. Times 100, it is also the scale the
	/// circle grows to after revival.
	/// </summary>
	public float CircleDeathShrinkedSize = 2f;
	public GameObject CircleDeath{get{return circleDeath;}set{circleDeath = value;}}
	public List<Items> Inventory = new List<Items>();
	public List<twItems> twInventory = new List<twItems>();
	public twBindSkillItem twBindInventory;

	//death timers
	public float TimerDeath = 8f;		//time before hero go to a final state for the circle
	[SerializeField]
	private Pattern currentPattern;
	public Pattern CurrentPattern{get{return currentPattern;}set{currentPattern = value;}}
	/// <summary>
	/// Seconds spent in the countdown. ReviveHero resets it to 0, and finalDeath and
	/// ShortcutDeathTimer set it to TimerDeath.
	/// </summary>
	private float currentTimerDeath = 0f;
	public bool dontTimeout = false;
	public HeroState CurrentHeroState{
		get{ return _currenths; }
		set{ _currenths = value; }
	}
	/*Render*/
	[Header("Feedback Target")]
	public GameObject AvatarSword;							//Sword in itself
	public GameObject AvatarLeftHand;
	public GameObject AvatarCrown;
	[Header("Feedback prefabs")]
	public GameObject InvincibilityBubblePrefab;
	private GameObject currentInvincibilityBubble;
	public GameObject GoldenSwordPrefab;
	private GameObject currentGoldenSword;
	public GameObject InsaneSwordPrefab;					
	private GameObject currentInsaneSword;
	public GameObject GodMidasWandPrefab;					
	private GameObject currentGodMidasWand;
	public Sprite GodMidasCrown;          //replace current crown
	public Vector3 ScaleGodMidasCrown = Vector3.one;
	public Vector3 OffsetGodMidasCrown;					
	public Material BaseCape;		
	public Material InsaneCape;
	private Color baseWoodenSwordColor;
	private Sprite baseCrownSprite;
	public GameObject TombStonePrefab;

	public GameObject HeroRebirthPrefab;
	private GameObject heroRebirth;
	/// <summary>
	/// Set by EndHeroRebirth. While true, the countdown branch is blocked and the circle keeps
	/// growing; it is cleared when the circle reaches full size or when DestroyCircleDeath runs.
	/// </summary>
	private bool deathCircleExpanding;				//circle that wip out everything spawn in a flower fashion to show the rebirth
	/// <summary>
	/// Set on a tutorial death and by SpawnTombStone. It drives the branch of FixedUpdate that
	/// shrinks the circle to 0.05.
	/// </summary>
	private bool deathCircleClosing;
	public GameObject BrokenHeartPrefab;

	/*Scarf*/
	public GameObject circleClick;				//circle that avateit turning right when rendering a skill or item
	private bool isTakingHit;
	public LineRenderer ScarfRender;
	public GameObject handClick;				//hand that avateit turning right when rendering a skill or item
	[SerializeField]
	GameObject mainMagic;
	public GameObject HandClickCanvasPrefab;				
	private GameObject mainMagicCanvas;
	private bool blinkCheck = false;

	/*Scarf in game param*/
	[Header("InGame Scarf Param")]
	public GameObject ScarfGraphic;						//What's displayed on avateit scarf when not used
	public GameObject TouchGraphic;
	public Transform ScarfRoot;							//What's displayed on avateit scarf when used
	public Vector3 vtScarfOffset;
	public List<LineRenderer> lsScarfRenders;
	public int SingleScarfLength = 20;
	public float fSingleStartWidth = 0.2f;
	public float fSingleEndWidth = 0.4f;
	public int MultiScarfLength = 15;
	public float fMultiStartWidth = 0.1f;
	public float fMultiEndWidth = 0.2f;
	private HeroState _currenths;

	/// <summary>
	/// Finds the "Main magic" child by exact name when none is assigned, then hides it. HeroState
	/// must sit on the same GameObject and is set up here, before Start, so that IntBindSkill can
	/// query it.
	/// </summary>
	void Awake(){
		if (mainMagic == null) {
			for (int i = 0; i< transform.childCount; i++) {	
				if (transform.GetChild (i).name.Equals ("Main magic")) {
					mainMagic = transform.GetChild (i).gameObject;
					break;
				}
			}
			mainMagic.SetActive (false);
		}
		_currenths = this.GetComponent<HeroState> ();
		_currenths.InitHeroState ();
	}
	/// <summary>
	/// Loads the saved totals. TotalCoinCollected receives the stored crystal total.
	/// </summary>
	void GetProgressParam(){
		TotalCoinCollected = twGameProgress.GetTotalGetCrystalNum ();
		TotalDiamondCollected = twGameProgress.GetTotalGetDiamondNum ();
		TotalSoulStoneCollected = twGameProgress.GetTotalGetSoulStoneNum ();
	}

	/// <summary>
	/// Writes the totals back, using the same pairing as GetProgressParam.
	/// </summary>
	public void SetProgressParam()
	{
		twGameProgress.SetTotalGetCrystalNum (TotalCoinCollected);
		twGameProgress.SetTotalGetDiamondNum (TotalDiamondCollected);
		twGameProgress.SetTotalGetSoulStoneNum (TotalSoulStoneCollected);
	}

	/// <summary>
	/// Equips the bound skill from HeroState, if there is one, and keeps the result. The HUD skill
	/// slot is reset in both cases.
	/// </summary>
	void IntBindSkill() {
		twBindSkillItem tbs = _currenths.GetBindSkill ();
		if (tbs != null) {
			twBindInventory = (twBindSkillItem)tbs.twEquip(this);
			Singleton<twUIManager>.Instance.InGameHud.ResetSkillSlot ();
		}
		else 
			Singleton<twUIManager>.Instance.InGameHud.ResetSkillSlot ();
	}

	ObfuscatedInt diamondCollected = new ObfuscatedInt();
	public int DiamondCollected {
		get{ return diamondCollected.Value; } 
		set{ diamondCollected.Value = value; } 
	}

	ObfuscatedInt soulstoneCollected = new ObfuscatedInt();
	public int SoulStoneCollected {
		get{ return soulstoneCollected.Value; } 
		set{ soulstoneCollected.Value = value; } 
	}

	ObfuscatedInt totalCoinCollected = new ObfuscatedInt();
	public int TotalCoinCollected {
		get{ return totalCoinCollected.Value; } 
		set{ totalCoinCollected.Value = value; } 
	}
	ObfuscatedInt totalDiamondCollected = new ObfuscatedInt();
	public int TotalDiamondCollected {
		get{ return totalDiamondCollected.Value; } 
		set{ totalDiamondCollected.Value = value; } 
	}
	ObfuscatedInt totalsoulstoneCollected = new ObfuscatedInt();
	public int TotalSoulStoneCollected {
		get{ return totalsoulstoneCollected.Value; } 
		set{ totalsoulstoneCollected.Value = value; } 
	}

	/// <summary>
	/// The game manager is only fetched here, so FixedUpdate does nothing that depends on the game
	/// until Start has run. Animator layer 1 is the one raised to weight 1 during Hurt.
	/// </summary>
	void Start(){
		gameManager = twGameManager.GetGameManager ();
		TouchGraphic.GetComponentInChildren<Animator> ().SetBool ("dead", false);
		TouchGraphic.GetComponentInChildren<Animator> ().SetBool ("finalDeath", false);
		TouchGraphic.GetComponentInChildren<Animator> ().SetLayerWeight (1, 0f);
		IntBindSkill ();
		GetProgressParam ();
		dontTimeout = false;
	}
	public int CurrentHp{
		get{ return currentHp; }
		set{ currentHp = value; }
	}
	public void FixedUpdate() {
		if (gameManager != null && gameManager.adPlaying) {
			Debug.Log ("Ad playing, the player can revive soon.");
			return;
		}

		// While Playing, this ends the Hurt window. The strict > means the window lasts slightly
		// longer than HurtInvincibleTime.
		if (gameManager != null && gameManager.CurrentGameStatus == twGameManager.GameStatus.Playing) {
			destroyAllTips ();
			currentHurtInvicibletime += Time.fixedDeltaTime;
			if(CurrentHeroStatus == twHero.HeroStatus.Hurt && currentHurtInvicibletime > HurtInvincibleTime) {
				currentHurtInvicibletime = 0;
				CurrentHeroStatus = twHero.HeroStatus.Ok;
				TouchGraphic.GetComponentInChildren<Animator> ().SetBool ("hurt", false);
				TouchGraphic.GetComponentInChildren<Animator> ().SetLayerWeight (1, 0f);
			}
		}
		//hero dead
		else if(gameManager != null && gameManager.CurrentGameStatus == twGameManager.GameStatus.EndScore && CurrentHeroStatus == twHero.HeroStatus.Dead && !deathCircleExpanding && !_pausedeathtimer){
			currentTimerDeath += Time.fixedDeltaTime;

			//final death of hero
			//space shriking processing
			if(circleDeath != null){
				if(circleDeath.transform.localScale.x > CircleDeathShrinkedSize){
					// Lerps toward a target 0.5 below the bound so that it crosses the bound in a
					// few steps and then snaps to it. With bound 2, scale 5 and speed 0.2, the
					// scale goes 5, 4.3, 3.74 and so on, until it is 2 or less and is set to 2.
					Vector3 tmp = Vector3.Lerp(circleDeath.transform.localScale,new Vector3(CircleDeathShrinkedSize-0.5f, CircleDeathShrinkedSize-0.5f, 1),CircleDeathAnimationSpeed);
					if(tmp.x <= CircleDeathShrinkedSize)
						tmp = new Vector3(CircleDeathShrinkedSize, CircleDeathShrinkedSize, 1);
					circleDeath.transform.localScale = tmp;
				}
			}

			// finalDeath sets the status to FinalDeath, so this branch stops from the next step
			// on.
			if(currentTimerDeath >= TimerDeath){
				finalDeath();
			}
			// Seconds shown to the player, rounded up. With TimerDeath 8 and 2.3 s elapsed, the
			// display shows 6. It is clamped at 0 once the time runs out.
			int timer = Mathf.CeilToInt (TimerDeath - currentTimerDeath);
			if (timer < 0)
				timer = 0;
			Singleton<twUIManager>.Instance.CallCavasAction (twUICanvasTag.EndGame, "deathTimerValue", timer);
		}

		//circle of death grow not so fast
		if(CurrentHeroStatus == twHero.HeroStatus.Hurt || CurrentHeroStatus == twHero.HeroStatus.Ok){
			if (circleDeath != null) 
			{
				//multiply by 100 for prevent miss calculation
				Vector3 tmp = Vector3.MoveTowards(circleDeath.transform.localScale,new Vector3(CircleDeathShrinkedSize*100f, CircleDeathShrinkedSize*100f, 1),(5f+ gameManager.ScrollingLevel.scrollingSpeed)*Time.fixedDeltaTime);

				// Reaching full size ends the expansion. EndHeroRebirth also schedules
				// DestroyCircleDeath after 4 s, and whichever comes first removes the circle.
				if(tmp.x >= CircleDeathShrinkedSize*100){
					tmp = new Vector3(CircleDeathShrinkedSize*100f, CircleDeathShrinkedSize*100f, 1);
					deathCircleExpanding = false;
				}

				circleDeath.transform.localScale = tmp;
				// Stop to expend when not shown.
				if (!deathCircleExpanding) {
					Destroy (circleDeath);
					circleDeath = null;
				}
			}
		}
		else if(deathCircleClosing){
			Vector3 tmp = Vector3.MoveTowards(circleDeath.transform.localScale,new Vector3(0.05f, 0.05f, 1),3*Time.fixedDeltaTime);
			if(tmp.x <= 0.1f){
				tmp = new Vector3(0.05f, 0.05f, 1);
				deathCircleClosing = false;
			}
			circleDeath.transform.localScale = tmp;

			circleDeath.transform.position = transform.position;
			if(!deathCircleClosing){
				circleDeath.transform.localScale = Vector3.one;
				circleDeath.transform.position += new Vector3(100.0f, 0.0f, 0.0f);
			}
		}
    }
	/// <summary>
	/// These item hooks and the Get*Plus queries below all pass straight to HeroState; twHero keeps
	/// none of that state itself.
	/// </summary>
	public void GetCoinBagPlus(twCoinBag item){
		_currenths.GetCoinBagPlus (item);
	}
	public void GetCoinMagentPlus(twCoinMagnet item){
		_currenths.GetCoinMagentPlus (item);
	}
	public void GetGodMidasPlus(twGodMidas item){
		_currenths.GetGodMidasPlus (item);
	}
	public void GetHPReoveryPlus(twHeartRecovery item){
		_currenths.GetHPReoveryPlus (item);
	}
	public void GetHPContainerPlus(twHeartContainer hc){
		_currenths.GetHPContainerPlus (hc);
	}
	public void GetInvincibilityPlus(twInvincibility item){
		_currenths.GetInvincibilityPlus (item);
	}
	public int GetHPPlus(){
		return _currenths.GetHPPlus ();
	}
	public void GetInsaneMadnessPlus(twInsaneMadness item){
		_currenths.GetInsaneMadnessPlus (item);
	}
	public void GetReboundBallPlus(twReboundBall item){
		_currenths.GetReboundBallPlus (item);
	}
	public void GetBowPlus(twBow item){
		_currenths.GetBowPlus (item);
	}
	public void GetTrackyBowPlus(twTrackyBow item){
		_currenths.GetTrackyBowPlus (item);
	}
	public void GetFireGunPlus(twFireGun item){
		_currenths.GetFireGunPlus (item);
	}
	public int GetScorePlus(int ori){
		return _currenths.GetScorePlus (ori);
	}
	public float GetSorePlusRate(){
		return _currenths.GetSorePlusRate ();
	}
	public int GetCrystalPlus(int ori){
		return _currenths.GetCrystalPlus (ori);
	}
	/// <summary>
	/// isTakingHit drops any hit that arrives while this routine is running. The yields spread the
	/// sound, camera shake, damage and HUD updates over several frames.
	/// </summary>
	public System.Collections.IEnumerator HeroHitRoutine(int dmg) {
		if (!isTakingHit) {
			isTakingHit = true;
			SoundManager.GetSoundManager().PlayHeroHit ();
			yield return null; 
			if (Camera.main.gameObject.GetComponent<Animator> () != null) {
				Camera.main.gameObject.GetComponent<Animator> ().Play ("CameraShake");
			}
			yield return null; 
			// A shield absorbs the hit without costing hit points but still starts the Hurt
			// window. ShieldExplosion is preferred when present; it can be stored as a
			// ShieldHeart, so it derives from it.
			if (GetComponent<ShieldHeart>() != null) {
				ShieldHeart shieldHeart = GetComponent<ShieldHeart>();
				if (GetComponent<ShieldExplosion>() != null) {
					shieldHeart = GetComponent<ShieldExplosion>();
					GetComponent<ShieldExplosion>().TriggerExplosion();
				}
				Inventory.Remove(shieldHeart);
				Destroy(shieldHeart);
				SoundManager.GetSoundManager ().PlayShieldBreak ();
				CurrentHeroStatus = HeroStatus.Hurt;
				currentHurtInvicibletime = 0;
				TouchGraphic.GetComponentInChildren<Animator> ().SetBool ("hurt", true);
				TouchGraphic.GetComponentInChildren<Animator> ().SetLayerWeight (1, 1f);

			} else {
				//hurt
				//avatar hurting 
				currentHp -=dmg;
				// Outside the tutorial this tells the manager the hero died and then spawns the
				// death circle. In the tutorial the hero is refilled to MaxHp and the hearts are
				// reset.
				if(currentHp <= 0){
					if (!gameManager.isTutoPlaying) {
						twGameManager m = twGameManager.GetGameManager ();
						m.Death ();
						CurrentHeroStatus = HeroStatus.Dead;
						yield return null; 
						SoundManager.GetSoundManager ().PlayPlayerDeath ();
						CreateDeathCircle ();
						yield return null; 
						TouchGraphic.GetComponentInChildren<Animator> ().SetBool ("dead", true);
						TouchGraphic.GetComponentInChildren<Animator> ().SetLayerWeight (1, 0f);
					} else {
						currentHp = MaxHp;
						Singleton<twUIManager>.Instance.InGameHudCallBack.Invoke (twUICanvasInGameHud.CallBackTag.ResetHearts, "");
					}
				}
				else {
					CurrentHeroStatus = HeroStatus.Hurt;
					currentHurtInvicibletime = 0;
					//consume hearts
					yield return null;
					// One lost-heart HUD callback per point of damage, so a hit of 2 removes two
					// hearts.
					int i = 0;
					while(i < dmg){
						Singleton<twUIManager>.Instance.InGameHudCallBack.Invoke (twUICanvasInGameHud.CallBackTag.HeroLooseHeart, "true");
						i++;
					}
					yield return null; 
					TouchGraphic.GetComponentInChildren<Animator> ().SetBool ("hurt", true);
					TouchGraphic.GetComponentInChildren<Animator> ().SetLayerWeight (1, 1f);
				}
			}
			// Runs for every hit, shielded or not: speed is lowered for a while and the gauge is
			// reset before the guard is released.
			twGameManager.GetGameManager ().DecreaseSpeedTmp ();
			//braek jauge
			yield return null;
			gameManager.Jauge.Reset();
			isTakingHit = false;
		}
	}
	/// <summary>
	/// True only when the hero is not Hurt, the cheat window's invincibility is off, and no
	/// twInvincibility component is attached.
	/// </summary>
	private bool isVulnerable() {
		return CurrentHeroStatus != HeroStatus.Hurt && !UICheatWindow.GetUICheatWindow().Invincible &&
			!GetComponent<twInvincibility> ();
	}
	/// <summary>
	/// A twInvincibility component blocks the hit only while its skill is active. An attached but
	/// inactive one still lets damage through.
	/// </summary>
	public void HeroHit(int dmg) {
		if(!GetComponent<twInvincibility> ()){			//Invicibility =  no dammage eval
			StartCoroutine (HeroHitRoutine (dmg));
		} else {
			twInvincibility twivc = GetComponent<twInvincibility> ();
			if (!twivc.SkillActive) {
				StartCoroutine (HeroHitRoutine (dmg));
			}
		}
	}
	/// <summary>
	/// Replaces any existing circle with a new one at scale 5, which the countdown then shrinks. It
	/// is parented to the hero's parent with its world position kept, so it does not follow the
	/// hero. During the tutorial it starts closing at once.
	/// </summary>
	public void CreateDeathCircle(){
		if(circleDeath != null){
			Destroy(circleDeath);
			circleDeath = null;
		}
		deathCircleExpanding = false;
		GameObject deathCircleObj = Instantiate(CircleDeathPrefab) ;
		deathCircleObj.transform.localScale = new Vector3(5f, 5f, 1);
		deathCircleObj.transform.position = transform.position;
		deathCircleObj.transform.SetParent (transform.parent, true);
		circleDeath = deathCircleObj;
		ShowScarf (false);
		if (gameManager.isTutoPlaying) {
			deathCircleClosing = true;
		}
	}

	/// <summary>
	/// Same as CreateDeathCircle but starts at scale 2.5 and never starts the tutorial closing.
	/// </summary>
	public void CreateDeathCircleInstant(){
		if (circleDeath != null) {
			Destroy (circleDeath);
			circleDeath = null;
		}
		deathCircleExpanding = false;
		if (circleDeath == null) {
			GameObject deathCircleObj = Instantiate (CircleDeathPrefab);
			deathCircleObj.transform.localScale = new Vector3 (2.5f, 2.5f, 1);
			deathCircleObj.transform.position = transform.position;
			deathCircleObj.transform.SetParent (transform.parent, true);
			circleDeath = deathCircleObj;
		}
		ShowScarf (false);
	}
	/// <summary>
	/// Starts the final-death sequence. deathFadeOut runs after 2 s and goToScoreScreen 0.5 s after
	/// that. Both are called by name through Invoke, so renaming them breaks the chain.
	/// </summary>
	public void SpawnTombStone () {
		SoundManager.GetSoundManager ().StopPlayerDeath();
		TouchGraphic.GetComponentInChildren<Animator> ().SetBool("finalDeath", true);

		deathCircleClosing = true;
		SoundManager.GetSoundManager ().PlayTombSpawn();
		SoundManager.GetSoundManager ().FadeOutDeathCircle();
		Invoke ("deathFadeOut", 2f);
	}
	
	void deathFadeOut() {
		TouchGraphic.GetComponentInChildren<Animator> ().Play ("Avatar_Hide");
		Invoke ("goToScoreScreen",0.5f);
	}
	
	public void goToScoreScreen () {
		dontTimeout = false;
		Singleton<twUIManager>.Instance.OnCanvasCmd.Invoke(twUICanvasBase.GetCanvasByTag(twUICanvasTag.EndGame), twUICmd.iShowHighscore);
	}
	/// <summary>
	/// Saves progression before the tombstone sequence. Setting the timer to TimerDeath makes the
	/// display read 0.
	/// </summary>
	public void finalDeath(){
		dontTimeout = false;
		currentTimerDeath = TimerDeath;
		CurrentHeroStatus = HeroStatus.FinalDeath;

		gameManager.SaveGameProgression ();
		SpawnTombStone ();
	}
	public void createTutorialTip(){
		SpawnMainMagic ();
	}
	/// <summary>
	/// Instantiate adds "(Clone)" to a copy's name, so this check keeps at most one copy, provided
	/// the circleClick prefab is named animation_tuto1.
	/// </summary>
	public void createTutorialTipPart2(){
		if (transform.FindChild("animation_tuto1(Clone)") == null) {
			GameObject circleClickObj = Instantiate(circleClick);
			circleClickObj.transform.position = transform.position;
			circleClickObj.transform.SetParent(transform, true);
		}
	}
	/// <summary>
	/// Called on every Playing fixed step, so tips only stay visible outside Playing.
	/// </summary>
	public void destroyAllTips(){
		if (transform.FindChild ("animation_tuto1(Clone)") != null) {
			Destroy (transform.FindChild ("animation_tuto1(Clone)").gameObject);
		}
		RemoveMainMagic ();
	}

	/// <summary>
	/// Clears the current pattern, restarts the countdown and sets hit points, 1 by default.
	/// CurrentHeroStatus is left unchanged here; EndHeroRebirth moves it to Hurt.
	/// </summary>
	public void ReviveHero(int _CurrentHp = 1){
		SoundManager.GetSoundManager ().StopPlayerDeath();
		if (currentPattern != null) {
			currentPattern.destroyThisPattern ();
		}

		currentTimerDeath = 0;
		dontTimeout = false;
		CurrentHp = _CurrentHp;
		SpawnHeroRebirth ();
		SpawnMainMagic ();
		Singleton<twUIManager>.Instance.InGameHudCallBack.Invoke (twUICanvasInGameHud.CallBackTag.ResetHearts, "");
		Singleton<twUIManager>.Instance.OnCanvasCmd.Invoke(twUICanvasBase.GetCanvasByTag(twUICanvasTag.EndGame), twUICmd.iBackToGameHud);
	}
	/// <summary>
	/// The rebirth sprite is looked up in SpriteContainer under the name HeroState keeps in
	/// sRebirthWhriteBG.
	/// </summary>
	public void SpawnHeroRebirth () {
		SoundManager.GetSoundManager ().FadeInRebirth ();
		SoundManager.GetSoundManager ().PlayRebirthLoop ();
		TouchGraphic.GetComponentInChildren<Animator> ().SetBool("finalDeath", false);
		TouchGraphic.GetComponentInChildren<Animator> ().SetBool ("dead", false);
		TouchGraphic.GetComponentInChildren<Animator> ().SetLayerWeight (1, 0);
		dontTimeout = false;

		if (HeroRebirthPrefab != null) {
			heroRebirth = Instantiate (HeroRebirthPrefab);
			heroRebirth.transform.position = TouchGraphic.transform.position; 
			heroRebirth.transform.SetParent (TouchGraphic.transform);
			HeroState tmpHS = gameObject.GetComponent<HeroState> ();
			if (tmpHS != null) {
				heroRebirth.GetComponent<twHeroRebirthEffect> ().spHeroRebirth.sprite = SpriteContainer.GetSprite(tmpHS.sRebirthWhriteBG);
			}
		}
	}
	/// <summary>
	/// Hurt gives a fresh invulnerability window after revival, and deathCircleExpanding makes
	/// FixedUpdate grow the circle. The effect is moved onto the scrolling level and destroyed
	/// after 4 s.
	/// </summary>
	public void EndHeroRebirth () {
		SoundManager.GetSoundManager ().TransitionNormal ();
		SoundManager.GetSoundManager ().PlayRebirthEnd ();

		deathCircleExpanding = true;
		CurrentHeroStatus = HeroStatus.Hurt;
		currentHurtInvicibletime = 0;

		if (heroRebirth != null) {
			heroRebirth.transform.SetParent (twGameManager.GetGameManager().ScrollingLevel.transform);
			heroRebirth.GetComponent<Animator> ().SetBool ("rebirthDone", true);
			TouchGraphic.GetComponentInChildren<Animator> ().SetBool ("revival", true);
			Destroy (heroRebirth, 4f);
			Invoke ("DestroyCircleDeath", 4f);
			heroRebirth = null;
		}

		ShowScarf (true);
	}
	void ShowScarf(bool bShow = true){
	}
	/// <summary>
	/// Acts only while the circle is still expanding; if FixedUpdate already removed it, nothing
	/// happens.
	/// </summary>
	private void DestroyCircleDeath () {
		if (circleDeath != null && deathCircleExpanding) {
			deathCircleExpanding = false;
			Destroy (circleDeath);
			circleDeath = null;
		}
	}
	/// <summary>
	/// Allows only one bubble at a time, placed 1.5 units below TouchGraphic and following it.
	/// </summary>
	public void SpawnInvincibilityBubble(){
		if (InvincibilityBubblePrefab != null && currentInvincibilityBubble == null) {
			currentInvincibilityBubble = Instantiate(InvincibilityBubblePrefab);
			GameObject globalObject = TouchGraphic;
			currentInvincibilityBubble.transform.position = globalObject.transform.position - new Vector3(0f,1.5f,0f);
			currentInvincibilityBubble.transform.SetParent(globalObject.transform, true);
		}
	}
	/// <summary>
	/// Destruction is delayed 1 s so the end animation can play. The reference is cleared at once
	/// so a new bubble can spawn in the meantime.
	/// </summary>
	public void RemoveInvincibilityBubble(){
		if (currentInvincibilityBubble != null) {
			Destroy(currentInvincibilityBubble, 1);
			foreach( Animator a in currentInvincibilityBubble.GetComponentsInChildren<Animator>()){
				if(a.HasState(0,Animator.StringToHash("Invulnerability_Sphere_end"))){//exit on failure
					a.Play("Invulnerability_Sphere_end");
				}
			}
			currentInvincibilityBubble = null;
		}
	}
	/// <summary>
	/// The base sword is hidden by giving its sprite a fully transparent colour.
	/// </summary>
	public void SpawnGoldenSowrd(){
		if (GoldenSwordPrefab != null && currentGoldenSword == null && AvatarSword) {
			currentGoldenSword = Instantiate(GoldenSwordPrefab);
			currentGoldenSword.GetComponentInChildren<TrailRenderer>().sortingLayerName ="Avatar";
			currentGoldenSword.GetComponentInChildren<TrailRenderer>().sortingOrder = 1;
			GameObject globalObject = AvatarSword;
			currentGoldenSword.transform.position = globalObject.transform.position + new Vector3(0f,0f,0f);
			currentGoldenSword.transform.SetParent(globalObject.transform, true);
			AvatarSword.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
		}
	}
	public void RemoveGoldenSword(){
		if (currentGoldenSword != null) {
			Destroy(currentGoldenSword);
			currentGoldenSword = null;
		}
	}
	/// <summary>
	/// Attaches to the left hand and hides the base sword. InsaneCape must be assigned even though
	/// it is not applied here.
	/// </summary>
	public void SpawnInsaneSword(){
		if (InsaneSwordPrefab != null && currentInsaneSword == null && AvatarSword != null && AvatarLeftHand && InsaneCape != null) {
			currentInsaneSword = Instantiate(InsaneSwordPrefab);
			currentInsaneSword.GetComponentInChildren<TrailRenderer>().sortingLayerName ="Avatar";
			currentInsaneSword.GetComponentInChildren<TrailRenderer>().sortingOrder = 1;
			GameObject globalObject = AvatarLeftHand;
			currentInsaneSword.transform.position = globalObject.transform.position + new Vector3(0f,0f,0f);
			currentInsaneSword.transform.SetParent(globalObject.transform, true);
			AvatarSword.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
		}
	}
	public void RemoveInsaneSword(){
		if (currentInsaneSword != null) {
			Destroy(currentInsaneSword);
			currentInsaneSword = null;
		}
	}
	public void BlinkInsaneSword(float blinkTime) {
		blinkCheck = false;
		StartCoroutine(DoBlinkInsaneSword(blinkTime));
	}
	public void SpawnGodMidas(){
		RemoveInsaneSword();
		RemoveGoldenSword();
		if (GodMidasCrown != null && AvatarCrown != null) {
		}
	}
	public void RemoveGodMidas(){
		if (GodMidasCrown != null && AvatarCrown != null && currentGodMidasWand != null) {
			Destroy (currentGodMidasWand);
			currentGodMidasWand = null;
		}
	}
	/// <summary>
	/// The next countdown step then reaches TimerDeath and calls finalDeath.
	/// </summary>
	public void ShortcutDeathTimer(){
		currentTimerDeath = TimerDeath;
		dontTimeout = false;
	}
	/// <summary>
	/// Moves the countdown one second forward. With TimerDeath 8 and 3 s elapsed, it becomes 4 and
	/// the display shows 4.
	/// </summary>
	public void ReduceDeathTimer(){
		currentTimerDeath += 1;
	}
	/// <summary>
	/// Toggles blinkCheck every blinkTime seconds by starting itself again, while Playing and while
	/// the insane sword exists. Each call to BlinkInsaneSword starts one more such chain.
	/// </summary>
	IEnumerator DoBlinkInsaneSword(float blinkTime) {
		if (twGameManager.GetGameManager ().CurrentGameStatus == twGameManager.GameStatus.Playing && currentInsaneSword != null) {
			blinkCheck = !blinkCheck;
			yield return new WaitForSeconds(blinkTime);
			StartCoroutine(DoBlinkInsaneSword(blinkTime));
		}
	}
	/// <summary>
	/// Looks up the child by name lazily, as Awake does, then shows it. RemoveMainMagic below does
	/// the same and hides it.
	/// </summary>
	public void SpawnMainMagic(){
		if (mainMagic == null) {
            for (int i = 0; i < transform.childCount; i++) { 
				if (transform.GetChild (i).name.Equals ("Main magic")) {
					mainMagic = transform.GetChild (i).gameObject;
					break;
				}
			}
		}
		mainMagic.SetActive (true);
	}
	public void RemoveMainMagic(){
		if (mainMagic == null) {
			for (int i = 0; i< transform.childCount; i++) {	
				if (transform.GetChild (i).name.Equals ("Main magic")) {
					mainMagic = transform.GetChild (i).gameObject;
					break;
				}
			}
		}
		mainMagic.SetActive (false);
	}
	/// <summary>
	/// Converts the hero's viewport position, from 0 to 1, into canvas coordinates centred on 0.
	/// With a canvas 1080 wide and x = 0.75, that gives 810 - 540 = 270. The canvas is mirrored
	/// when the hero is right of the world origin. It is built only once; later calls only show it
	/// again without moving it.
	/// </summary>
	public void SpawnMainMagicCanvas() {
        if (mainMagicCanvas == null) {
            mainMagicCanvas = (GameObject)Instantiate (HandClickCanvasPrefab);
			mainMagicCanvas.transform.SetParent((Transform)Singleton<twUIManager>.Instance.GetUIComponent("PauseScreen_Transform"), true);
			RectTransform CanvasRect = Singleton<twUIManager>.Instance.UICanvas.gameObject.GetComponent<RectTransform>();
			Vector2 ViewportPosition=Camera.main.WorldToViewportPoint(transform.position);
			Vector3 newPosition = new Vector3(ViewportPosition.x * CanvasRect.sizeDelta.x - CanvasRect.sizeDelta.x * 0.5f,ViewportPosition.y * CanvasRect.sizeDelta.y - CanvasRect.sizeDelta.y*0.5f,1);

			mainMagicCanvas.GetComponent<RectTransform>().anchoredPosition3D = newPosition;
			if (transform.position.x > 0) {
				mainMagicCanvas.transform.localScale = new Vector3 (-1, 1, 1);
			} else {
				mainMagicCanvas.transform.localScale = Vector3.one;
			}
		}
		mainMagicCanvas.SetActive (true);

		}
	public void RemoveMainMagicCanvas() {
		if (mainMagicCanvas != null) {
			Destroy(mainMagicCanvas);
			mainMagicCanvas = null;
		}
	}
	/// <summary>
	/// The canvas hangs under the pause screen and not under the hero, so it has to be destroyed
	/// here.
	/// </summary>
	public void OnDestroy() {
		RemoveMainMagicCanvas();
	}
}
