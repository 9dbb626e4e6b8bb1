/*
 * Builds and scrolls an endless vertical level: the camera climbs at ScrollingSpeed, and patterns,
 * background tiles and side borders are stacked above it and cleared or recycled once they fall
 * far enough below. Start picks the Forest level element, sets up pools and the GameCamera, then
 * fills the first MaxGeneratedHeight synchronously with GeneratePattern, GenerateTiles and
 * GenerateBorders. After that, FixedUpdate moves the camera and calls CheckPattern, which launches
 * the GeneratePatternOverTime coroutine to extend the level a few objects per frame.
 * currentGeneratedHeight is the shared cursor where the next pattern's bottom edge goes;
 * tilesGeneratedHeight and borderGeneratedHeight do the same for tiles and borders.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ScrollingLevel : MonoBehaviour {
    
    public enum ScrollingStatus
    {
        Stopped,
        Scrolling
    }

    public twShopTransition EndPatternPrefab;

    public ScrollingLevel.ScrollingStatus CurrentScrollingStatus;

    public List<LevelElement> PrefabLevelElement = new List<LevelElement>();

    /// <summary>
    /// Scene instances cloned from PrefabLevelElement in Awake; SetLevelElement searches this list,
    /// not the prefabs.
    /// </summary>
    protected List<LevelElement> levelElements = new List<LevelElement>();
    
    // Scrolling variables
    public float scrollingSpeed = 1.0f;
    /// <summary>
    /// Height at which the next tile is placed, advanced by tilesSize.y for each tile placed or
    /// recycled.
    /// </summary>
    protected float tilesGeneratedHeight;
    protected float borderGeneratedHeight;
    /// <summary>
    /// Y where the next pattern's bottom edge goes, advanced after each pattern by its height plus
    /// a gap.
    /// </summary>
    protected float currentGeneratedHeight;
    public float TotalScrolledHeight;
    /// <summary>
    /// Count of patterns placed so far; while below StartingPatternZero, only StartPatternPrefab is
    /// placed.
    /// </summary>
    public int currentPatternPassed;
    public LevelElement LevelElement;
    protected List<GameObject> tiles = new List<GameObject>();
    protected List<GameObject> borders = new List<GameObject>();
    protected GameObject tilesContainer;
    /// <summary>
    /// Set by NextIsEnd; the next generation step places EndPatternPrefab and then sets endPattern.
    /// </summary>
    protected bool nextIsEnd;
    /// <summary>
    /// While true, CheckPattern starts no generation and no patterns are removed, until ResetEnd
    /// clears it.
    /// </summary>
    protected bool endPattern;
    /// <summary>
    /// Raised for the whole run of GeneratePatternOverTime so CheckPattern never starts a second
    /// coroutine at the same time.
    /// </summary>
    protected bool isGenerating;

    public GameObject TombstonePrefab;

	protected LevelElement.LevelList LevelName;

    // Patterns available to be instantiated
    public List<Pattern> PatternsAvailable = new List<Pattern>();

    // Patterns in the scene
    public List<Pattern> Patterns = new List<Pattern>();
    /// <summary>
    /// Queued by AddNextPattern and used last-in first-out, ahead of end, milestone and random
    /// patterns.
    /// </summary>
    protected List<Pattern> nextPatterns = new List<Pattern>();

	protected GameCamera scrollingCamera;

    public float ScrollingSpeed
    {
        get
        {
			return this.scrollingSpeed;
        }
        // Setting the speed notifies the camera through SizeChangedIncrement; this is skipped
        // before Start has created the camera.
        set {
            this.scrollingSpeed = value;
            if( scrollingCamera !=null)
            {
                scrollingCamera.SizeChangedIncrement();
            }
        }
    }

    // Height parameters
    public float MaxGeneratedHeight =100.0f;
    public float LowestGeneratedHeight=-50.0f;
    public float CurrentGeneratedHeight {
        get { return currentGeneratedHeight; }
    }
    [Range(0, 100)]
    public int StartingPatternZero = 2;

	[Header("Inter Pattern Coeff")]
    // Inter patterns parameters
    public float InterPatternConst = 2.0f;
    [Range(0, 10)]
    public float InterPatternMinRandomHeight = 1.0f;
    [Range(0, 50)]
    public float InterPatternMaxRandomHeight = 10.0f;

    public bool EndPattern
    {
        get
        {
            return endPattern;
        }
		
	}

	// Game Camera
	protected float cameraYOffset= 10.0f;

	[Header("Game camera")]
	public float CamMinSize = 15.0f;
	public float CamMaxSize = 20.0f;
	public float CamCoeffRecoil = 1.0f;
	public float CamSpeedRecoil = 2.0f;
	public float CamSpeedHitRecoil = 4.0f;

	public GameCamera ScrollingCamera
	{
		get { return scrollingCamera;}
	}


    //Pattern type variable
    protected string lastPatternFamillyGenerated = string.Empty;


    protected PatternType lastPatternTypeGenerated;

    [Header("Pattern type generation weights")]
    public float standardPatternWeight = 5.0f;
    public float coinPatternWeight = 3.0f;
    public float alternativePatternWeight =2.0f;
    public float dashingPatternWeight = 1.0f;

    /// <summary>
    /// Unlocked patterns grouped by type, then by difficulty; filled by populatePatternDictionary
    /// and read by getPattern.
    /// </summary>
    protected Dictionary<PatternType,Dictionary<int,List<Pattern>>> patternDictionary;

    private int shopsGenerated;
    private int patternsSinceLastShop;

    [Header("Milestone Value")]
    public int MilestoneValue1 =100;
    public int MilestoneValue2 = 500;
    /// <summary>
    /// Height of the last milestone placed, in steps of MilestoneValue1; see GeneratePattern for
    /// how it chooses the 100 or 500 prefab.
    /// </summary>
    public int lastMilestoneDisplayed;

    /// <summary>
    /// Clones every level element prefab. Awake runs before Start, so the list is ready when Start
    /// calls SetLevelElement.
    /// </summary>
    void Awake()
    {
        this.levelElements.Clear();
        foreach (LevelElement levelElem in PrefabLevelElement)
        {
            GameObject newLevelElem = GameObject.Instantiate(levelElem.gameObject) as GameObject;
            this.levelElements.Add(newLevelElem.GetComponent<LevelElement>());
        }
    }

    void Start ()
	{
		// Must run before InstantiatePools, which receives the LevelElement chosen here; if no
		// element matches Forest, LevelElement keeps its Inspector value.
		this.SetLevelElement (LevelElement.LevelList.Forest);
		PoolManager.GetPoolManager ().CompleteCleanLevelPools ();
        PoolManager.GetPoolManager ().InstantiatePools (LevelElement);

		// Camera creation and init
		this.scrollingCamera = (Camera.main.gameObject.AddComponent(typeof(GameCamera)) as GameCamera);
		this.scrollingCamera.MinSize = this.CamMinSize;
		this.scrollingCamera.MaxSize = this.CamMaxSize;
		this.scrollingCamera.CoeffRecoil = this.CamCoeffRecoil;
		this.scrollingCamera.RecoilSpeed = this.CamSpeedRecoil;
		this.scrollingCamera.SizeChangedIncrement ();

		// Records the camera's starting height so that later checks measure distances from that
		// offset.
		this.cameraYOffset = this.scrollingCamera.transform.position.y;

		// Generate tiles and patterns
		tilesContainer = new GameObject("Tiles");

        tilesContainer.transform.position= Vector3.zero;
        tilesContainer.transform.SetParent(this.transform);
        // Tiles start at LowestGeneratedHeight, e.g. -50, so ground already exists below the view.
        tilesGeneratedHeight = LowestGeneratedHeight;

        GeneratePattern();
        GenerateTiles();
        GenerateBorders();


			
	}

	/// <summary>
	/// Adds an empty inner dictionary for every PatternType, so getPattern's outer lookup always
	/// finds its type. A pattern is kept only if it is non-null, available in all levels or in the
	/// game manager's current level, and has no unlockedBy requirement or one listed in
	/// unlockedFeatures. getPattern needs this to have run first.
	/// </summary>
	public void populatePatternDictionary()
	{
        patternDictionary = new Dictionary<PatternType, Dictionary<int, List<Pattern>>>(); 

        foreach(PatternType type in Enum.GetValues(typeof(PatternType)))
        {
            this.patternDictionary.Add(type, new Dictionary<int, List<Pattern>>());
        }

		foreach(Pattern pattern in twGameManager.GetGameManager().GameStats.UnlockedPatterns)
        {
            if(pattern != null)
            {
                if(pattern.AvailableIn == LevelElement.LevelList.All || pattern.AvailableIn == twGameManager.GetGameManager().ScrollingLevel.LevelElement.LevelName)
                {
                    if(pattern.unlockedBy==string.Empty || twAchieveManager.instance.unlockedFeatures.Contains(pattern.unlockedBy))
                    {
                        if(!patternDictionary[pattern.type].ContainsKey(pattern.Difficulty))
                            {
                                patternDictionary[pattern.type].Add(pattern.Difficulty, new List<Pattern>());
                            }
                            patternDictionary[pattern.type][pattern.Difficulty].Add(pattern);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Deterministically define the type of the next pattern to generate
    /// </summary>
    /// <returns></returns>
    private PatternType getNextPatternType()
    {
        // Roulette over the four weights. With the defaults 5, 3, 2, 1 (total 11), r below 0.455
        // gives STANDARD, below 0.636 ALTERNATIVE, below 0.727 DASHING, otherwise COIN. If a
        // band's type was also the last type returned, the check moves on to the next band, so the
        // last band of all falls to the STANDARD else branch.
        float totalWeight = standardPatternWeight + coinPatternWeight + alternativePatternWeight + dashingPatternWeight;
        float r = UnityEngine.Random.value;
        if(r<(standardPatternWeight/totalWeight))
        {
            lastPatternTypeGenerated = PatternType.STANDARD;
            return PatternType.STANDARD;
        }
        else if(r<(standardPatternWeight+alternativePatternWeight)/totalWeight && lastPatternTypeGenerated != PatternType.ALTERNATIVE)
        {
            lastPatternTypeGenerated = PatternType.ALTERNATIVE;
            return PatternType.ALTERNATIVE;
        }
        else if (r < (standardPatternWeight + alternativePatternWeight+dashingPatternWeight) / totalWeight && lastPatternTypeGenerated != PatternType.DASHING)
        {
            lastPatternTypeGenerated = PatternType.DASHING;
            return PatternType.DASHING;
        }
        else if (r < (standardPatternWeight+ coinPatternWeight + alternativePatternWeight + dashingPatternWeight) / totalWeight && lastPatternTypeGenerated != PatternType.COIN)
        {
            lastPatternTypeGenerated = PatternType.COIN;
            return PatternType.COIN;
        }
        else
        {
            lastPatternTypeGenerated = PatternType.STANDARD;
            return PatternType.STANDARD;
        }
    }

    /// <summary>
    /// returns a random pattern from the dictionary
    /// </summary>
    /// <param name="chosenType"></param>
    /// <returns></returns>
    private Pattern getPattern(PatternType chosenType)
    {
        int chosenDifficulty = 0;
        // The universe index is clamped to the last DifficultyByUnivers entry, so later universes
        // reuse the final table.
        int univers = Mathf.Min(ScoreManager.GetScoreManager().CurrentUnivers, twGameManager.GetGameManager().DifficultyByUnivers.Count-1);
        FloatArrayDifficulty chances = twGameManager.GetGameManager().DifficultyByUnivers[univers];
        float r = UnityEngine.Random.Range(0,100.0f);
        float currentPercentage = 0.0f;
        // COIN and DECORATION patterns always use difficulty 0.
        if(chosenType==PatternType.COIN || chosenType == PatternType.DECORATION)
        {
            chosenDifficulty = 0;
        }
        else
        {
            // Cumulative percentages. With chances 50, 30, 20 and r = 65, the sums are 50 then 80,
            // so difficulty 1 is chosen. If r is above the total, chosenDifficulty stays 0.
            for (int i = 0; i < chances.Difficulty.Length; i++)
            {
                currentPercentage += chances[i];
                if (r < currentPercentage)
                {
                    Debug.Log("ScrollingLevel.getPattern - Difficulty set = " + i);
                    chosenDifficulty = i;
                    break;
                }
            }
        }

        // A missing or empty bucket falls back to the overload one level lower.
        if(!patternDictionary[chosenType].ContainsKey(chosenDifficulty) || patternDictionary[chosenType][chosenDifficulty].Count==0)
        {
            Debug.Log("ScrollingLevel.getPattern - Problem, difficulty dictionnary. difficulty = "+chosenDifficulty+" chosenType = "+chosenType);
            return getPattern(chosenType, chosenDifficulty - 1);
        }
        else
        {
            List<Pattern> patterns = patternDictionary[chosenType][chosenDifficulty];
            return patterns[UnityEngine.Random.Range(0, patterns.Count)];
        }
    }

    /// <summary>
    /// Walks down one difficulty at a time until it finds a non-empty bucket. It returns null once
    /// below 0, for example when no pattern of this type exists at difficulty 0 or lower.
    /// </summary>
    private Pattern getPattern(PatternType chosenType, int difficulty)
    {
        if(difficulty<0)
        {
            Debug.LogWarning("ScrollingLevel.getPattern - Incorrect difficulty ! Is there a pattern of "+chosenType+ " of difficulty 0 ?");
            return null;
        }
        if (!patternDictionary[chosenType].ContainsKey(difficulty) || patternDictionary[chosenType][difficulty].Count == 0)
        {
            Debug.Log("ScrollingLevel.getPattern - Problem, difficulty dictionnary. difficulty = " + difficulty + " chosenType = " + chosenType);
            return getPattern(chosenType, difficulty-1);
        }
        else
        {
            List<Pattern> patterns = patternDictionary[chosenType][difficulty];
            return patterns[UnityEngine.Random.Range(0, patterns.Count)];
        }
    }

    /// <summary>
    /// Scroll the background and avatar according to the speed value
    /// </summary>
    public virtual void FixedUpdate()
	{
        // The camera moves only while scrolling and playing. The tile and border recycling below
        // runs every fixed step regardless.
        if (this.CurrentScrollingStatus == ScrollingStatus.Scrolling && twGameManager.GetGameManager().CurrentGameStatus == twGameManager.GameStatus.Playing)
        {

			float yBackground = 0.0f; 

            // Camera and TotalScrolledHeight both advance by speed × fixedDeltaTime, e.g. 1 × 0.02
            // = 0.02 units per step.
            yBackground = this.scrollingCamera.transform.position.y + this.ScrollingSpeed * Time.fixedDeltaTime;
            

            this.scrollingCamera.transform.position = new Vector3(scrollingCamera.transform.position.x, yBackground, this.scrollingCamera.transform.position.z);

			this.TotalScrolledHeight += this.ScrollingSpeed * Time.fixedDeltaTime;

            this.CheckPattern();
			

        }
		
		float minHeight = 0.0f;
		// Recycling threshold. With camera y 10, offset 10 and Lowest -50, anything below 10 - 20
		// - 50 = -60 is moved to the top.
		minHeight = scrollingCamera.transform.position.y - cameraYOffset*2 + LowestGeneratedHeight ;  	

		// Check ground
		for (int i = 0; i < tiles.Count; i++)
		{
			GameObject tilesHigh = tiles[i];
			if(tilesHigh.transform.position.y < minHeight)
			{
				SendTilesUp(tilesHigh);
			}
		}

		foreach (GameObject border in borders)
		{
			if(border.transform.position.y < minHeight)
			{
				SendBordersUp(border);
			}
		}
	}
       

    public void removePattern(Pattern p) {
        Patterns.Remove(p);
    }

    /// <summary>
    /// Does nothing while an end pattern is pending or a coroutine is running. Otherwise it checks
    /// three cases in order: remove the oldest pattern, top up the level, or recover from an empty
    /// list. It relies on Patterns[0] being the lowest pattern, which SortPatternY keeps true.
    /// </summary>
    private void CheckPattern()
    {
        if (!this.endPattern && !isGenerating)
        {
            // If we generate another pattern if it's go down away from the Low generated height
            if (this.Patterns.Count > 0 && !this.Patterns[0].IsHeroInside &&
                this.Patterns[0].gameObject.transform.position.y + this.Patterns[0].Height / 2 
				- (this.scrollingCamera.transform.position.y - this.cameraYOffset) < this.LowestGeneratedHeight)
            {

                Pattern currentPattern = this.Patterns[0];

                // StartCoroutine runs synchronously up to the first yield, so isGenerating is
                // already true when this returns.
                StartCoroutine(GeneratePatternOverTime());
                // Pooled children, including inactive ones, are recalled before Destroy so they
                // return to their pool instead of being destroyed with the pattern.
                var poolObjects = currentPattern.GetComponentsInChildren<PoolObject>(true);
                foreach (var obj in poolObjects) obj.RecallSelf();
                Patterns.Remove(currentPattern);
                Destroy(currentPattern.gameObject);

            }
            else if (currentGeneratedHeight- (scrollingCamera.transform.position.y - this.cameraYOffset) < 30f)
            {
                Debug.Log("ScrollingLevel.CheckPattern - Not enough pattern on the upside");
                StartCoroutine(GeneratePatternOverTime());
            }
            else if(this.Patterns.Count == 0)
            {
                Debug.LogWarning("ScrollingLevel.CheckPattern - No pattern !");
                StartCoroutine(GeneratePatternOverTime());
            }
        }
        
    }

    /// <summary>
    /// Fills patterns synchronously until currentGeneratedHeight passes MaxGeneratedHeight. The
    /// choices are made in priority order: start patterns, queued patterns, end pattern, milestone,
    /// then a random unlocked pattern. A null pick leaves the height unchanged, so the loop simply
    /// tries again.
    /// </summary>
    public virtual void GeneratePattern()
    {
        // If the remaining height is less than what the camera can see we generate a new pattern
        while (this.MaxGeneratedHeight >= this.currentGeneratedHeight)
        {
            Pattern pat;

			if(currentPatternPassed<StartingPatternZero)
			{
                pat = Instantiate(LevelElement.StartPatternPrefab) as Pattern;
			}
			else if (this.nextPatterns.Count > 0)
            {
                pat = Instantiate(this.nextPatterns[this.nextPatterns.Count - 1]) as Pattern;
                this.nextPatterns.RemoveAt(this.nextPatterns.Count - 1);
            }
            else if (this.nextIsEnd)
            {
				
				pat = Instantiate (EndPatternPrefab) as Pattern;

                this.nextIsEnd = false;
                this.endPattern = true;
            }
            else if (CurrentGeneratedHeight > lastMilestoneDisplayed + MilestoneValue1)
            {
                if((lastMilestoneDisplayed + MilestoneValue1) % MilestoneValue2 == 0)
                {
                    pat = Instantiate(LevelElement.Milestone500Prefab) as Pattern;
                }
                else
                {
                    pat = Instantiate(LevelElement.Milestone100Prefab) as Pattern;
                }
                lastMilestoneDisplayed += MilestoneValue1;
            }
            else
            {
                if( twGameManager.GetGameManager().GameStats.UnlockedPatterns.Count == 1)
                {
                    pat = Instantiate(twGameManager.GetGameManager().GameStats.UnlockedPatterns[0]) as Pattern;
                }
                else
                {
                    pat = getPattern(this.getNextPatternType());
                    // A pattern from the same family as the previous one is rejected. Clearing the
                    // family means the next attempt accepts any family.
                    if(pat !=null && lastPatternFamillyGenerated != string.Empty && pat.PatternFamily == lastPatternFamillyGenerated)
                    {
                        lastPatternFamillyGenerated = string.Empty;
                        pat = null;
                    }
                    else if(pat != null)
                    {
                        pat = Instantiate(pat)as Pattern;
                        lastPatternFamillyGenerated = pat.PatternFamily;
                    }
                }
            }
           
            float signReverse = 1.0f;

            if (pat != null)
            {
                if (pat.type == PatternType.SHOP)
                {
                    patternsSinceLastShop = 0;
                    shopsGenerated++;
                }
                // Centring at currentGeneratedHeight + Height/2 puts the pattern's bottom edge on
                // the cursor.
                pat.transform.position = new Vector3(this.transform.position.x, signReverse * (currentGeneratedHeight + pat.Height / 2), 0.0f);
                pat.transform.SetParent(this.transform);
                // The cursor moves by height plus constant plus a random gap. For a pattern of
                // height 8 with the defaults 2 and 1..10, it advances 11 to 20.
                this.currentGeneratedHeight += pat.Height + this.InterPatternConst + UnityEngine.Random.Range(this.InterPatternMinRandomHeight, this.InterPatternMaxRandomHeight);

                this.Patterns.Add(pat);
                this.currentPatternPassed += 1;
                patternsSinceLastShop++;
            }
        }
    }
    

	/// <summary>
	/// Coroutine form of GeneratePattern that spreads instantiation over frames with yield return
	/// null. Its limit follows the camera: |camera y| + MaxGeneratedHeight. It adds several checks:
	/// no end pattern while the tutorial plays, a friend tombstone branch, and a level and
	/// CurrentDifficulty filter on random picks. It also detects when the goal height is reached.
	/// </summary>
	public virtual IEnumerator GeneratePatternOverTime()
	{
        isGenerating = true;
        yield return null;
		// Re-evaluated after every yield while the camera keeps moving, so the target height rises
		// during generation.
		while ( Mathf.Abs(this.scrollingCamera.transform.position.y) + this.MaxGeneratedHeight >= this.currentGeneratedHeight)
        {
			// If the remaining height is less than what the camera can see we generate a new pattern
			Pattern pat;
            yield return null;
			if (currentPatternPassed < StartingPatternZero)
			{
				pat = Instantiate (LevelElement.StartPatternPrefab) as Pattern;
			}
			else if (this.nextPatterns.Count > 0)
			{
                yield return null;
                pat = Instantiate(this.nextPatterns[this.nextPatterns.Count - 1]) as Pattern;
				this.nextPatterns.RemoveAt(this.nextPatterns.Count - 1);
			}
            else if (this.nextIsEnd && !twGameManager.GetGameManager().isTutoPlaying)
            {
                yield return null;
                pat = (Instantiate(this.EndPatternPrefab) as Pattern);
                this.nextIsEnd = false;
                this.endPattern = true;
            }
            else if (CurrentGeneratedHeight > lastMilestoneDisplayed + MilestoneValue1)
            {
                if ((lastMilestoneDisplayed + MilestoneValue1) % MilestoneValue2 == 0)
                {
                    yield return null;
                    pat = Instantiate(LevelElement.Milestone500Prefab) as Pattern;
                }
                else
                {
                    yield return null;
                    pat = Instantiate(LevelElement.Milestone100Prefab) as Pattern;
                }
                lastMilestoneDisplayed += MilestoneValue1;
            }
            else if (currentGeneratedHeight - lastTombSpawnHeight > DistanceBetweenTombStone && SocialManager.instance.checkSpawnTomb(currentGeneratedHeight) != null)
            {
                yield return null;
                FBUser friendToSpawn = (SocialManager.instance.checkSpawnTomb(currentGeneratedHeight));
                pat = Instantiate(LevelElement.MilestoneFacebookPrefab) as Pattern;
                // Records the friend's userID in spawnedTombs.
                SocialManager.instance.spawnedTombs.Add(friendToSpawn.userID);
                lastTombSpawnHeight = currentGeneratedHeight;
            }

            else
            {
                if (twGameManager.GetGameManager().GameStats.UnlockedPatterns.Count == 1)
                {
                    yield return null;
                    pat = Instantiate(twGameManager.GetGameManager().GameStats.UnlockedPatterns[0]) as Pattern;
                }
                else
                {
                    pat = getPattern(this.getNextPatternType());
                    if (pat != null && lastPatternFamillyGenerated != string.Empty && pat.PatternFamily == lastPatternFamillyGenerated)
                    {
                        lastPatternFamillyGenerated = string.Empty;
                        pat = null;
                    }
                    else if (pat != null
                        && (pat.AvailableIn == LevelElement.LevelList.All || pat.AvailableIn == this.LevelName)
                        && twGameManager.GetGameManager().CurrentDifficulty >= pat.Difficulty)
                    {
                        yield return null;

                        pat = Instantiate(pat) as Pattern;
                        lastPatternFamillyGenerated = pat.PatternFamily;
                    }
                    else
                    {
                        pat = null;
                    }
                }
                
            }
            if (pat != null)
            {
                float signReverse = 1.0f;
                if (pat.type == PatternType.SHOP)
                {
                    patternsSinceLastShop = 0;
                    shopsGenerated++;
                }
                pat.transform.position = new Vector3(this.transform.position.x, signReverse * (currentGeneratedHeight + pat.Height / 2), 0.0f);
                yield return null;
                pat.transform.SetParent(this.transform, true);
                float interPatternHeight = pat.Height + this.InterPatternConst + UnityEngine.Random.Range(this.InterPatternMinRandomHeight, this.InterPatternMaxRandomHeight);
                // If the full advance would reach GoalNextLevel + LastShopHeight (e.g. 500 + 1000
                // = 1500), the cursor moves only Height + 1 and NextIsEnd is flagged. The next
                // iteration then places the end pattern.
                if (this.currentGeneratedHeight + interPatternHeight >= twGameManager.GetGameManager().GoalNextLevel + twGameManager.GetGameManager().LastShopHeight)
                {
                    currentGeneratedHeight += pat.Height + 1.0f;
                    NextIsEnd();
                }
                else
                {
                    currentGeneratedHeight += interPatternHeight;
                }
                this.currentPatternPassed += 1;
                // Each pattern's index is its 1-based generation order.
                pat.index = this.currentPatternPassed;
                this.Patterns.Add(pat);
                patternsSinceLastShop++;
            }
        }
        isGenerating = false;
    }

    /// <summary>
    /// Init the tiles of the scene and the borders
    /// </summary>
    public void GenerateTiles()
    {
        // The Abs bound means tiles are stacked upward from a negative start. From -50 with a
        // MaxGeneratedHeight of 100, tiles are placed until the height reaches 100.
        while (this.MaxGeneratedHeight > Mathf.Abs(this.tilesGeneratedHeight))
        {
			GameObject tilesHigh = Instantiate(LevelElement.TilesPrefab) as GameObject;

			// Tiles sit at z = 500, behind patterns and borders at z = 0.
			tilesHigh.transform.position = new Vector3(this.transform.position.x,tilesGeneratedHeight,500.0f);


			tilesHigh.transform.SetParent(tilesContainer.transform,true);
			tiles.Add (tilesHigh);
			tilesGeneratedHeight += this.LevelElement.tilesSize.y;

		}
	}


	/// <summary>
	/// Regenerate the background of the scene for changing level
	/// </summary>
	public void ReGenerateTiles()
    {
		// Reset border height
		borderGeneratedHeight = scrollingCamera.transform.position.y
			+ LowestGeneratedHeight;
		foreach (GameObject border in borders) {
			Destroy (border);
		}
		borders.Clear();
		GenerateBorders();


        float minHeight = 0.0f;
        minHeight = scrollingCamera.transform.position.y - cameraYOffset * 2 + LowestGeneratedHeight;

		// Existing tiles are kept and only their material is swapped to the new level element's
		// material.
		foreach (GameObject tileHigh in tiles)
		{
			if(tileHigh.GetComponent<MeshRenderer>() != null)
			{
				// Set tile background's apparence
				tileHigh.GetComponent<MeshRenderer> ().material = LevelElement.TilesMaterial;
			}

		}
		foreach (GameObject border in borders)
		{
			// Borders whose top, y + BorderHeight, is already under the recycling threshold are
			// moved to the top at once.
			if(border.transform.position.y+LevelElement.BorderHeight <minHeight)
			{
				SendBordersUp(border);
			}
		}
	}


    public void GenerateBorders()
    {
		// The limit follows the camera, unlike GenerateTiles, so borders can be rebuilt at any
		// scroll height.
		while (this.MaxGeneratedHeight + scrollingCamera.transform.position.y > Mathf.Abs(this.borderGeneratedHeight))
		{
			GameObject border = Instantiate(LevelElement.BorderPrefab) as GameObject;

			border.transform.position = new Vector3(this.transform.position.x,borderGeneratedHeight,0.0f);
			border.transform.SetParent(tilesContainer.transform);
			borders.Add (border);
			borderGeneratedHeight += LevelElement.BorderHeight;

		}
	}
        

	/// <summary>
	/// Recycles a tile by moving it to the top of the stack and advancing the cursor, so no new
	/// object is created.
	/// </summary>
	void SendTilesUp(GameObject go)
	{
		go.transform.position = new Vector3(this.transform.position.x,tilesGeneratedHeight,500.0f);
		tilesGeneratedHeight+=LevelElement.tilesSize.y;
	}
	void SendBordersUp(GameObject go)
	{
		go.transform.position = new Vector3(this.transform.position.x,borderGeneratedHeight,0);
		borderGeneratedHeight+=LevelElement.BorderHeight;
	}


	public void NextIsEnd()
    {
        this.nextIsEnd = true;
    }

    /// <summary>
    /// Has an effect only after an end pattern was placed. It sets the pattern cursor to
    /// addedHeight as an absolute value, then clears endPattern so CheckPattern resumes.
    /// </summary>
    public void ResetEnd(float addedHeight)
    {
        
        if(this.endPattern)
        {
            this.currentGeneratedHeight = addedHeight;
            this.endPattern = false;
        }
    }

    public void AddNextPattern(Pattern pat)
    {
        this.nextPatterns.Add(pat);
    }

	/// <summary>
	/// Picks the first element whose LevelName matches; if none matches, LevelElement and LevelName
	/// stay unchanged.
	/// </summary>
	public void SetLevelElement(LevelElement.LevelList levelType)
	{
		foreach (LevelElement elem in levelElements) {
			if (elem.LevelName == levelType) {
				this.LevelElement = elem;
				this.LevelName = elem.LevelName;
				return;
			}
		}
    }

    /// <summary>
    /// Rebuilds the tiles from height 0 with the current LevelElement. Resetting
    /// currentPatternPassed makes the next patterns start patterns again.
    /// </summary>
    public void ChangeLevelDynamic()
    {
        foreach (GameObject tile in tiles)
        {
            GameObject.Destroy(tile);
        }
        tiles.Clear();
        tilesGeneratedHeight = 0f;
        GenerateTiles();

		currentPatternPassed = 0;
		nextIsEnd = false;

        UIManager.GetUIManager().StartFadeIn();

    }

    /// <summary>
    /// Advances the milestone marker one step, so the next milestone check targets the following
    /// threshold.
    /// </summary>
    public void SkipMilestone()
    {
        this.lastMilestoneDisplayed += MilestoneValue1;
    }

    /// <summary>
    /// Removes the GameCamera component that Start added to the main camera.
    /// </summary>
    public void OnDestroy()
    {
        if (Camera.main != null && Camera.main.GetComponent<GameCamera>() != null)
            Destroy(Camera.main.GetComponent<GameCamera>());
    }

    /// <summary>
    /// Ascending y, so Patterns[0] is the lowest pattern that CheckPattern inspects.
    /// </summary>
    public void SortPatternY()
    {
        this.Patterns.Sort(delegate (Pattern x, Pattern y)
        { return x.transform.position.y.CompareTo(y.transform.position.y); });
    }

    private float lastTombSpawnHeight = -500;

    [Tooltip("Minimum Distance between two tombstone of facebook friends (If scores are close)")]
    public float DistanceBetweenTombStone = 250;


}
