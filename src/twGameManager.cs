/*
 * Keeps one persistent manager object that runs a game session from the title screen to death and
 * back. Awake keeps the first instance alive across scene loads and destroys later copies, and
 * GetGameManager hands that instance to other code. FromTitleToGame and FromGameToTitle reset
 * per-run counters and start an async scene load. OnLevelWasLoaded then reacts to the loaded scene
 * index, and index 2 calls ContinueGame to build a scrolling level and a hero. FixedUpdate drives
 * the music flags, the play timers and the camera moves for the Paused and EndScore states. Death,
 * the continue methods and the difficulty and speed methods all change shared state such as the
 * game status, the rebirth cost and the scrolling speed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using SmartLocalization;
using UnityEngine.SocialPlatforms;
using DoozyUI;

using System.Xml.Serialization;
using System.Text;

// Main class to get all infos on the game
public class twGameManager : MonoBehaviour {
	/// <summary>
	/// This instance is static to allow for global display.
	/// We are grouping frequently used variables in this class.
	/// Along with functions that are used on those variables.
	/// </summary>
	

	// To know which state the game is in
	public enum GameStatus
	{
		Starting,
		Playing,
		Paused,
		EndScore,
		Menu,
		ShowingAd,
		
	}
	/// <summary>
	/// Starts at Menu. Assign through CurrentGameStatus rather than this field so that every change
	/// is broadcast to listeners.
	/// </summary>
	private GameStatus _curgamestate = GameStatus.Menu;
	public const int TIME_BETWEEN_ADS = 120;
	public const int LAUNCHES_BEFORE_ADS = 7;


	[Header("Prefabs")]
	public GameStats GameStats;
	public Jauge Jauge;
	public GameObject ItemsListPrefab;

	[HideInInspector]
	public GameObject Items;
	public GameObject ScrollingLevelPrefab;
	public GameObject ScrollingLevelTutoPrefab;
	/// <summary>
	/// Set by ContinueGame, so it stays null until the first game scene has loaded. FixedUpdate
	/// checks it for null only in the Playing branch.
	/// </summary>
	private twScrollingLevel scrollingLevel; 
	public GameObject HeroPrefab;
	/// <summary>
	/// Replaced by each ContinueGame and set to null by FromGameToTitle. The Paused and EndScore
	/// branches of FixedUpdate and CurrentHeroHeight dereference it without a null check.
	/// </summary>
	private twHero hero;

	/// <summary>
	/// Best height of the run: the hero's y plus the level's TotalScrolledHeight, raised in
	/// FixedUpdate. Both scene switches reset it to 0.
	/// </summary>
	private float currentHighHeight;

	//////////////////////////////////
	///   Distance  2 HeroHeight   ///
	//////////////////////////////////
	private float _curheroheight,_prevheroheight;
	////////////
	///  end ///
	////////////

	[Range(0.1f,1000)]
	public float ResetTimer = 3 ;


	public int CurrentLevel;
	[Header("Settings")]
	public float BaseScrollingSpeed = 3f;
	/// <summary>
	/// Added once per univers above the first. With base 3 and increase 0.5, univers 3 gives 3 + 2
	/// * 0.5 = 4.
	/// </summary>
	public float ScrollingSpeedIncrease = 0.5f;
	/// <summary>
	/// Divisor for the shop-progress fraction shown on death. A hero 1.5 above lastShopHeight with
	/// a goal of 3 gives 0.5, and the result is clamped to 0..1.
	/// </summary>
	public float GoalNextLevel = 3f;
	/// <summary>
	/// Subtracted from the level's minimum inter-pattern gap on each IncreaseDifficulty step below
	/// MaxDifficulty. The result never goes below 0.
	/// </summary>
	public float InterPatternCoeffMin = 0.7f;
	/// <summary>
	/// Subtracted from the maximum gap on the same step. The result is floored at the new minimum,
	/// so max stays &gt;= min.
	/// </summary>
	public float InterPatternCoeffMax = 0.8f;
	/// <summary>
	/// Copied from the scrolling level prefab in Start and FromGameToTitle, then handed to each
	/// level that ContinueGame creates.
	/// </summary>
	private float currentInterPatternMin;
	private float currentInterPatternMax;
	private string nextLevel = "LevelIce";
	/// <summary>
	/// Looked up with FindObjectOfType when scene index 2 loads, just before ContinueGame assigns
	/// it to the new level.
	/// </summary>
	private LevelElement currentSceneLevelElement;
	/// <summary>
	/// Reset to BaseScrollingSpeed in Start and FromGameToTitle. ContinueGame gives it to each new
	/// level as the starting speed.
	/// </summary>
	private float levelCurrentScrollingSpeed  = 2f;
	/// <summary>
	/// Used as a single bump by IncreaseSpeedTmp, and multiplied by the jauge level in
	/// UpdateScrollingSpeed.
	/// </summary>
	[Tooltip("Speed given by one level of jauge")]
	public float JaugeSpeedBoost = 1f;

	//////////////////////////////////
	///  Difficulty table settings ///
	//////////////////////////////////
	private int currentDifficulty = 1;
	/// <summary>
	/// Copied into currentDifficulty only by FromGameToTitle. Before that, the field keeps its
	/// initial value of 1.
	/// </summary>
	[Range(0,20)]
	[Header("Difficulty Settings")]
	public int StartingDifficulty = 1;
	/// <summary>
	/// Upper bound that IncreaseDifficulty clamps currentDifficulty to.
	/// </summary>
	public int MaxDifficulty = 20;
	public float CoeffDifficulty = 1f;
	////////////
	///  end ///
	////////////


	[Range(0,1)]
	public float PauseScreenProportion = 0.5f;

	/// <summary>
	/// Maximum distance the camera moves per fixed step, not per second, in both the Paused and
	/// EndScore branches of FixedUpdate.
	/// </summary>
	public float PauseCameraAnimationSpeed = 0.2f;

	/// <summary>
	/// Fraction of the orthographic size by which the camera ends below the hero at game end. With
	/// size 10 and 0.5, the camera's target is hero y - 5.
	/// </summary>
	public float DeathScreenProportion = 0.5f;

	// Keep track of what's collected on the Hero after each Dash
	private int HeroPreviousCoinPieceCount;
	/// <summary>
	/// In this class these counts are only set to zero, in FromGameToTitle. ContinueGame copies
	/// them into each new hero as its starting totals.
	/// </summary>
	private int HeroPreviousCrystalCount;
	private int HeroPreviousDiamondCount;
	private int HeroPreviousSoulStoneCount;
	private int HeroPreviousScore;

	[Tooltip("In %, \nFirst list - Univers\nSubList - % by difficulty")]
	public List<FloatArrayDifficulty> DifficultyByUnivers = new List<FloatArrayDifficulty> ();
	/// <summary>
	/// Sums the boosts applied by IncreaseSpeedTmp. DecreaseSpeedTmp sets it back to 0.
	/// </summary>
	private float tmpSpeedScrolling;
	/// <summary>
	/// Seconds of actual play. It advances only while the status is Playing and a level exists, and
	/// is submitted at death and on save.
	/// </summary>
	private float currentGameTimer;
	/// <summary>
	/// A second copy of the play time, used only to report whole-second progress to the daily
	/// tasks. Comparing the current and previous values sends one update per second.
	/// </summary>
	private float twTaskcurrentGameTime, twTaskprevGameTime;

	/// <summary>
	/// Stops the EndScore branch from saving more than once per death. ContinueGame and every
	/// revive path clear it.
	/// </summary>
	private bool saveDone = false;
	/// <summary>
	/// Backing store behind CurrentRebirthCost. Reads and writes go through its Value.
	/// </summary>
	private ObfuscatedInt currentRebirthCost = new ObfuscatedInt();

	[Tooltip("Number of game between every end game ad shown")]
	public int GameBetweenEndGameAd = 3;


	//Last Shop Position use fot save game progress
	private float lastShopHeight = 0;

	public bool adPlaying=false;

	/// <summary>
	/// Read and written through isMenuAnimationPlaying. Loading scene index 2 clears it.
	/// </summary>
	private bool menuAnimationPlaying = false;

	[Header("Boutique reward")]
	public int IncentivizedAdCoinReward = 200;

	// Use to force language from EXE
	[Tooltip("Empty for default behaviour, 'en' for english 'fr' for french ")]
	public string OverrideLanguage = string.Empty;

	[Header("Tuto")]
	public bool isTutoPlaying = false;
	public bool isTutoBoutiquePlaying = false;

	/////////////////////////////////////////////
	/////////    Menu Anim Handling     /////////
	/////////////////////////////////////////////

	[HideInInspector]
	public bool readyToPlayMenuAnim;

	/////////////////////////////////////////////
	/////  Interstitial and Video Handling  /////
	/////////////////////////////////////////////
	private bool gamePlayedThisSession = false;
	/// <summary>
	/// Kept in the inspector but not read by this class.
	/// </summary>
	public bool hasStoragePermission = false;
	/// <summary>
	/// Mirrors the PlayerPrefs "numLaunches" counter. Start and each resume from background read
	/// it, then store it plus one.
	/// </summary>
	public int numLaunches = 0;
	public float lastAdTime = 0;

	
	/// <summary>
	/// FixedUpdate reads these three flags. Mute is checked first, and at most one of them is acted
	/// on per fixed step.
	/// </summary>
	private bool muteMusic = false;
	private bool startMenuMusic = false;
	private bool startGameMusic = false;

	private float backButtonCooldown = 0;

	[HideInInspector]
	public bool videoSeenThisGame;

	/// <summary>
	/// Set when the application quits, for other code to test.
	/// </summary>
	public static bool isQuitting;


	/////////////////////////////////////////////
	//    UNITY BASE UPDATES AND def
	/////////////////////////////////////////////
	private static twGameManager gameManagerHook = null;
	/// <summary>
	/// Returns null until an Awake has run.
	/// </summary>
	public static twGameManager GetGameManager() {
		return gameManagerHook;
	}

	public twScrollingLevel ScrollingLevel {
		get {return scrollingLevel;}
	}

	public twHero Hero {
		get {return hero;}
	}

	public float CurrentHighHeight {
		get {return currentHighHeight;}
	}
	/// <summary>
	/// Reading this property has a side effect: whenever the integer part of the hero's absolute y
	/// changes, it reports that value to the daily tasks. Going from 4.9 to 5.1 reports 5. It
	/// throws if hero is null.
	/// </summary>
	public float CurrentHeroHeight {
		get { 
			_curheroheight = Mathf.Abs(hero.gameObject.transform.position.y); 
			if((int)_prevheroheight != (int)_curheroheight)
			{
				twDailyTasksManager.Instance.setProgress("_playdistance",(int)_curheroheight,TaskType.EVENEMENT,
				                                         Singleton<twUIManager>.Instance.InGameHud._showTaskTrack);
			}
			_prevheroheight = _curheroheight;
			return (_curheroheight);
		}
	}

	public GameStatus CurrentGameStatus {
		get {
			return _curgamestate;
		}
		// Broadcasts on every assignment, even when the value has not changed.
		set { 
			_curgamestate = value;
			// send dispatch event to let all handlers know the new game state
			_gEvent.GameStateChange(_curgamestate);
		}
	}


	public string NextLevel {
		get {	return(nextLevel);		}

		set {
			nextLevel = value;
		}
	}
	public float LevelCurrentScrollingSpeed {
		get {	
			return(levelCurrentScrollingSpeed);		
		}
	}
	public int CurrentDifficulty {
		get {
			return currentDifficulty;
		}
	}

	public float LastShopHeight {
		get {
			return lastShopHeight;}
		set{lastShopHeight = value;}
	}
	public bool IsInGame{
		// Treats scene indices 2 and 4 as gameplay scenes. OnApplicationPause uses this to pick
		// which music to resume.
		get{return (Application.loadedLevel==2||Application.loadedLevel==4);}
	}
	public bool isMenuAnimationPlaying {
		get {
			return menuAnimationPlaying;
		}
		set
		{
			menuAnimationPlaying = value;
		}
	}
	 

	
	/// <summary>
	/// The first instance registers itself, survives scene loads and subscribes to the video-loaded
	/// event. Any later copy destroys its own GameObject.
	/// </summary>
	void Awake() {
		// Find the GameManager in the scene and make it available for everyone
		if (gameManagerHook == null) {
			gameManagerHook = this;
			DontDestroyOnLoad(gameObject);
			_gEvent.OnPalyVideoLoaded += OnPalyVideoLoaded;
		} else {
			Destroy(gameObject);
		}
		// Runs in both branches, so the !TutoPlayed block in FromTitleToGame is skipped unless
		// other code clears the flag later.
		GameStats.TutoPlayed = true;
	}

	// Use this for initialization
	void Start () {
		Items = null;

		// Setting up starting parameters
		levelCurrentScrollingSpeed = BaseScrollingSpeed;
		// Reads the default inter-pattern gaps from the prefab so that each run starts from the
		// prefab's values.
		twScrollingLevel prefabLevel = ScrollingLevelPrefab.GetComponent<twScrollingLevel> ();

		currentInterPatternMin = prefabLevel.InterPatternMinRandomHeight;
		currentInterPatternMax = prefabLevel.InterPatternMaxRandomHeight;
		// Counts this start as one launch in PlayerPrefs.
		numLaunches = PlayerPrefs.GetInt("numLaunches",0);
		PlayerPrefs.SetInt ("numLaunches",numLaunches+1);

		startMenuMusic = false;
		startGameMusic = false;
		muteMusic = false;

		// Creates the item list under the manager, keeping its world position, so it persists with
		// the manager across scenes.
		Items = (GameObject)Instantiate (ItemsListPrefab);
		Items.transform.SetParent (transform, true);
	}

	IEnumerator NoodleNewsShowAfterDelay(float delay)
	{
		yield return new WaitForSeconds(delay);

	}

	/// <summary>
	/// Acts only when the game returns from the background (pauseStatus false). That return counts
	/// as another launch and queues either game or menu music for FixedUpdate.
	/// </summary>
	public void OnApplicationPause(bool pauseStatus) {
		if(!pauseStatus)
		{
			numLaunches = PlayerPrefs.GetInt("numLaunches",0);
			PlayerPrefs.SetInt ("numLaunches",numLaunches+1);
			Debug.Log ("Back from the background, " + numLaunches + " launches");


			if (!Social.localUser.authenticated)
			{
				// Stores 0 in the sign-in flag whenever the local social user is not authenticated
				// on resume.
				PlayerPrefs.SetInt ("GameCenterShouldSignIn", 0);
			}

			if (IsInGame)
			{
				startGameMusic = true;
			}
			else
			{
				startMenuMusic = true;
			}
		}
	}

	void OnHideUnity(bool isGameShown){
		Debug.Log ("Is game showing? " + isGameShown);
	}

	// an ad is shown: the menu music fades out
	void OnPalyVideoLoaded() {
		// Queues a music fade-out. FixedUpdate consumes it on the next fixed step.
		muteMusic = true;
	}

	void FixedUpdate()
	{
		// Mute wins over a pending menu or game music start. A start flag that is still set is
		// handled on a later step.
		if (muteMusic)
		{
			SoundManager.GetSoundManager().FadeOutMusic(.5f);
			muteMusic = false;
		}
		else if (startMenuMusic)
		{
			SoundManager.GetSoundManager().PlayMenuMusic ();
			SoundManager.GetSoundManager().FadeInMusic(.5f);
			startMenuMusic = false;
		}
		else if (startGameMusic)
		{
			SoundManager.GetSoundManager().PlayInGameMusic ();
			SoundManager.GetSoundManager().FadeInMusic(.5f);
			startGameMusic = false;
		}

		// Flips to true on the first fixed step and is not cleared in this class.
		if (!readyToPlayMenuAnim)
		{
			readyToPlayMenuAnim = true;
		}
		

		// Move the Hero Forward  WHILE the game is not Paused 
		if (CurrentGameStatus == GameStatus.Playing && scrollingLevel != null) {

			currentGameTimer += Time.fixedDeltaTime;
			twTaskcurrentGameTime += Time.fixedDeltaTime;
			// Reports play time only when the whole-second value changes. Going from 2.98 to 3.00
			// reports 3.
			if((int)twTaskprevGameTime != (int)twTaskcurrentGameTime)
			{
				twDailyTasksManager.Instance.setProgress("_playTimelong",(int)twTaskcurrentGameTime,TaskType.EVENEMENT,
				                         Singleton<twUIManager>.Instance.InGameHud._showTaskTrack);
			}
			twTaskprevGameTime = twTaskcurrentGameTime;

			AlterningEnnemy.IncreaseTimer ();
			
			// The comparison reads CurrentHeroHeight, so every Playing step may also report
			// distance progress to the daily tasks.
			if (CurrentHeroHeight > currentHighHeight) {
				currentHighHeight = hero.gameObject.transform.position.y + scrollingLevel.TotalScrolledHeight;
			}
		}else if(CurrentGameStatus == GameStatus.Paused)
		{
			// The pause target puts the hero below the camera centre. With size 10 and proportion
			// 0.5, the target is hero y + 5.
			float size = Camera.main.orthographicSize;
			float targetPos = hero.transform.position.y + size*PauseScreenProportion;
			// The camera only moves upward here. Once it is at or above the target, the settled
			// branch runs on every fixed step while paused.
			if(Camera.main.transform.position.y < targetPos)
			{
				float moveTowardPos = Mathf.MoveTowards(Camera.main.transform.position.y,targetPos,PauseCameraAnimationSpeed);
				Camera.main.transform.position = new Vector3(Camera.main.transform.position.x,moveTowardPos,Camera.main.transform.position.z);
				Singleton<twUIManager>.Instance.CallCavasAction(twUICanvasTag.Pausing,"PauseScreenBase",true);
			}
			else
			{
				if(hero.CurrentHeroStatus==twHero.HeroStatus.Hurt)
				{
					hero.TouchGraphic.GetComponentInChildren<Animator>().SetBool("hurt", false);
					hero.TouchGraphic.GetComponentInChildren<Animator>().SetLayerWeight(1,0f);
				}

				// The tutorial flag is consumed once. On that step the pause panels and the magic
				// canvas are skipped.
				if (twUICanvasToutorial.InGameToutorialStartShow)
				{
					Debug.Log ("_sToutorialInGameStartShow");
					twUICanvasToutorial.InGameToutorialStartShow = false;
					twUICanvasToutorial._sToutorialInGameStartShow();
				}
				else
				{
					// Measures how far the hero is above the bottom edge of the view (camera y -
					// size). With camera 12, size 10 and hero 5, the gap is 3, which is below 4,
					// so the low panel is used.
					if(hero.transform.position.y - (Camera.main.transform.position.y - size) < 4) {

						Singleton<twUIManager>.Instance.CallCavasAction(twUICanvasTag.Pausing,"PauseScreenPanelDownLow",true); 
					}
					else
					{
						Singleton<twUIManager>.Instance.CallCavasAction(twUICanvasTag.Pausing,"PauseScreenPanelDown",true); 
					}
					// Called on every fixed step while the pause is settled and no tutorial is
					// pending.
					hero.SpawnMainMagicCanvas ();
				}
			}
		}
		else if(CurrentGameStatus == GameStatus.EndScore)
		{
			float size = Camera.main.orthographicSize;
			float targetPos = hero.transform.position.y - size*DeathScreenProportion;
			// MoveTowards lands exactly on the target, so this inequality ends the camera move and
			// the save then runs.
			if(Camera.main.transform.position.y != targetPos)
			{
				float moveTowardPos = Mathf.MoveTowards(Camera.main.transform.position.y,targetPos,PauseCameraAnimationSpeed);
				Camera.main.transform.position = new Vector3(Camera.main.transform.position.x,moveTowardPos,Camera.main.transform.position.z);
			}
			else
			{
				// saveDone makes sure the stats are saved only once per death, even though this
				// branch runs on every step.
				if(!saveDone)
				{
					this.GameStats.SaveGameStat ();
					saveDone = true;
				}
			}
		}
	}

	/// <summary>
	/// Clears the hero's timeout block, then asks the hero to shorten its death timer.
	/// </summary>
	void EndGameScreenShortcutDeathTimer() {
		hero.dontTimeout = false;
		hero.ShortcutDeathTimer ();
	}

	public void Update()
	{
	}
	
	/// <summary>
	/// Quits the application only when the answer is GoYes. Any other answer does nothing.
	/// </summary>
	void CloseGameYesNo(CloseMethod close)
	{
		if(close == CloseMethod.GoYes)
		{
			Application.Quit();
		}
		
	}
	
	/// <summary>
	/// Runs as a coroutine so that the death screen can be shown across several frames.
	/// </summary>
	public void Death()
	{
		StartCoroutine(deathRoutine());
	}
	
	/// <summary>
	/// Stops scrolling and switches to EndScore first, so that FixedUpdate starts moving the camera
	/// down. It then submits the run stats and waits one frame before preparing the end screen.
	/// </summary>
	IEnumerator deathRoutine()
	{
		Animator anim = hero.TouchGraphic.GetComponentInChildren<Animator>();
		anim.SetBool("revival", false);
		anim.SetBool("dead", true);

		scrollingLevel.CurrentScrollingStatus = twScrollingLevel.ScrollingStatus.Stopped;
		CurrentGameStatus = GameStatus.EndScore;
		GameStats.SubmitMaxDistance(CurrentHeroHeight);
		GameStats.SubmitMaxCoin(hero.twCrystalCollected);
		GameStats.SubmitMaxScore(hero.twScore);
		GameStats.SubmitMaxTime (currentGameTimer);
		hero.SetProgressParam();
		SoundManager.GetSoundManager().TransitionPause();
		yield return null;
		
		// Raises the rebirth cost to the platform minimum (20 on iPhone, 10 elsewhere). It never
		// lowers a cost that is already higher.
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(CurrentRebirthCost < 20)
			{
				CurrentRebirthCost = 20;
			}
		}
		else
		{
			if(CurrentRebirthCost < 10)
			{
				CurrentRebirthCost = 10;
			}
		}
		
		// Players who have completed the tutorial level get the death screen. Everyone else gets a
		// start-game command instead.
		if(twUICanvasTutorialGroups.GetTutorialGroupKeyCompleted(TutorialGroupTriggerKey.iTutorialLevelCompleted))
		{
			// Death Case 	
			Singleton<twUIManager>.Instance.OnCanvasCmd(null,twUICmd.iShowDeathScreen);	//first show
			
			// Lets a frame pass after the show command before the shop-distance data is sent. For
			// example, height 7.5, last shop 6 and goal 3 give 0.5.
			yield return null;
			
			// set Data
			Singleton<twUIManager>.Instance.CallCavasAction(twUICanvasTag.EndGame,"EndGameScreenSetShopDistance",
			                                                Mathf.Clamp((CurrentHeroHeight - lastShopHeight) / GoalNextLevel,0.0f,1.0f));
		}
		else
		{
			Singleton<twUIManager>.Instance.OnCanvasCmd(null,twUICmd.iStartGame);	//first show
		}
	
	}
	
	
	
	// Save the Game Progression
	public void SaveGameProgression()
	{
		// Runs as a coroutine because achievement updates wait several frames after the stat
		// submission.
		StartCoroutine( saveGameRoutine() );
	}
	
	IEnumerator saveGameRoutine()
	{	
		GameStats.SubmitMaxDistance(CurrentHeroHeight);
		GameStats.SubmitMaxCoin(hero.twCrystalCollected);
		GameStats.SubmitMaxScore(hero.twScore);
		GameStats.SubmitMaxTime(currentGameTimer);
		// Each call counts as one finished game, and it also reports one GamesPlayed to the
		// achievements below.
		GameStats.FinishedGamesNb++;
		
		hero.SetProgressParam (); 
		
		// Three frames pass between the stat submission and the achievement updates.
		yield return null;
		
		yield return null;
		
		yield return null;
		
		Singleton<twAchieveManager>.Instance.setProgress("EnemiesKilled",ScoreManager.GetScoreManager().killedEnemies);
		Singleton<twAchieveManager>.Instance.setProgress("OpenedChest",ScoreManager.GetScoreManager().openedChests);
		Singleton<twAchieveManager>.Instance.setProgress("BrokenRocks",ScoreManager.GetScoreManager().brokenRocks);
		// The run's broken-rock count feeds both the BrokenRocks and the TotalBrokenRocks
		// achievements.
		Singleton<twAchieveManager>.Instance.setProgress("TotalBrokenRocks",ScoreManager.GetScoreManager().brokenRocks);
		Singleton<twAchieveManager>.Instance.setProgress("UniverseReached",ScoreManager.GetScoreManager().CurrentUnivers);
		
		Singleton<twAchieveManager>.Instance.setProgress("DistanceReached",CurrentHeroHeight);
		Singleton<twAchieveManager>.Instance.setProgress("TimePlayed",currentGameTimer);
		Singleton<twAchieveManager>.Instance.setProgress("GamesPlayed",1f);
		Singleton<twAchieveManager>.Instance.setProgress("Score",ScoreManager.GetScoreManager().CurrentScore);
		Singleton<twAchieveManager>.Instance.setProgress("SlashBonusGot",SlashBonus.timeGot);
		Singleton<twAchieveManager>.Instance.setProgress("HeartGot",HeartRecovery.timeGot);
		Singleton<twAchieveManager>.Instance.setProgress("FilledJauges",ScoreManager.GetScoreManager().filledJauges);
		Singleton<twAchieveManager>.Instance.setProgress("MaxMultiplier",ScoreManager.GetScoreManager().maxMultiplier);
		
		GameStats.SaveGameStat();
	}
	
	/// <summary>
	/// Removes the whole level hierarchy, including the hero that ContinueGame parented under it.
	/// It does nothing if no level exists yet.
	/// </summary>
	public void DestroyLevel()
	{
		if(scrollingLevel != null)
		{
			Destroy(scrollingLevel.gameObject);
		}
	}
	
	
	// Switch to play SCENE
	public void FromTitleToGame() 
	{
		// Shows the loading canvas and sets the status to Starting, then resets the run counters
		// before the async load. OnLevelWasLoaded finishes the setup once the scene is in.
		Singleton<twUIManager>.Instance.CanvasLoading.gameObject.SetActive(true);
		CurrentGameStatus  = GameStatus.Starting;

		SoundManager.GetSoundManager().PlayInGameMusic();
		
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			CurrentRebirthCost = 20;
		}
		else
		{
			// The base rebirth cost is 20 on iPhone and 10 on other platforms. The same values
			// appear in every method that resets the cost.
			CurrentRebirthCost = 10;
		}
		
		CurrentLevel = 0;
		ScoreManager.GetScoreManager().ResetCurrentScore();
		currentHighHeight = 0;

		ScoreManager.GetScoreManager().killedEnemies = 0;
		ScoreManager.GetScoreManager().filledJauges = 0;
		ScoreManager.GetScoreManager().brokenRocks = 0;
		ScoreManager.GetScoreManager().openedChests = 0;
		ScoreManager.GetScoreManager().maxMultiplier = 1;
		ScoreManager.GetScoreManager().CurrentMultiplicator = 1;
		HeartRecovery.timeGot = 0;
		CoinMagnet.timeGot = 0;
		ShieldHeart.timeGot = 0;
		SlashBonus.timeGot = 0;
		twTaskcurrentGameTime = 0;
		twTaskprevGameTime = 0;
		QuickTextFeedback.RecallQuickTextFeedback();




		// Only when the tutorial has not been played, the in-game tutorial instruction is hidden
		// and marked as not displayed.
		if(!GameStats.TutoPlayed)
		{
			Singleton<twUIManager>.Instance.InGameTutoInstruction.isDisplayed = false;
			Singleton<twUIManager>.Instance.InGameTutoInstruction.gameObject.SetActive(false);
		}
		
		// Listeners are told before the load starts, while the current scene's objects still
		// exist.
		_gEvent.BeforeSceneChange ();
		StartCoroutine(LoadLevelAsync("LevelForest"));
		
		gamePlayedThisSession = true;

		twDailyTasksManager.Instance.resetProgress ();
		twShopTransition.ShopTransitionCount = 1;
	}
	
	
	
	// Switch to title SCENE
	public void FromGameToTitle() 
	{	
		// Undoes a run: resets the jauge, speed, score counters, inter-pattern gaps, carried hero
		// counts, rebirth cost, difficulty and timers, then grants achievement rewards and loads
		// the title scene.
		Singleton<twUIManager>.Instance.CanvasLoading.gameObject.SetActive(true);
		CurrentGameStatus  = GameStatus.Menu;
		
		Singleton<twUIManager>.Instance.InGameHud.ResetJauge();
		QuickTextFeedback.RecallQuickTextFeedback();

		SoundManager.GetSoundManager().TransitionNormal();

		// Destroy on a component removes only the twHero component, not the hero's GameObject.
		Destroy(hero);
		Jauge.Reset();
		isTutoPlaying = false;
		
		hero = null;
		
		levelCurrentScrollingSpeed = BaseScrollingSpeed;
		
		CurrentLevel = 0;
		ScoreManager.GetScoreManager().ResetCurrentScore();
		currentHighHeight = 0;
		

		ScoreManager.GetScoreManager().killedEnemies = 0;
		ScoreManager.GetScoreManager().filledJauges = 0;
		ScoreManager.GetScoreManager().brokenRocks = 0;
		ScoreManager.GetScoreManager().openedChests = 0;
		ScoreManager.GetScoreManager().maxMultiplier = 1;
		ScoreManager.GetScoreManager().CurrentMultiplicator = 1;
		HeartRecovery.timeGot = 0;
		CoinMagnet.timeGot = 0;
		ShieldHeart.timeGot = 0;
		SlashBonus.timeGot = 0;
		
		twScrollingLevel prefabLevel = ScrollingLevelPrefab.GetComponent<twScrollingLevel> ();
		currentInterPatternMin = prefabLevel.InterPatternMinRandomHeight;
		currentInterPatternMax = prefabLevel.InterPatternMaxRandomHeight;
		
		HeroPreviousCoinPieceCount = 0;
		HeroPreviousCrystalCount = 0;
		HeroPreviousDiamondCount = 0;
		HeroPreviousSoulStoneCount = 0;
		HeroPreviousScore = 0;
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			CurrentRebirthCost = 20;
		}
		else
		{
			CurrentRebirthCost = 10;
		}
		
		currentDifficulty = StartingDifficulty;
		
		currentGameTimer = 0;
		twTaskcurrentGameTime = 0;
		twTaskprevGameTime = 0;
		// For each achievement completed this game, grants the reward at its current level, then
		// every reward from that level up whose condition the progress meets. With level 1,
		// conditions [10, 50, 100] and progress 60, indices 1 and 1 pass and index 2 fails.
		foreach(Achievement achievement in Singleton<twAchieveManager>.Instance.achCompletedThisGame)
		{
			Singleton<twAchieveManager>.Instance.unlockFeature(achievement.rewardIDs[achievement.currentLevel]);

			for(int i = achievement.currentLevel; i < achievement.conditionValues.Length; i++)
			{
				if(achievement.progress >= achievement.conditionValues[i])
				{
					Singleton<twAchieveManager>.Instance.unlockFeature(achievement.rewardIDs[i]);
				}
			}
		}
		
		// Cleared only after all rewards are granted, so the next run starts with an empty list.
		Singleton<twAchieveManager>.Instance.achCompletedThisGame.Clear();

		_gEvent.BeforeSceneChange ();
		Debug.Log ("GameManager.FromGameToTitle");
		StartCoroutine(LoadLevelAsync("twTitle"));
	}
	
	// Level Loader
	IEnumerator LoadLevelAsync(string level) {
		// Starts a non-blocking scene load. The coroutine resumes when the load finishes, and
		// OnLevelWasLoaded runs for the new scene.
		AsyncOperation async = Application.LoadLevelAsync(level);
		yield return async;
		Debug.Log ("GameManager.LoadLevelAsync - Loading complete "+level);
	}
	
	
	// Initiate a new SCROLLABLE LEVEL on top of the others
	public void ContinueGame ()
	{
		// Builds a fresh level and hero. It clears the save flag, raises CurrentLevel and treats
		// the start of the level as the last shop height.
		saveDone = false;
		CoinMagnet.timeGot = 0;
		CurrentLevel++;
		lastShopHeight = 0f;

		GameObject tmpScrollingLevel = null;
		
		//////////////////////////////////////
		//    Start story if first time
		if(!twUICanvasTutorialGroups.GetTutorialGroupKeyCompleted(TutorialGroupTriggerKey.iTutorialLevelCompleted))
		{
			tmpScrollingLevel = (GameObject)Instantiate (ScrollingLevelTutoPrefab);
		}
		else
		{
			tmpScrollingLevel = (GameObject)Instantiate (ScrollingLevelPrefab);
		}
		tmpScrollingLevel.transform.position = Vector3.zero;
		scrollingLevel = tmpScrollingLevel.GetComponent<twScrollingLevel> ();

		// The level must be fully configured before populatePatternDictionary runs, so the
		// dictionary is built from these values.
		scrollingLevel.PatternsAvailable = GameStats.UnlockedPatterns;
		scrollingLevel.LevelElement = currentSceneLevelElement;
		scrollingLevel.ScrollingSpeed = levelCurrentScrollingSpeed;
		scrollingLevel.InterPatternMinRandomHeight = currentInterPatternMin;
		scrollingLevel.InterPatternMaxRandomHeight = currentInterPatternMax;
		scrollingLevel.SetLevelElement (LevelElement.LevelList.Forest); // fixed to forest only, patterns handle level changes
		scrollingLevel.populatePatternDictionary();
		
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			CurrentRebirthCost = 20;
		}
		else
		{
			CurrentRebirthCost = 10;
		}
		
		
		videoSeenThisGame = false;
		Singleton<twAchieveManager>.Instance.resetAchCompleted();
		
		
		//////////////////////////////////////
		//    Spawn Player
		GameObject ss = Singleton<HeroStateManager>.Instance.GetInGameHeroPrefab();
		HeroPrefab = (GameObject)Instantiate(ss);
		HeroPrefab.transform.position = Vector3.zero;
		HeroPrefab.transform.parent = tmpScrollingLevel.transform;
		
		twHero newHero = HeroPrefab.GetComponent<twHero> ();
		
		// Base health is 3 plus the hero's bonus, and the hero starts at full health.
		newHero.MaxHp = 3+newHero.GetHPPlus();
		newHero.CurrentHp = 3+newHero.GetHPPlus();
		
		// Carried totals seed the new hero, so collected resources and score continue from the
		// stored counts.
		newHero.twCoinPieceCollected = HeroPreviousCoinPieceCount;
		newHero.twCrystalCollected = HeroPreviousCrystalCount;
		newHero.DiamondCollected = HeroPreviousDiamondCount;
		newHero.SoulStoneCollected = HeroPreviousSoulStoneCount;
		newHero.twScore = HeroPreviousScore;

		newHero.WatchViedioPlusEffect = false;

		// An old hero exists only on a later ContinueGame call. Its non-null items are equipped
		// onto the new hero before the old one is destroyed.
		if (hero != null) {
			Debug.Log ("GameManager.ContinueGame - Equip the new hero");
			foreach(twItems item in hero.twInventory) {
				if(item != null) {
					item.twEquip(newHero);
				}
			}

			// Detaches every child of the manager's own transform, including the Items object
			// parented in Start.
			transform.DetachChildren();
			// DestroyImmediate removes the old hero at once, before the hero field is pointed at
			// the new one.
			DestroyImmediate (hero.gameObject);
		}
		
		hero = HeroPrefab.GetComponent<twHero> ();
		Singleton<ScarfManager>.Instance.InitInGameScarf();

		// The heart container is rebuilt from the new hero's MaxHp, passed as a string.
		Singleton<twUIManager>.Instance.InGameHudCallBack(twUICanvasInGameHud.CallBackTag.ResetHeartContainer,hero.MaxHp.ToString());


		Singleton<twUIManager>.Instance.InGameHud.ResetItemsSlot();
		GetGameManager().Jauge.Reset ();
		NavigatorManager.GetNavigatorManager().UpdateDifficulty ();
		// Setting the status last broadcasts Starting only after the level and hero are ready.
		CurrentGameStatus = GameStatus.Starting;
		
	}
	
	public int CurrentRebirthCost { 
		get {
			return currentRebirthCost.Value;
		}
		
		set {
			currentRebirthCost.Value = value;
		}
	}

	/// <summary>
	/// Pays for a revive with diamonds collected during the run if there are enough, and otherwise
	/// with the stored currency. If neither covers the cost, it opens the fast-purchase dialog.
	/// </summary>
	public void Continuer2Diamond(Action closeCallBack = null){
		// Skip if Dead Scene
		if(this.Hero.CurrentHeroStatus == twHero.HeroStatus.FinalDeath)return;

		if(VirtualCurrency.HaveEnoughCurrency(VirtualCurrency.CurrencyType.Diamond,CurrentRebirthCost) || hero.DiamondCollected >= CurrentRebirthCost)
		{
			if(hero.DiamondCollected >= CurrentRebirthCost)
			{
				hero.DiamondCollected -= CurrentRebirthCost;
			}
			else if(VirtualCurrency.HaveEnoughCurrency(VirtualCurrency.CurrencyType.Diamond,CurrentRebirthCost))
			{
				VirtualCurrency.UseCurrency(VirtualCurrency.CurrencyType.Diamond,CurrentRebirthCost);
			}
			
			CurrentGameStatus = GameStatus.Starting;
			saveDone = false;
			hero.ReviveHero(1);
			
			// After a paid revive the cost rises by 10, capped at 50. Outside iPhone that gives
			// 10, 20, 30, 40, 50, then 50; iPhone goes 20, 30, 40, 50.
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				if(CurrentRebirthCost < 20)
				{
					CurrentRebirthCost = 20;
				}
				else
				{
					CurrentRebirthCost += 10;
					if(CurrentRebirthCost >=50)
					{
						CurrentRebirthCost = 50;
					}
				}
			}
			else
			{
				if(CurrentRebirthCost < 10)
				{
					CurrentRebirthCost = 10;
				}
				else
				{
					CurrentRebirthCost += 10;
					if(CurrentRebirthCost >=50)
					{
						CurrentRebirthCost = 50;
					}
				}
			}
			
			// Sends the new cost to the end-game canvas so the next offer shows it.
			Singleton<twUIManager>.Instance.CallCavasAction(twUICanvasTag.EndGame,"CurrentRebirthCost",CurrentRebirthCost); 
		}
		else
		{
			// Keeps the hero from timing out while the purchase dialog is open. closeCallBack runs
			// when the dialog's callback fires, if one was given.
			hero.dontTimeout =true;
			
			Singleton<twUIManager>.Instance.CallCavasAction(
				twUICanvasTag.Dlg_FastPurchas,
				VirtualCurrency.CurrencyType.Diamond.ToString(),
				"DIAMOND_SMALL_BAG_PACK",
				(twUICanvasBase canvasBase)=>{
					if(closeCallBack != null) {
						closeCallBack();
					}
				}
			); 
		}
		
	}

	/// <summary>
	/// Does nothing once the hero is in final death. Otherwise it revives the hero through the
	/// video path.
	/// </summary>
	public void ContinueVideo() {
		// Skip if Dead Scene
		if(this.Hero.CurrentHeroStatus == twHero.HeroStatus.FinalDeath)return;

		validateContinueVideo();
	}

	public void ContinueRMB() {
		// Skip if Dead Scene
		if(this.Hero.CurrentHeroStatus == twHero.HeroStatus.FinalDeath)return;

		CurrentGameStatus = GameStatus.Starting;
		saveDone = false;
		// Unlike the diamond and video revives, this path restores full health.
		hero.ReviveHero(hero.MaxHp); 
	}

	/// <summary>
	/// Marks the video as seen for this game, then revives with 1 HP and returns to Starting.
	/// </summary>
	public void validateContinueVideo(){
		videoSeenThisGame = true;
		CurrentGameStatus = GameStatus.Starting;
		saveDone = false;
		hero.ReviveHero(1);
	}
	
	// Start Scrolling Level
	public void StartScrolling()
	{
		scrollingLevel.CurrentScrollingStatus = twScrollingLevel.ScrollingStatus.Scrolling;
	}
	
	// Stop Scrolling Level
	public void StopScrolling()
	{
		scrollingLevel.CurrentScrollingStatus = twScrollingLevel.ScrollingStatus.Stopped;
	}
	
	
	// Make the difficulty more challenging
	public void IncreaseDifficulty()
	{
		
		// Reports the new difficulty even when it is then clamped. Reaching the cap skips the gap
		// changes. Example: gaps 5 and 8 with coefficients 0.7 and 0.8 become 4.3 and 7.2.
		currentDifficulty++;
		twDailyTasksManager.Instance.setProgress("_difficultReached",currentDifficulty,TaskType.EVENEMENT,
		                                         Singleton<twUIManager>.Instance.InGameHud._showTaskTrack);
		if(currentDifficulty >= MaxDifficulty)
		{
			currentDifficulty = MaxDifficulty;
		}
		else
		{
			scrollingLevel.InterPatternMinRandomHeight = Mathf.Max(0f, scrollingLevel.InterPatternMinRandomHeight - InterPatternCoeffMin);
			
			scrollingLevel.InterPatternMaxRandomHeight = Mathf.Max(scrollingLevel.InterPatternMinRandomHeight, scrollingLevel.InterPatternMaxRandomHeight - InterPatternCoeffMax);
			
			NavigatorManager.GetNavigatorManager().UpdateDifficulty ();
		}
	}

	public void IncreaseSpeedTmp(){
		// The boost is kept in tmpSpeedScrolling and also added straight to the level speed.
		tmpSpeedScrolling += JaugeSpeedBoost;
		scrollingLevel.ScrollingSpeed += JaugeSpeedBoost;
	}

	public void DecreaseSpeedTmp(){
		// Drops the speed back to the univers-based value and discards the jauge boosts. With base
		// 3, univers 1 and increase 0.5, the speed becomes 3.
		scrollingLevel.ScrollingCamera.ChangeRecoilSpeed(scrollingLevel.CamSpeedHitRecoil);
		scrollingLevel.ScrollingSpeed = BaseScrollingSpeed + (ScoreManager.GetScoreManager().CurrentUnivers - 1) * ScrollingSpeedIncrease;
		// When the result is below 1, the shortfall (1 minus speed) is taken off the current
		// pattern's speed modifier and the level speed is set to 1. A result of 0.6 removes 0.4.
		if (scrollingLevel.ScrollingSpeed < 1f) {
			if(hero.CurrentPattern != null)
				hero.CurrentPattern.ModifScrollingSpeed -= 1f - GetGameManager().ScrollingLevel.ScrollingSpeed;
			scrollingLevel.ScrollingSpeed = 1f;
		}
		tmpSpeedScrolling = 0;
	}

	public void UpdateScrollingSpeed()
	{
		// Speed = base + (univers - 1) * increase + jauge level * boost. Base 3, univers 2,
		// increase 0.5, jauge 2 and boost 1 give 5.5.
		scrollingLevel.ScrollingSpeed = BaseScrollingSpeed + (ScoreManager.GetScoreManager().CurrentUnivers - 1) * ScrollingSpeedIncrease
			+ Jauge.CurrentJaugeLevel * JaugeSpeedBoost;
	}

	// Deal with Level loading
	void OnLevelWasLoaded(int level) {
		
		// Scene index 1 initialises the sound manager, hides the loading canvas and re-enables UI
		// input.
		if (level == 1) {
			Debug.Log ("twGameManager.OnLevelWasLoaded - Init Title SceneLoaded");
			SoundManager.GetSoundManager().InitsoundManager();
			
			Singleton<twUIManager>.Instance.CanvasLoading.gameObject.SetActive (false);
			Singleton<twUIManager>.Instance.eventsystem.enabled = true;

			// Move camera to the position so that the Hero is placed near the edge of the screen
			Camera.main.transform.position = new Vector3 (0, 0, -40);
			Camera.main.orthographicSize = 10f;

			_gEvent.MainMenuSceneLoaded();
		} 
		// Start a Game
		else if (level == 2) {
			Debug.Log ("twGameManager.OnLevelWasLoaded - Play SceneLoaded");
			// Scene index 2 finds the scene's LevelElement before ContinueGame passes it to the
			// new level.
			currentSceneLevelElement = (LevelElement)FindObjectOfType (typeof(LevelElement));
			// Move camera to the position so that the Hero is placed near the edge of the screen
			Camera.main.transform.position = new Vector3 (0, 12, -40);
			Camera.main.orthographicSize = 10f;

			Singleton<twUIManager>.Instance.OnCanvasCmd(null,twUICmd.iShowInGameHud);
			startGameMusic = true;

			
			ContinueGame ();
			menuAnimationPlaying = false;
			// The loading bar is animated after the game has been built.
			StartCoroutine(DelayShowTileProc());
			_gEvent.GameSceneLoaded();
		}else if (level == 3) {
			Debug.Log ("twGameManager.OnLevelWasLoaded - Title SceneLoaded");
			// Move camera to the position so that the Hero is placed near the edge of the screen
			Camera.main.transform.position = new Vector3 (0, 0, -40);
			Camera.main.orthographicSize = 10f;
			
			DestroyLevel ();

			Singleton<twUIManager>.Instance.OpenTitle();
			StartCoroutine(DelayShowTileProc());
			_gEvent.MainMenuSceneLoaded();
		}
	}

	void CheckShowPreGameWatchViedioDlg(){
	}


	/// <summary>
	/// Advances the loading bar by 1/30 every 1/30 of a second for 30 steps, about one second in
	/// total, then hides the loading canvas.
	/// </summary>
	IEnumerator DelayShowTileProc () {
		Singleton<twUIManager>.Instance.CanvasLoading.ShowContent(true);

		int iCount = 30;
		float step = 1f/iCount; 

		float waitstep = 1f /iCount;
		float progress = 0;


		for(int i = 0 ; i < iCount ; )
		{
			if(progress > 1){
				progress = 1;
				Singleton<twUIManager>.Instance.CanvasLoading.SetProgress(progress);
				yield return new WaitForSeconds(waitstep);
				break;
			}

			Singleton<twUIManager>.Instance.CanvasLoading.SetProgress(progress);
			yield return new WaitForSeconds(waitstep);
			
			progress += step;
			i++;
		}


		Singleton<twUIManager>.Instance.CanvasLoading.gameObject.SetActive(false);
		yield return null;
	}
	
	// Deal with Application Quit, record the quit time for next full session
	public void OnApplicationQuit() {
		// The quit time is written only when none is stored (the "0" default), so an earlier
		// stored time is kept.
		isQuitting = true;
		string userQuitTime = PlayerPrefs.GetString ("UserQuitDateTime", "0");
		if(userQuitTime == "0")
		{
			long q = System.DateTime.Now.Ticks;
			PlayerPrefs.SetString("UserQuitDateTime",q.ToString());
		}
	}

	/// <summary>
	/// Returns the code of the first supported language whose English name matches the system's. If
	/// the system reports "Unknown", it returns "en" on the first pass. An empty list or no match
	/// falls through to "en".
	/// </summary>
	private string FindSystemLanguage()
	{
		bool useOverrideLanguage = false;
		if(!useOverrideLanguage)
		{
			foreach(SmartCultureInfo info in LanguageManager.Instance.GetSupportedLanguages()){
				if(info.englishName == LanguageManager.Instance.GetSystemLanguageEnglishName())
				{
					return info.languageCode;
				}
				if(LanguageManager.Instance.GetSystemLanguageEnglishName() == "Unknown")
				{
					Debug.Log("GameManager.FindSystemLanguage - Game will use default value. Unknown culture language.");
					return "en";
				}
			}
		}
		else
		{
			return OverrideLanguage;
		}
		Debug.Log ("GameManager.FindSystemLanguage - Default case");
		return "en";
	}


	public bool CanBuyShopItem()
	{
		return false;
	}
}
