/*
 * Runs a shop section of the scrolling level. When the hero enters, scrolling slows; once the
 * chest socles reach a set height above the camera, they are pinned there for a timer while the
 * chests open and show up to one currency reward and one random item. initRoutine prepares this
 * over several frames: it measures the tiles, skips milestones, filters the item pool, places the
 * objects and picks the next level. DoTransition runs once, when the timer expires or when a
 * twShopObject is bought and calls StopObjectAnimation. Tiles are recycled upward while
 * scrollTiles is set, and the hero rising above the top ends shop mode.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public class twShopTransition : Pattern {

    [Header("Shop")]
    [Tooltip("Objects available in this shop")]
    public List<twShopObject> AvailableShopObjects;

    public List<twShopObject> VirtualCurrencyRewardObjects;

    private float salesCoeff = 1;

    [Tooltip("In sec, time when the objects stay in mid screen")]
    [Range(0, 10)]
    public float TimerObjectNoScroll = 3.0f; // In sec, time when the objects stay in mid screen

    /// <summary>
    /// Hold countdown. isObjectMidScreen fills it with TimerObjectNoScroll, and FixedUpdate counts
    /// it down while the game is playing.
    /// </summary>
    private float currentTimerNoScroll;

    public RuntimeAnimatorController ShopObjectAnimator;
    /// <summary>
    /// Chest stands: index 0 receives the currency reward and index 1 the shop item, so both
    /// indexes must exist.
    /// </summary>
    public List<Socles> Socles = new List<Socles>();
    public float ChestHeightOffset = 3;

    public Vector3 SoclesOffset;

    public Vector3 SoclesPriceOffset;
    
    [SerializeField]
    private List<twShopObject> currentShopObjects = new List<twShopObject>();

    /// <summary>
    /// Chosen at the end of initRoutine and applied by BuildNewLevel once the socles reach hold
    /// height.
    /// </summary>
    private LevelElement.LevelList NextLevel;

    public float ShopMinScrollingSpeed = 7;
    public float ShopMaxScrollingSpeed = 11;
    [Tooltip("The scrolling slow by this value when the hero enter the shop")]
    public float ShopSlowSpeed = 2;

    public TextMesh TextUnivers;
    
    [Header("Shop Tiling")]
    public GameObject ShopExitBlock;
    public float TilesShopHeight = 5;
    [Tooltip("Add the Base tiles of the prefab to this list")]
    public List<GameObject> Tiles = new List<GameObject>();
    /// <summary>
    /// Highest tile y, found in initRoutine and raised by TilesShopHeight each time ScrollTiles
    /// moves a tile to the top.
    /// </summary>
    private float maxTilesHeight = 0;
    /// <summary>
    /// While true, FixedUpdate recycles tiles. It becomes false when the hold timer ends, or
    /// DelayScroll seconds after a purchase.
    /// </summary>
    private bool scrollTiles = true;
    public float DelayFeedback = 8;
    [Tooltip("The shop tiles rolling will continue for DelayScroll sec after an item is picked")]
    public float DelayScroll = 2.5f;


    [Header("UI Feedback Achat")]
    public GameObject FeedbackPopUp;

    protected GameObject feedbackPopUp;
    
    public string AnimationFeedbackCanvas;
    public float AnimationFeedbackScale = 2;

    /// <summary>
    /// Set once the hero rises above the top, so the exit check in FixedUpdate runs a single time.
    /// </summary>
    private bool heroExitedFromTop = false;
    /// <summary>
    /// Makes DoTransition's counters and difficulty increase happen once, and makes
    /// isObjectMidScreen return false afterwards.
    /// </summary>
    private bool transitionDone = false;
    /// <summary>
    /// Set by twShopObject on purchase; it stops the hold and countdown branches in FixedUpdate.
    /// </summary>
    private bool objectBought = false;

    /// <summary>
    /// Static, so it is shared by every shop instance. It starts at 1 and is raised by
    /// DoTransition; InitShopVCObject derives the crystal chance and reward sizes from it.
    /// </summary>
    private static int _shoptransitioncount = 1;

    public static int ShopTransitionCount
    {
        get
        {
            return _shoptransitioncount;
        }

        set
        {
            _shoptransitioncount = value;
        }
    }

    [Header("Tuto shop")]
    public GameObject TutoShop;
    public Sprite ChestTutoSprite;

    public bool ObjectBought
    {
        get
        {
            return objectBought;
        }

        set
        {
            objectBought = value;
        }
    }

	// Use this for initialization
	public void Start () 
	{
        // Init Pattern stuff

        base.Start();


        if (TextUnivers != null)
        {
            // Puts the universe number text on the Default sorting layer at order 6.
            TextUnivers.GetComponent<MeshRenderer>().sortingLayerName = "Default";
            TextUnivers.GetComponent<MeshRenderer>().sortingOrder = 6;
        }

        if (Application.isPlaying)
		{
            // Start Init Routine

            StartCoroutine(initRoutine());
        }

        // The exit height is recorded here and again when the hero leaves through the top.
        twGameManager.GetGameManager().LastShopHeight = ShopExitBlock.transform.position.y;
    }

    public void FixedUpdate()
    {
        if (Application.isPlaying)
        {
            if (twGameManager.GetGameManager().CurrentGameStatus == twGameManager.GameStatus.Playing)
            {
                Vector3 heroPosition = twGameManager.GetGameManager().Hero.transform.position;

                // The hero counts as exited once its y passes the pattern's centre plus Height/2.
                // PushBackExit raises that edge as tiles are recycled.
                if (!heroExitedFromTop && heroInside)
                {
                    if (heroPosition.y > transform.position.y + Height / 2)
                    {
                        heroInside = false;
                        heroExitedFromTop = true;
                        // Clearing CurrentPattern and IsInShop undoes what OnTriggerEnter2D set
                        // when the hero entered.
                        twGameManager.GetGameManager().Hero.CurrentPattern = null;
                        // Toggle off shopping mode
                        twGameManager.GetGameManager().Hero.IsInShop = false;

                        twGameManager.GetGameManager().LastShopHeight = ShopExitBlock.transform.position.y;

                        twGameManager.GetGameManager().UpdateScrollingSpeed();

                        SoundManager.GetSoundManager().PlayLevelGate();
                    }
                }
            }
        }

        // Do transition if coffres are in front of the hero
        if (heroInside && twGameManager.GetGameManager().CurrentGameStatus == twGameManager.GameStatus.Paused)
        {
            // While paused, the socles stay pinned to the camera but the timer is not counted
            // down.
            if (!objectBought)
            {
                if (currentTimerNoScroll > 0 || isObjectMidScreen())
                {
                    NegateScrolling();
                }
            }
        }

        if (heroInside && twGameManager.GetGameManager().CurrentGameStatus == twGameManager.GameStatus.Playing)
        {
            if (!objectBought)
            {
                // The || short-circuits, so isObjectMidScreen is not called while the timer is
                // running and the timer is filled only once. Example: TimerObjectNoScroll 3 with a
                // 0.02 s fixed step holds the socles for 150 physics steps.
                if (currentTimerNoScroll > 0 || isObjectMidScreen())
                {
                    currentTimerNoScroll -= Time.fixedDeltaTime;

                    NegateScrolling();

                    if (currentTimerNoScroll <= 0)
                    {
                        currentTimerNoScroll = 0;
                        // The timer ran out without a purchase: the transition still happens,
                        // tiles stop recycling, and the level end is reset 10 units above this
                        // pattern's top edge.
                        DoTransition();
                        scrollTiles = false;
                        twGameManager.GetGameManager().ScrollingLevel.ResetEnd(transform.position.y + Height / 2 + 10);

                    }
                }
            }
        }

        if (scrollTiles) 
        {
            ScrollTiles();
        }
    }

    IEnumerator initRoutine()
    {
        // Each yield spreads setup over separate frames; tile heights are read only after two
        // frames have passed.
        yield return null;

        yield return null;

        foreach (GameObject tile in Tiles)
        {
            maxTilesHeight = Mathf.Max(maxTilesHeight, tile.transform.position.y);
        }

        yield return null;

        twGameManager.GetGameManager().ScrollingLevel.SkipMilestone();

        // Skip another Milestone
        twGameManager.GetGameManager().ScrollingLevel.SkipMilestone();

        // A NextShopSales component on the hero supplies a reduction, which is stored in
        // salesCoeff, and its ticket is spent.
        if (twGameManager.GetGameManager().Hero.GetComponent<NextShopSales>() != null)
        {
            salesCoeff = twGameManager.GetGameManager().Hero.GetComponent<NextShopSales>().Reduction;
            twGameManager.GetGameManager().Hero.GetComponent<NextShopSales>().UseTicket();
        }

        yield return null;


        // Owned items are filtered out before placement, so the random item draw only sees items
        // the hero lacks.
        RemoveAlreadyOwnedItemsFromShop();

        yield return null;

        // With true, heart recovery entries are removed only when the hero's HP is full.
        yield return StartCoroutine(RemoveHeartRecovery(true));

        // The reward goes to socle 0 and the item to socle 1, in that order.
        yield return StartCoroutine(InitShopVCObject(0));

        yield return StartCoroutine(InitShopObject(1));

        yield return null;

        // Rolls Forest, Candy or Ice until the result differs from the current level, with at most
        // 10 rolls. If all 10 match the current level, that level is kept.
        LevelElement.LevelList rndLevelList = LevelElement.LevelList.All;
        int wCount = 0;
        while ((rndLevelList == LevelElement.LevelList.All || rndLevelList == twGameManager.GetGameManager().ScrollingLevel.LevelElement.LevelName) && wCount < 10) // to prevent run forever
		{
			yield return null;
			
			// Calcul rnd level
			int rndI = Mathf.FloorToInt(Random.Range(0, 3));
			
			if (rndI == 0)
			{
				rndLevelList = LevelElement.LevelList.Forest;
			}
			else if (rndI == 1)
			{
				rndLevelList = LevelElement.LevelList.Candy;
			}
			else if (rndI == 2)
			{
				rndLevelList = LevelElement.LevelList.Ice;
			}
			
			wCount++;
		}
        
        NextLevel = rndLevelList;
    }

    /// <summary>
    /// Returns true once any socle is at or below ChestHeightOffset above the camera. As side
    /// effects, it refills the hold timer, starts BuildNewLevel for each such socle, opens chests
    /// not in Shop_Coffre_Locked and shows their objects, and schedules colliders to turn on.
    /// </summary>
    private bool isObjectMidScreen()
    {
        if (transitionDone)
        {
            return false;
        }

        bool shouldDisableScrolling = false;

        foreach (Socles socle in Socles)
        {

            if (socle.transform.position.y <= Camera.main.transform.position.y + ChestHeightOffset )
            {
                shouldDisableScrolling = true;
                currentTimerNoScroll = TimerObjectNoScroll;

                StartCoroutine(BuildNewLevel());
            }
        }

        if (shouldDisableScrolling)
        {
            foreach (Socles socle in Socles)
            {
                    // Open animation
                    if (socle.GetComponent<Animator>() != null)
                    {
                        if (!socle.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Shop_Coffre_Locked") && socle.GetComponentInChildren <twShopObject>() != null )
                        {
                            socle.GetComponent<Animator>().Play("Shop_Coffre_Ouverture");
                            socle.GetComponentInChildren<twShopObject>().GetComponent<SpriteRenderer>().enabled = true;
                        }
                
                    }
            }

            // twShopObject.Start disables each object's collider, so objects cannot be bought
            // until this 1.25 s delay has passed.
            Invoke("enableSoclesCollider", 1.25f );
        }

        return shouldDisableScrolling;
    }

    private void enableSoclesCollider()
    {
        foreach (twShopObject so in currentShopObjects)
        {
            so.GetComponent<Collider2D>().enabled = true;
        }
    }

    /// <summary>
    /// Pins every socle at ChestHeightOffset above the camera, which cancels the level's scrolling
    /// for them; z is forced to 0.
    /// </summary>
    private void NegateScrolling()
    {
        foreach (Socles socle in Socles)
        {
            socle.transform.position = new Vector3(socle.transform.position.x, 
                Camera.main.transform.position.y + ChestHeightOffset, 0);
        }
    }
    
    void ScrollTiles() 
    {
        // A tile is recycled once it falls below the camera centre by two tile heights plus half
        // the orthographic size. Example: camera y 100, TilesShopHeight 5 and size 8 give 100 - 10
        // - 4 = 86.
        float tilesMinHeight = Camera.main.transform.position.y - TilesShopHeight * 2 - Camera.main.orthographicSize / 2;
        foreach (GameObject tile in Tiles)
        {
            if (tile.transform.position.y < tilesMinHeight)
            {
                // The tile moves one tile height above the current top, with x reset to 0.
                tile.transform.position = new Vector3(0f, maxTilesHeight + TilesShopHeight, 0f);
                maxTilesHeight = maxTilesHeight + TilesShopHeight;
                PushBackExit(TilesShopHeight);
            }
        }
    }

    private void PushBackExit(float distance)
    {
        ShopExitBlock.transform.position += new Vector3(0, distance, 0);
        // Height grows by twice the distance because the top edge sits at centre plus Height/2.
        // Example: a distance of 5 adds 10 to Height and raises the top by 5, matching the exit
        // block.
        Height += distance * 2;
    }

	public void DoTransition()
	{
        if (!transitionDone)
        {
            Debug.Log("ShopTransition.DoTransition - Transition Start");

            // Pre-increment: a stored 4 is saved and reported as 5. Counts above 20 are reported
            // as >20.
            int value = twGameProgress.GetInt("ShopReached", 0);
            twGameProgress.SetInt("ShopReached", ++value);
            if (value <= 20)
            {
                twAnalyticsManager.AnalyticsEvent(twAnalyticsTag.TW_SALES_CASTLES_REACHED, new Dictionary<string, object>() { { "ShopReached", value } });
            }
            else
            {
                twAnalyticsManager.AnalyticsEvent(twAnalyticsTag.TW_SALES_CASTLES_REACHED, new Dictionary<string, object>() { { "ShopReached", ">20" } });
            }

            transitionDone = true;
            ShopTransitionCount++;
            twAchieveManager.instance.setProgress("ShopReached", 1);
            twDailyTasksManager.Instance.setProgress("_totalCastalreached", 1, TaskType.INCREMENTATION, Singleton<twUIManager>.Instance.InGameHud._showTaskTrack);

            // Pools are built for the scrolling level's current element, which BuildNewLevel may
            // already have switched to NextLevel.
            PoolManager.GetPoolManager().InstantiatePoolsOverTime(twGameManager.GetGameManager().ScrollingLevel.LevelElement);

            ScoreManager.GetScoreManager().CurrentUnivers++;

            twGameManager.GetGameManager().IncreaseDifficulty();

            TextUnivers.text = ScoreManager.GetScoreManager().CurrentUnivers.ToString();
        }
	}
    
    /// <summary>
    /// Switches the level element, regenerates tiles and then cleans level pools, with one step per
    /// frame.
    /// </summary>
    IEnumerator BuildNewLevel()
    {
        twGameManager.GetGameManager().ScrollingLevel.SetLevelElement(NextLevel);
        
        yield return null;
        
        twGameManager.GetGameManager().ScrollingLevel.ReGenerateTiles();
        
        yield return null;

        PoolManager.GetPoolManager().QuickCleanLevelPools();

        yield return null; 
    }

    /// <summary>
    /// Marks each pool entry whose item has the same runtime type as an inventory item. Only the
    /// first match per inventory item is marked. Removal happens in a second loop because a list
    /// cannot be changed inside its own foreach.
    /// </summary>
    private void RemoveAlreadyOwnedItemsFromShop()
    {
        if (AvailableShopObjects.Count > 0)
        {
            List<twShopObject> toRemove = new List<twShopObject>();
            
            foreach (twItems item in twGameManager.GetGameManager().Hero.twInventory)
            {
                foreach (twShopObject shopObject in AvailableShopObjects)
                {
                    if (shopObject.Item.GetType().Equals(item.GetType()))
                    {
                        toRemove.Add(shopObject);
                        break;
                    }
                }
            }
            
            foreach (twShopObject shopObject in toRemove)
            {
                Debug.Log("ShopTransition.RemoveAlreadyOwnedItemsFromShop - Item removed " + shopObject.name);
                AvailableShopObjects.Remove(shopObject);
            }
        }
    }

    
    /// <summary>
    /// Removes HeartRecovery pool entries one per frame until none is found. The break is needed
    /// because removing an entry inside the foreach would throw.
    /// </summary>
    IEnumerator RemoveHeartRecovery(bool checkFullLife)
    {
        if (!checkFullLife || twGameManager.GetGameManager().Hero.MaxHp - twGameManager.GetGameManager().Hero.CurrentHp == 0)
        {
            twShopObject toRemove = null;

            do
            {
                toRemove = null;
                yield return null;
            
                foreach (twShopObject shopObject in AvailableShopObjects)
                {
                    if (shopObject.GetComponent<HeartRecovery>() != null)
                    {
                        toRemove = shopObject;
                        break;
                    }
                }
            
                if (toRemove != null)
                {
                    AvailableShopObjects.Remove(toRemove);
                    Debug.Log("ShopTransition.RemoveHeartRecovery - HeartRemoved");
                }
			}while(toRemove != null);
        }
        yield return null;
    }

    IEnumerator InitShopVCObject(int pos)
    {
        if (VirtualCurrencyRewardObjects.Count > 0)
        {
            int rndShopObject = 0;

            // Crystal chance falls 5% per shop after the second, with a floor of 40%. Example:
            // count 4 gives 1 - 0.1 = 0.9, and count 14 or more gives 0.4.
            float crystalchance = 1.0f - (ShopTransitionCount - 2) * 0.05f;
            if(crystalchance < 0.4f)
            {
                crystalchance = 0.4f;
            }

            float seed = Random.Range(0f, 1f);

            if(seed < crystalchance)
            {
                // Index 0 is the crystal reward and index 1 the diamond reward.
                rndShopObject = 0;
            }
            else
            {
                rndShopObject = 1;
            }

            twShopObject so = Instantiate(VirtualCurrencyRewardObjects[rndShopObject]) as twShopObject;
            if(rndShopObject == 0)
            {
                twCrystalReward crystalReward = so.GetComponent<twCrystalReward>();
                if(crystalReward != null)
                {
                    // Odd counts use count - 2 and even counts use count - 1, so counts come in
                    // pairs. Example: 2 and 3 give 10, 4 and 5 give 20, and 1 gives 0, which is
                    // raised to 5.
                    bool bodd = (ShopTransitionCount % 2 == 1);
                    if (bodd)
                    {
                        crystalReward.Rewardcount = 5 + 5 * (ShopTransitionCount - 2);
                    }
                    else
                    {
                        crystalReward.Rewardcount = 5 + 5 * (ShopTransitionCount - 1);
                    }

                    if (crystalReward.Rewardcount <= 0)
                    {
                        crystalReward.Rewardcount = 5;
                    }
                }
            }
            else if (rndShopObject == 1)
            {
                twDiamondReward diamondReward = so.GetComponent<twDiamondReward>();
                if (diamondReward != null)
                {
                    // Integer division truncates toward zero. Example: counts 1 to 4 give 1 after
                    // the minimum, 5 and 6 give 2, and 7 and 8 give 3.
                    bool bodd = (ShopTransitionCount % 2 == 1);
                    if (bodd)
                    {
                        diamondReward.RewardCount = 1 + 1 * (ShopTransitionCount - 3) / 2; 
                    }
                    else
                    {
                        diamondReward.RewardCount = 1 + 1 * (ShopTransitionCount - 4) / 2;
                    }

                    if(diamondReward.RewardCount <=0){
                        diamondReward.RewardCount = 1;
                    }

                }
            }

            yield return null;

           
            so.Shop = this;
            so.Socle = Socles[pos];

            yield return null;
            


            if (pos >= 0 && pos < Socles.Count)
            {
                // The object sits at the animated chest plus SoclesOffset and is parented with its
                // world position kept, so it moves with the chest.
                so.transform.position = Socles[pos].AnimatedChest.transform.position + SoclesOffset;
                so.transform.SetParent(Socles[pos].AnimatedChest.transform, true);
            }

            currentShopObjects.Add(so);

            yield return null;

            // Hidden until isObjectMidScreen opens the chest and enables its renderer.
            so.GetComponent<SpriteRenderer>().enabled = false;

            yield return null;
        }
    }

    IEnumerator InitShopObject(int pos)
    {
        if (AvailableShopObjects.Count > 0)
        {
            
            // With int bounds the upper bound is excluded, so the result is a valid pool index.
            int rndShopObject = Random.Range(0, AvailableShopObjects.Count);
            twShopObject so = Instantiate(AvailableShopObjects[rndShopObject]) as twShopObject;

            yield return null;
            
            so.Shop = this;
            so.Socle = Socles[pos];

            yield return null;

            if (pos >= 0 && pos < Socles.Count)
            {
                so.transform.position = Socles[pos].AnimatedChest.transform.position + SoclesOffset;
                so.transform.SetParent(Socles[pos].AnimatedChest.transform, true);
                
            }

            currentShopObjects.Add(so);

            yield return null;

            
			// Drawing a twHeartRecovery item triggers a full heart recovery sweep; any other draw
			// removes just the drawn pool entry.
			if (so.Item is twHeartRecovery)
			{
				yield return StartCoroutine(RemoveHeartRecovery(false));
			}
            else
            {
                AvailableShopObjects.Remove(AvailableShopObjects[rndShopObject]);
            }

            so.GetComponent<SpriteRenderer>().enabled = false;

            yield return null;

            // Example: with three socles, pos 1 starts this; with two socles it does not.
            if (pos != Socles.Count - 1)
            {
                StartCoroutine(ExcludeOverpricedItems());
            }
        }
    }

    IEnumerator ExcludeOverpricedItems()
    {
        List<twShopObject> toExclude = new List<twShopObject>();
        // Initial coin count, the "reference" that all items are compared to
        int heroCoin = twGameManager.GetGameManager().Hero.twCoinPieceCollected;
        // Examine all remaining items in the availableShopObjects pool
        foreach (twShopObject so in AvailableShopObjects)
        {
            toExclude.Add(so);
        }

        // Do removal process, active only if it would not empty the shop
        if (AvailableShopObjects.Count > toExclude.Count)
        {
            foreach (twShopObject so in toExclude)
            {
                AvailableShopObjects.Remove(so);
            }

           
        }

        yield return null;
    }

	/// <summary>
	/// A bought twShopObject calls this after removing itself from currentShopObjects. The
	/// remaining objects and price tags are destroyed, unlocked chests close, the timer is cleared,
	/// and the transition runs.
	/// </summary>
	public void StopObjectAnimation()
	{
		foreach (twShopObject so in currentShopObjects)
		{

            so.DestroyPrice();

            Destroy(so.gameObject);
        }

        foreach (Socles socle in Socles)
        {
            // Closing animation
            if (socle.GetComponent<Animator>() != null && !socle.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Shop_Coffre_Locked"))
            {
                
                socle.GetComponent<Animator>().Play("Shop_Coffre_Fermeture");

            }
        }

        currentTimerNoScroll = 0; // reset timeNo


        // transitionDone keeps this to one run, even if the hold timer also expires.
        DoTransition();


	}

	/// <summary>
	/// twShopObject calls this before StopObjectAnimation so the bought object is not destroyed
	/// there; it destroys itself afterwards.
	/// </summary>
	public void RemoveObjectFromCurrent(twShopObject so)
	{
		currentShopObjects.Remove(so);
	}

	public virtual void PlayCanvasEffect(twItems pickedItem)
    {
        if (FeedbackPopUp != null)
        {
            
            // The popup is placed on the UI canvas with raycasts off, scaled by
            // AnimationFeedbackScale, centred, and destroyed after DelayFeedback seconds.
            feedbackPopUp = Instantiate(FeedbackPopUp) as GameObject;
            
            GraphicRaycaster RayMaison = feedbackPopUp.GetComponent<GraphicRaycaster>();

			RayMaison.enabled = false;

            FeedbackCanvas fbCan = feedbackPopUp.GetComponent<FeedbackCanvas>();

            fbCan.itemName.text = pickedItem.itemName;

            feedbackPopUp.transform.SetParent(Singleton<twUIManager>.Instance.UICanvas.transform);

            feedbackPopUp.transform.localScale = Vector3.one * AnimationFeedbackScale;

            feedbackPopUp.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;

            if (pickedItem.ImageFeedbackAchat != null && feedbackPopUp.GetComponent<FeedbackCanvas>() != null)
            {
                feedbackPopUp.GetComponent<FeedbackCanvas>().Image.sprite = pickedItem.ImageFeedbackAchat;
            }

            if (feedbackPopUp.GetComponent<Animator>() != null)
            {
                feedbackPopUp.GetComponent<Animator>().Play(AnimationFeedbackCanvas);
            }
            
            Destroy(feedbackPopUp, DelayFeedback);

            // Tiles keep recycling for DelayScroll seconds after the purchase. This is scheduled
            // only when a FeedbackPopUp prefab is set.
            Invoke("stopScrolling", DelayScroll);
        }
	}

    void stopScrolling()
    {
        scrollTiles = false;
        // Same end reset as when the hold timer expires: 10 units above the pattern's top edge.
        twGameManager.GetGameManager().ScrollingLevel.ResetEnd(transform.position.y + Height / 2 + 10);
    }

    public void OnDestroy()
    {
        base.OnDestroy();
    }

    public void OnTriggerEnter2D(Collider2D col)
    {
        // Enemies touching the shop are hit. Other colliders are checked for the hero only while
        // heroInside is false, so the entry logic runs once.
        if (col.GetComponent<Ennemy>() != null)
        {
            col.GetComponent<Ennemy>().EnnemyHit(true, false);
        }
        else
        {
            if (!heroInside)
            {
                if (col.GetComponent<twHero>() != null)
                {
                    if (twGameManager.GetGameManager().GameStats.TutoShopPlayed == false)
                    {
                    }

                    heroInside = true;

                    twGameManager.GetGameManager().Hero.CurrentPattern = this;

                    // Toggle on shopping mode
                    twGameManager.GetGameManager().Hero.IsInShop = true;
                    // Speed drops by ShopSlowSpeed and is clamped to the shop range. Example with
                    // defaults: 12 - 2 = 10 stays, while 8 - 2 = 6 rises to 7.
                    twGameManager.GetGameManager().ScrollingLevel.ScrollingSpeed = Mathf.Clamp(twGameManager.GetGameManager().ScrollingLevel.ScrollingSpeed - ShopSlowSpeed, ShopMinScrollingSpeed, ShopMaxScrollingSpeed);
                
                    SoundManager.GetSoundManager().PlayShopEnter();
                }
            }
        }
    }
}
