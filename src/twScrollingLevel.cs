/*
 * Builds and scrolls an endless vertical level. Each scrolling physics step moves the camera up by
 * ScrollingSpeed, and tiles and borders that fall below the view are moved back to the top of
 * their stacks. Patterns are stacked upward from currentGeneratedHeight: GeneratePattern fills the
 * first screen in one go at Start. After that, CheckPattern destroys the lowest pattern once it
 * drops far enough and starts the GeneratePatternOverTime coroutine to keep content ahead of the
 * camera. Pattern choice follows a priority chain: start patterns, queued patterns, the end
 * pattern, milestones, then tombstones, a lone unlocked pattern or weighted random picks from
 * patternDictionary, which populatePatternDictionary must build first. Once the end pattern is
 * placed, CheckPattern stops culling and generating until ResetEnd.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class twScrollingLevel : MonoBehaviour {

    /// <summary>
    /// Prefabs copied once in Awake; SetLevelElement chooses among those copies in levelElements,
    /// not among the prefab assets.
    /// </summary>
    public List<LevelElement> PrefabLevelElement = new List<LevelElement>();
    protected List<LevelElement> levelElements = new List<LevelElement>();
    public twShopTransition EndPatternPrefab;
    public float scrollingSpeed = 1f;
    public ScrollingStatus CurrentScrollingStatus;
    /// <summary>
    /// Y at which the next new or recycled tile is placed; each placement advances it by
    /// LevelElement.tilesSize.y, so it tracks the top of the tile stack.
    /// </summary>
    protected float tilesGeneratedHeight = 0f;
    /// <summary>
    /// Same role for borders, advanced by LevelElement.BorderHeight; ReGenerateTiles restarts it
    /// relative to the camera.
    /// </summary>
    protected float borderGeneratedHeight = 0f;

    protected List<GameObject> tiles = new List<GameObject>();
    protected List<GameObject> borders = new List<GameObject>();

    public List<Pattern> PatternsAvailable = new List<Pattern>();
    /// <summary>
    /// Live pattern instances; CheckPattern treats Patterns[0] as the lowest, which holds because
    /// patterns are appended bottom to top and SortPatternY restores that order.
    /// </summary>
    public List<Pattern> Patterns = new List<Pattern>();
    /// <summary>
    /// Prefabs queued by AddNextPattern, consumed from the end of the list, so the most recently
    /// queued one is placed first; only start patterns outrank them.
    /// </summary>
    protected List<Pattern> nextPatterns = new List<Pattern>();

    /// <summary>
    /// World y of the bottom edge where the next pattern goes; it grows by each pattern's height
    /// plus a gap and is compared with the camera to decide when to generate.
    /// </summary>
    protected float currentGeneratedHeight = 0f;
    public float TotalScrolledHeight = 0f;
    /// <summary>
    /// Number of patterns placed; while it is below StartingPatternZero only
    /// LevelElement.StartPatternPrefab is used.
    /// </summary>
    public int currentPatternPassed;
    /// <summary>
    /// GeneratePattern fills up to this absolute y; the coroutine fills to this distance above the
    /// camera.
    /// </summary>
    public float MaxGeneratedHeight = 100;
    /// <summary>
    /// Negative margin below the camera reference under which patterns are destroyed and tiles and
    /// borders recycled; Start also places the first tile here.
    /// </summary>
    public float LowestGeneratedHeight = -50f;
    [Range(0, 100)]
    public int StartingPatternZero = 2;

    [Header("Inter Pattern Coeff")]
    public float InterPatternConst = 2f;
    [Range(0, 10)]
    public float InterPatternMinRandomHeight = 1f;
    [Range(0, 50)]
    public float InterPatternMaxRandomHeight = 10f;

    public LevelElement LevelElement = null;
    protected GameObject tilesContainer = null;
    /// <summary>
    /// Camera y captured in Start; camera y minus this is the reference line for pattern culling
    /// and the 30-unit look-ahead, and twice it widens the tile recycle margin.
    /// </summary>
    protected float cameraYOffset = 10f;
    /// <summary>
    /// Set by NextIsEnd; the next pattern placed, unless a start or queued pattern comes first, is
    /// EndPatternPrefab.
    /// </summary>
    protected bool nextIsEnd = false;
    /// <summary>
    /// True once the end pattern is placed; CheckPattern then does nothing until ResetEnd clears
    /// it.
    /// </summary>
    protected bool endPattern = false;

    [Header("Game camera")]
    public float CamMinSize = 15f;
    public float CamMaxSize = 20f;
    public float CamCoeffRecoil = 1f;
    public float CamSpeedRecoil = 2f;
    public float CamSpeedHitRecoil = 4f;

    public GameObject TombstonePrefab;

    protected LevelElement.LevelList LevelName = 0;

    protected GameCamera scrollingCamera = null;

    /// <summary>
    /// Lets getNextPatternType refuse ALTERNATIVE, DASHING or COIN twice in a row.
    /// </summary>
    protected PatternType lastPatternTypeGenerated = PatternType.STANDARD;
    /// <summary>
    /// A random pick from this family is rejected once, and this is then cleared, so the following
    /// pick is accepted whatever its family.
    /// </summary>
    protected string lastPatternFamillyGenerated = string.Empty;
    //PATTERNS ATTRIBUTES
    [Header("Pattern type generation weights")]
    public float standardPatternWeight = 5f;
    public float coinPatternWeight = 3f;
    public float alternativePatternWeight = 2f;
    public float dashingPatternWeight = 1f;

    /// <summary>
    /// Pattern type, then difficulty, then candidate prefabs; every PatternType gets an entry, but
    /// a difficulty key exists only if some pattern has that difficulty.
    /// </summary>
    protected Dictionary<PatternType, Dictionary<int, List<Pattern>>> patternDictionary;

    private int shopsGenerated = 0;
    private int patternsSinceLastShop = 0;

    [Header("Milestone Value")]
    public int lastMilestoneDisplayed = 0;
    public int MilestoneValue1 = 100;
    public int MilestoneValue2 = 500;

    protected bool isGenerating = false;

    /// <summary>
    /// Starts far below zero so the first tombstone is not held back by DistanceBetweenTombStone.
    /// </summary>
    private float lastTombSpawnHeight = -500f;

    [Tooltip("Minimum Distance between two tombstone of facebook friends (If scores are close)")]
    public float DistanceBetweenTombStone = 250f;


    public enum ScrollingStatus {
        Stopped,
        Scrolling
    }

    /// <summary>
    /// Setting the speed through this property also calls the camera's SizeChangedIncrement;
    /// writing the scrollingSpeed field directly skips that.
    /// </summary>
    public float ScrollingSpeed {
        get { return scrollingSpeed; }
        set {
            scrollingSpeed = value;
            if (scrollingCamera != null) {
                scrollingCamera.SizeChangedIncrement();
            }
        }
    }

    public float CurrentGeneratedHeight {
        get { return this.currentGeneratedHeight; }
    }

    public bool EndPattern {
        get { return endPattern; }
    }

    public GameCamera ScrollingCamera {
        get { return scrollingCamera; }
    }


    /// <summary>
    /// Runs before Start, so levelElements is already filled when Start calls SetLevelElement.
    /// </summary>
    void Awake() {
        levelElements.Clear();
        foreach (var prefabLevelElement in PrefabLevelElement) {
            GameObject level = Instantiate(prefabLevelElement.gameObject);
            levelElements.Add(level.GetComponent<LevelElement>());
        }
    }

    // Use this for initialization
    void Start() {
        // The level element must be chosen before pools are built from it, and the camera
        // component must exist before GenerateBorders, which reads its y.
        SetLevelElement(LevelElement.LevelList.Forest);
        PoolManager.GetPoolManager().CompleteCleanLevelPools();
        PoolManager.GetPoolManager().InstantiatePools(LevelElement);
        scrollingCamera = Camera.main.gameObject.AddComponent<GameCamera>();
        scrollingCamera.ScrollingLevel = this;
        scrollingCamera.MinSize = CamMinSize;
        scrollingCamera.MaxSize = CamMaxSize;
        scrollingCamera.CoeffRecoil = CamCoeffRecoil;
        scrollingCamera.RecoilSpeed = CamSpeedRecoil;
        scrollingCamera.SizeChangedIncrement();

        // Read after the camera setup above; all later culling distances are measured against this
        // starting camera height.
        cameraYOffset = scrollingCamera.transform.position.y;
        tilesContainer = new GameObject("Tiles");
        tilesContainer.transform.position = Vector3.zero;
        tilesContainer.transform.SetParent(this.transform, true);
        // Tiles start below the origin so the area under the first screen is covered.
        tilesGeneratedHeight = LowestGeneratedHeight;

        GeneratePattern();
        GenerateTiles();
        GenerateBorders();
    }

    /// <summary>
    /// Rebuilds the lookup from the game's unlocked patterns. It keeps non-null ones available in
    /// All or in the game manager's ScrollingLevel level, and whose unlockedBy is empty or already
    /// among the unlocked features. A pattern listed twice is added twice, doubling its chance of
    /// being picked.
    /// </summary>
    public void populatePatternDictionary() {
        patternDictionary = new Dictionary<PatternType, Dictionary<int, List<Pattern>>>();
        foreach (PatternType patternTypeName in System.Enum.GetValues(typeof(PatternType))) {
            patternDictionary.Add(patternTypeName, new Dictionary<int, List<Pattern>>());
        }
        foreach (Pattern pattern in twGameManager.GetGameManager().GameStats.UnlockedPatterns) {
            if (pattern != null) {
                if (pattern.AvailableIn == LevelElement.LevelList.All || pattern.AvailableIn == twGameManager.GetGameManager().ScrollingLevel.LevelElement.LevelName)
                    if (pattern.unlockedBy == string.Empty || Singleton<twAchieveManager>.Instance.unlockedFeatures.Contains(pattern.unlockedBy)) {
                        if (!patternDictionary[pattern.type].ContainsKey(pattern.Difficulty)) {
                            patternDictionary[pattern.type].Add(pattern.Difficulty, new List<Pattern>());
                        }
                        patternDictionary[pattern.type][pattern.Difficulty].Add(pattern);
                    }
            }
        }
    }

    /// <summary>
    /// Splits 0..1 into cumulative bands in the order standard, alternative, dashing, coin; with
    /// weights 5, 2, 1, 3 out of 11 the bands end at 5/11, 7/11, 8/11 and 11/11. A band whose type
    /// was also the last one falls through to the next test: with last = ALTERNATIVE and nb = 0.6,
    /// the alternative test fails and 0.6 &lt; 8/11 returns DASHING. Anything left over returns
    /// STANDARD.
    /// </summary>
    PatternType getNextPatternType() {
        float totalWeight = standardPatternWeight + coinPatternWeight + alternativePatternWeight + dashingPatternWeight;
        float nb = Random.value;
        if (nb < standardPatternWeight / totalWeight) {
            lastPatternTypeGenerated = PatternType.STANDARD;
            return PatternType.STANDARD;
        } else if (nb < (standardPatternWeight + alternativePatternWeight) / totalWeight && lastPatternTypeGenerated != PatternType.ALTERNATIVE) {
            lastPatternTypeGenerated = PatternType.ALTERNATIVE;
            return PatternType.ALTERNATIVE;
        } else if (nb < (standardPatternWeight + alternativePatternWeight + dashingPatternWeight) / totalWeight && lastPatternTypeGenerated != PatternType.DASHING) {
            lastPatternTypeGenerated = PatternType.DASHING;
            return PatternType.DASHING;
        } else if (nb < (standardPatternWeight + coinPatternWeight + alternativePatternWeight + dashingPatternWeight) / totalWeight && lastPatternTypeGenerated != PatternType.COIN) {
            lastPatternTypeGenerated = PatternType.COIN;
            return PatternType.COIN;
        } else {
            lastPatternTypeGenerated = PatternType.STANDARD;
            return PatternType.STANDARD;
        }
    }

    /// <summary>
    /// Returns a prefab, not an instance; callers instantiate it. The universe index is clamped to
    /// the last row of DifficultyByUnivers.
    /// </summary>
    Pattern getPattern(PatternType chosenType) {
        int chosenDifficulty = 0;
        int idUnivers = Mathf.Min(ScoreManager.GetScoreManager().CurrentUnivers, twGameManager.GetGameManager().DifficultyByUnivers.Count - 1);
        FloatArrayDifficulty univers = twGameManager.GetGameManager().DifficultyByUnivers[idUnivers];
        // rand is compared with running sums of the row: with 50, 30, 20 and rand = 65, the sum
        // first exceeds it at 80, index 1, so difficulty 1 is chosen. If no running sum exceeds
        // rand, difficulty stays 0.
        float rand = Random.Range(0f, 100f);
        float totalProb = 0f;
        // Coin and decoration patterns always use difficulty 0.
        if (chosenType == PatternType.COIN || chosenType == PatternType.DECORATION) {
            chosenDifficulty = 0;
        } else {
            for (int i = 0; i < univers.Difficulty.Length; i++) {
                totalProb += univers[i];
                if (rand < totalProb) {
                    chosenDifficulty = i;
                    break;
                }
            }
        }
        // An absent or empty difficulty falls back to lower ones through the overload below.
        if (!patternDictionary[chosenType].ContainsKey(chosenDifficulty) || patternDictionary[chosenType][chosenDifficulty].Count == 0) {
            return getPattern(chosenType, chosenDifficulty - 1);
        } else {
            List<Pattern> patterns = patternDictionary[chosenType][chosenDifficulty];
            return patterns[Random.Range(0, patterns.Count)];
        }
    }

    /// <summary>
    /// Walks down one difficulty at a time until a non-empty list is found; below 0 it logs a
    /// warning and returns null, which the generators treat as nothing placed this round.
    /// </summary>
    Pattern getPattern(PatternType chosenType, int difficulty) {
        if (difficulty < 0) {
            Debug.LogWarning("ScrollingLevel.getPattern - Incorrect difficulty ! Is there a pattern of " + chosenType + " of difficulty 0 ?");
            return null;
        }
        if (!patternDictionary[chosenType].ContainsKey(difficulty) || patternDictionary[chosenType][difficulty].Count == 0) {
            return getPattern(chosenType, difficulty - 1);
        } else {
            List<Pattern> patterns = patternDictionary[chosenType][difficulty];
            return patterns[Random.Range(0, patterns.Count)];
        }
    }

    /// <summary>
    /// The camera only moves while scrolling during play, but tiles and borders are recycled on
    /// every physics step.
    /// </summary>
    public virtual void FixedUpdate() {
        if (CurrentScrollingStatus == ScrollingStatus.Scrolling && twGameManager.GetGameManager().CurrentGameStatus == twGameManager.GameStatus.Playing) {
            float newYPos = 0f;
            newYPos = scrollingCamera.transform.position.y + ScrollingSpeed * Time.fixedDeltaTime;
            scrollingCamera.transform.position = new Vector3(scrollingCamera.transform.position.x, newYPos, scrollingCamera.transform.position.z);

            // Accumulates the same distance the camera moves, independent of where the camera
            // started.
            TotalScrolledHeight += ScrollingSpeed * Time.fixedDeltaTime;
            CheckPattern();
        }

        float lowestPos = 0;
        // Example: camera y 60, cameraYOffset 10 and LowestGeneratedHeight -50 give lowestPos -10,
        // so a tile at -12 is moved to the top of the tile stack.
        lowestPos = scrollingCamera.transform.position.y - cameraYOffset * 2 + LowestGeneratedHeight;

        // SendTilesUp only moves the tile, so the list is not changed while it is iterated.
        for (int i = 0; i < tiles.Count; ++i) {
            GameObject go = tiles[i];
            if (go.transform.position.y < lowestPos) {
                SendTilesUp(go);
            }
        }
        foreach (GameObject border in borders) {
            if (border.transform.position.y < lowestPos) {
                SendBordersUp(border);
            }
        }
    }

    public void removePattern(Pattern p) {
        Patterns.Remove(p);
    }

    /// <summary>
    /// Does nothing while the end pattern is placed or a generation coroutine runs.
    /// GeneratePatternOverTime sets isGenerating before its first yield, so the flag is already set
    /// when StartCoroutine returns and no second run starts from here.
    /// </summary>
    void CheckPattern() {
        if (!endPattern && !isGenerating) {
            if (Patterns.Count > 0 && !Patterns[0].IsHeroInside) {
                // The top edge is centre y plus half the height, measured from camera y minus
                // cameraYOffset: with centre 20, height 10, camera 100 and offset 10, 25 - 90 =
                // -65 < -50, so the pattern is removed. A pattern holding the hero is kept however
                // low it is.
                if ((Patterns[0].gameObject.transform.position.y + (Patterns[0].Height / 2)) - (scrollingCamera.transform.position.y - cameraYOffset) < LowestGeneratedHeight) {
                    Pattern pToErase = Patterns[0];
                    StartCoroutine(GeneratePatternOverTime());
                    // Inactive pooled children are recalled too, before the pattern is destroyed.
                    foreach (PoolObject poolObject in pToErase.GetComponentsInChildren<PoolObject>(true)) {
                        poolObject.RecallSelf();
                    }
                    Patterns.Remove(pToErase);
                    Destroy(pToErase.gameObject);
                    // Returning here leaves the look-ahead test below to a later physics step.
                    return;
                }
            }
            // Generates when less than 30 units of content remain above the camera reference line.
            if (currentGeneratedHeight - (scrollingCamera.transform.position.y - cameraYOffset) < 30) {
                Debug.Log("ScrollingLevel.CheckPattern - Not enough pattern on the upside");
                StartCoroutine(GeneratePatternOverTime());
            } else if (Patterns.Count == 0) {
                Debug.LogWarning("ScrollingLevel.CheckPattern - No pattern !");
                StartCoroutine(GeneratePatternOverTime());
            }
        }
    }

    /// <summary>
    /// Fills from currentGeneratedHeight up to the absolute y MaxGeneratedHeight in a single frame.
    /// Unlike the coroutine, it has no tombstone branch, no level or difficulty filter on random
    /// picks and no goal-height check. A round whose pick is null places nothing, and the loop
    /// tries again.
    /// </summary>
    public virtual void GeneratePattern() {
        while (MaxGeneratedHeight >= currentGeneratedHeight) {
            Pattern pat = null;
            if (currentPatternPassed < StartingPatternZero) {
                pat = Instantiate(LevelElement.StartPatternPrefab);
            } else if (nextPatterns.Count > 0) {
                pat = Instantiate(nextPatterns[nextPatterns.Count - 1]);
                nextPatterns.RemoveAt(nextPatterns.Count - 1);
            } else if (nextIsEnd) {
                pat = Instantiate(EndPatternPrefab);
                nextIsEnd = false;
                endPattern = true;
            } else if (CurrentGeneratedHeight > lastMilestoneDisplayed + MilestoneValue1) {
                // With MilestoneValue1 100 and MilestoneValue2 500, thresholds 100 to 400 get the
                // 100 prefab and 500 gets the 500 prefab; the milestone sits at
                // currentGeneratedHeight, already past its threshold.
                if ((lastMilestoneDisplayed + MilestoneValue1) % MilestoneValue2 == 0) {
                    pat = Instantiate(LevelElement.Milestone500Prefab);
                } else {
                    pat = Instantiate(LevelElement.Milestone100Prefab);
                }
                lastMilestoneDisplayed += MilestoneValue1;
            } else if (twGameManager.GetGameManager().GameStats.UnlockedPatterns.Count == 1) {
                pat = Instantiate(twGameManager.GetGameManager().GameStats.UnlockedPatterns[0]);
            } else {
                pat = getPattern(getNextPatternType());
                // Rejecting a same-family pick costs one loop round and clears the remembered
                // family.
                if (pat != null && lastPatternFamillyGenerated != string.Empty && pat.PatternFamily == lastPatternFamillyGenerated) {
                    lastPatternFamillyGenerated = string.Empty;
                    pat = null;
                } else if (pat != null) {
                    pat = Instantiate(pat);
                    lastPatternFamillyGenerated = pat.PatternFamily;
                }
            }

            int signReverse = 1;
            if (pat != null) {
                if (pat.type == PatternType.SHOP) {
                    patternsSinceLastShop = 0;
                    shopsGenerated++;
                }
                // Centring half a height above currentGeneratedHeight puts the bottom edge there:
                // at 40 with height 20 the centre is 50, and the next bottom becomes 40 + 20 + 2 +
                // a random 1 to 10 with the default gap settings.
                pat.transform.position = new Vector3(transform.position.x, signReverse * (currentGeneratedHeight + pat.Height / 2), 0);
                pat.transform.SetParent(this.transform, true);
                currentGeneratedHeight += pat.Height + this.InterPatternConst + Random.Range(InterPatternMinRandomHeight, InterPatternMaxRandomHeight);
                Patterns.Add(pat);
                currentPatternPassed++;
                patternsSinceLastShop++;
            }
        }
    }

    /// <summary>
    /// Same priority chain as GeneratePattern, spread over frames by yielding before each
    /// instantiation, and bounded by the camera's absolute y plus MaxGeneratedHeight. isGenerating
    /// stays set for the whole run, which blocks CheckPattern from starting another one.
    /// </summary>
    public virtual IEnumerator GeneratePatternOverTime() {
        isGenerating = true;
        yield return null;
        while (Mathf.Abs(scrollingCamera.transform.position.y) + MaxGeneratedHeight >= currentGeneratedHeight) {
            yield return null;
            Pattern pat = null;
            if (currentPatternPassed < StartingPatternZero) {
                pat = Instantiate(LevelElement.StartPatternPrefab);
            } else if (nextPatterns.Count > 0) {
                yield return null;
                pat = Instantiate(nextPatterns[nextPatterns.Count - 1]);
                nextPatterns.RemoveAt(nextPatterns.Count - 1);
            } else if (nextIsEnd && !twGameManager.GetGameManager().isTutoPlaying) {
                yield return null;
                pat = Instantiate(EndPatternPrefab);
                nextIsEnd = false;
                endPattern = true;
            } else if (CurrentGeneratedHeight > lastMilestoneDisplayed + MilestoneValue1) {
                if ((lastMilestoneDisplayed + MilestoneValue1) % MilestoneValue2 == 0) {
                    yield return null;
                    pat = Instantiate(LevelElement.Milestone500Prefab);
                } else {
                    yield return null;
                    pat = Instantiate(LevelElement.Milestone100Prefab);
                }
                lastMilestoneDisplayed += MilestoneValue1;
            }
            else if(currentGeneratedHeight - lastTombSpawnHeight > DistanceBetweenTombStone && SocialManager.instance.checkSpawnTomb(currentGeneratedHeight) != null)
            {
                yield return null;
                FBUser friendToSpawn = SocialManager.instance.checkSpawnTomb(currentGeneratedHeight);
                pat = Instantiate(LevelElement.MilestoneFacebookPrefab);
                SocialManager.instance.spawnedTombs.Add(friendToSpawn.userID);
                lastTombSpawnHeight = currentGeneratedHeight;
            } else if (twGameManager.GetGameManager().GameStats.UnlockedPatterns.Count == 1) {
                yield return null;
                pat = Instantiate(twGameManager.GetGameManager().GameStats.UnlockedPatterns[0]);
            } else {
                pat = getPattern(getNextPatternType());
                if (pat != null && lastPatternFamillyGenerated != string.Empty && pat.PatternFamily == lastPatternFamillyGenerated) {
                    lastPatternFamillyGenerated = string.Empty;
                    pat = null;
                } else if (pat != null
                    && (pat.AvailableIn == LevelElement.LevelList.All || pat.AvailableIn == LevelName)
                    && twGameManager.GetGameManager().CurrentDifficulty >= pat.Difficulty) {
                    yield return null;
                    pat = Instantiate(pat);
                    lastPatternFamillyGenerated = pat.PatternFamily;
                } else {
                    pat = null;
                }
            }

            if (pat != null) {
                float signReverse = 1f;
                if (pat.type == PatternType.SHOP) {
                    patternsSinceLastShop = 0;
                    shopsGenerated++;
                }
                pat.transform.position = new Vector3(transform.position.x, signReverse * (currentGeneratedHeight + pat.Height / 2), 0);
                yield return null;
                pat.transform.SetParent(this.transform, true);
                float interPatternHeight = pat.Height + this.InterPatternConst + Random.Range(InterPatternMinRandomHeight, InterPatternMaxRandomHeight);
                // If the next advance would reach GoalNextLevel + LastShopHeight, the gap shrinks
                // to 1 and the end pattern is queued for a later round. Example: goal 1000, last
                // shop 0, current 980, height 20 and gap 7 give 1007 ≥ 1000, so current becomes
                // 1001 and nextIsEnd is set.
                if (currentGeneratedHeight + interPatternHeight >= twGameManager.GetGameManager().GoalNextLevel + twGameManager.GetGameManager().LastShopHeight) {
                    currentGeneratedHeight += pat.Height + 1f;
                    NextIsEnd();
                } else {
                    currentGeneratedHeight += interPatternHeight;
                }
                currentPatternPassed++;
                // Each placed pattern is stamped with the running count.
                pat.index = currentPatternPassed;
                Patterns.Add(pat);
                patternsSinceLastShop++;
            }
        }
        isGenerating = false;
    }

    /// <summary>
    /// Stacks tiles while the absolute stack height stays under MaxGeneratedHeight: from -50 with
    /// tile height 20 and maximum 100, tiles go at -50, -30 and so on up to 90, eight in all, and
    /// FixedUpdate then recycles this fixed set. A start at or below -MaxGeneratedHeight places
    /// none.
    /// </summary>
    public void GenerateTiles() {
        while (MaxGeneratedHeight > Mathf.Abs(tilesGeneratedHeight)) {
            GameObject t = Instantiate(LevelElement.TilesPrefab);
            t.transform.position = new Vector3(transform.position.x, tilesGeneratedHeight, 500);//on place les tiles à une profondeur de 500 pour permettre l'affichage d'éléments aux alentours de l'écran
            t.transform.SetParent(this.tilesContainer.transform, true);
            tiles.Add(t);
            tilesGeneratedHeight += LevelElement.tilesSize.y;
        }
    }

    /// <summary>
    /// Rebuilds the borders from just below the camera and gives the existing tiles the current
    /// LevelElement's material; the tiles themselves are kept.
    /// </summary>
    public void ReGenerateTiles() {
        borderGeneratedHeight = scrollingCamera.transform.position.y + LowestGeneratedHeight;
        foreach (GameObject b in borders) {
            Destroy(b);
        }
        borders.Clear();
        GenerateBorders();

        float lowestPos = 0;
        lowestPos = scrollingCamera.transform.position.y - cameraYOffset * 2 + LowestGeneratedHeight;

        foreach (GameObject go in tiles) {
            if (go.GetComponent<MeshRenderer>() != null) {
                go.GetComponent<MeshRenderer>().material = LevelElement.TilesMaterial;
            }
        }
        foreach (GameObject border in borders) {
            if (border.transform.position.y + LevelElement.BorderHeight < lowestPos) {
                SendBordersUp(border);
            }
        }
    }

    public void GenerateBorders() {
        // The bound moves with the camera, so a call after the camera has risen builds the border
        // stack further up; at Start borderGeneratedHeight is 0.
        while (MaxGeneratedHeight + scrollingCamera.transform.position.y > Mathf.Abs(borderGeneratedHeight)) {
            GameObject t = Instantiate(LevelElement.BorderPrefab);
            t.transform.position = new Vector3(transform.position.x, borderGeneratedHeight, 0);
            t.transform.SetParent(this.tilesContainer.transform, true);
            borders.Add(t);
            borderGeneratedHeight += LevelElement.BorderHeight;
        }
    }

    /// <summary>
    /// Moves a tile that left the view to the top of the stack and advances the stack height, so
    /// the tile count stays fixed.
    /// </summary>
    void SendTilesUp(GameObject go) {
        //on place les tiles à une profondeur de 500 pour permettre l'affichage d'éléments aux alentours de l'écran
        go.transform.position = new Vector3(transform.position.x, tilesGeneratedHeight, 500);
        tilesGeneratedHeight += LevelElement.tilesSize.y;
    }

    /// <summary>
    /// Same recycling for borders, stepping by BorderHeight.
    /// </summary>
    void SendBordersUp(GameObject go) {
        go.transform.position = new Vector3(transform.position.x, borderGeneratedHeight, 0);
        borderGeneratedHeight += LevelElement.BorderHeight;
    }

    public void NextIsEnd() {
        nextIsEnd = true;
    }

    /// <summary>
    /// Only acts once the end pattern is placed: pattern placement restarts at addedHeight and
    /// CheckPattern runs again.
    /// </summary>
    public void ResetEnd(float addedHeight) {
        if (endPattern) {
            currentGeneratedHeight = addedHeight;
            endPattern = false;
        }
    }

    /// <summary>
    /// Queued patterns are taken last in, first out.
    /// </summary>
    public void AddNextPattern(Pattern pat) {
        this.nextPatterns.Add(pat);
    }

    /// <summary>
    /// Takes the first copy with a matching name; with no match, LevelElement and LevelName keep
    /// their values.
    /// </summary>
    public void SetLevelElement(LevelElement.LevelList levelType) {
        foreach (var level in levelElements) {
            if (level.LevelName == levelType) {
                this.LevelElement = level;
                this.LevelName = level.LevelName;
                break;
            }
        }
    }

    /// <summary>
    /// Tiles restart from y 0, not from LowestGeneratedHeight or the camera, and resetting
    /// currentPatternPassed makes the next patterns start patterns again.
    /// </summary>
    public void ChangeLevelDynamic() {
        foreach (GameObject t in tiles) {
            Destroy(t);
        }
        tiles.Clear();
        tilesGeneratedHeight = 0;
        GenerateTiles();

        currentPatternPassed = 0;
        nextIsEnd = false;

        UIManager.GetUIManager().StartFadeIn();
    }

    /// <summary>
    /// Pushes the milestone threshold one MilestoneValue1 further, so the milestone that was due is
    /// not generated.
    /// </summary>
    public void SkipMilestone() {
        lastMilestoneDisplayed += MilestoneValue1;
    }

    /// <summary>
    /// Removes the GameCamera that Start added to the main camera.
    /// </summary>
    public void OnDestroy() {
        if (Camera.main != null && Camera.main.GetComponent<GameCamera>() != null) {
            GameObject.Destroy(Camera.main.GetComponent<GameCamera>());
        }
    }

    /// <summary>
    /// Ascending y, so Patterns[0] is the lowest pattern, as CheckPattern expects.
    /// </summary>
    public void SortPatternY() {
        this.Patterns.Sort(delegate (Pattern x, Pattern y) {
            Vector3 pos = x.transform.position;
            return pos.y.CompareTo(y.transform.position.y);
        });
    }
}
