/*
 * A level section that, while the hero's height lies within it, adds ModifScrollingSpeed to the
 * level's scrolling speed and registers itself as the hero's current pattern. FixedUpdate detects
 * entry and exit against a band of Height centred on the section's position, and ExitPattern takes
 * the change back. In edit mode it recomputes Height from its children. On Start it may shift
 * itself sideways and takes the next shared index. destroyThisPattern returns pooled children to
 * their pools before destroying the section.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class Pattern : MonoBehaviour {
	private int _index;
	public int index {
		get {
			return _index;
		}
		set {
			_index = value;
		}
	}

	public bool RandomizedX = false;
	/// <summary>
	/// Stays -1 during play, since Awake sets it only outside play mode.
	/// </summary>
	private int patternRng = -1;
	public int PatternRng {
		get {
			return patternRng;
		}
	}
	[Tooltip("Positive value : Speed up, Negative Value : Speed down (Can't go too low)")]
	public float ModifScrollingSpeed;
	public float MinRandomizedX = -3;
	public float MaxRandomizedX = 3;
	
	protected bool heroInside = false;
	public bool IsHeroInside {
		get {
			return heroInside;
		}
	}

	[Header("Pattern generation settings")]
	public LevelElement.LevelList AvailableIn;
	public PatternType type;
	[Range (0,50)]
	public int Difficulty;
	[Range(0, 200)]
	public float Height = 10;
	public float SafetyHeight = 1.5f;
	public bool AutoHeight = true;
	public string unlockedBy = string.Empty;
	public string PatternFamily = string.Empty;

	
	void Awake () {
		if ( !Application.isPlaying ) {
			// The int overload of Range excludes the maximum, so the value is 0 to 99.
			patternRng = UnityEngine.Random.Range(0, 100);
		}
	}

	// Use this for initialization
	virtual public void Start () {
		if ( Application.isPlaying ) {
			if( RandomizedX ) {
				// The float overload includes both ends: an x of 2 with bounds -3 and 3 ends
				// anywhere from -1 to 5.
				gameObject.transform.position = new Vector3(transform.position.x + UnityEngine.Random.Range(MinRandomizedX, MaxRandomizedX), gameObject.transform.position.y, gameObject.transform.position.z);
			}
		}

		// Because of ExecuteInEditMode this also runs in edit mode, so every Start in either mode
		// consumes an index.
		globalIndex++;
		_index = globalIndex;
	}
	
	// Update is called once per frame
	virtual public void Update () {
		if ( Application.isEditor && !Application.isPlaying && AutoHeight ) {
			FindPatternHeight();
		}
	}
	
	public void FixedUpdate () {
		if ( Application.isPlaying && twGameManager.GetGameManager().CurrentGameStatus == twGameManager.GameStatus.Playing ) {
			// IS THE HERO IN THE PATTERN ?
			Vector3 pos = twGameManager.GetGameManager().Hero.transform.position;
			// The band is centred on the section: with y 20 and Height 10, the hero counts as
			// inside for 15 < y < 25.
			if ( !heroInside && pos.y < transform.position.y + Height / 2 && ( pos.y > transform.position.y - Height / 2 ) ) {
				// YES THE HERO IS IN THE PATTERN
				heroInside = true;
				twGameManager.GetGameManager().Hero.CurrentPattern = this;
				twGameManager.GetGameManager().ScrollingLevel.ScrollingSpeed += ModifScrollingSpeed;
				if ( twGameManager.GetGameManager().ScrollingLevel.ScrollingSpeed < 1f ) {
					// The field itself is changed so ExitPattern subtracts what was really
					// applied. For example, speed 3 with a modifier of -2.5 gives 0.5, which is
					// clamped to 1; the modifier becomes -2, and exit restores 3.
					ModifScrollingSpeed += ( 1f - twGameManager.GetGameManager().ScrollingLevel.ScrollingSpeed );
					twGameManager.GetGameManager().ScrollingLevel.ScrollingSpeed = 1;
				}
			} else if ( heroInside && ( pos.y > transform.position.y + Height / 2 || pos.y < transform.position.y - Height / 2 ) ) {
				// IF THE HERO IS OUT TO THE TOP OR THE BOTTOM OF THE PATTERN
				ExitPattern();
			}
		}
	}
	
	protected virtual void ExitPattern () {
		heroInside = false;
		twGameManager.GetGameManager().Hero.CurrentPattern = null;
		twGameManager.GetGameManager().ScrollingLevel.ScrollingSpeed -= ModifScrollingSpeed;
	}

	virtual public void OnDestroy () {
		if ( heroInside ) {
			// ExitPattern does not run here, so the game manager recomputes the speed instead of
			// the modifier being subtracted.
			twGameManager.GetGameManager().UpdateScrollingSpeed();
		}
	}

	public void destroyThisPattern () {
		// Includes PoolObjects on nested children. They are recalled before the section is
		// destroyed, so they go back to their pools rather than being destroyed with it.
		PoolObject[] objectsInChildren = GetComponentsInChildren<PoolObject>(true);
		foreach ( PoolObject po in objectsInChildren ) {
			po.RecallSelf();
		}
		twGameManager.GetGameManager().ScrollingLevel.removePattern(this);
		Destroy(gameObject);
	}

	void FindPatternHeight () {
		// The result also includes this component, whose offset of 0 matches the starting max and
		// min.
		MonoBehaviour[] arrayOfObjectsCombined = GetComponentsInChildren<MonoBehaviour>();
		float max = 0;
		float min = 0;
		foreach ( MonoBehaviour item in arrayOfObjectsCombined ) {
			if ( item.GetComponent<PathArc>() != null ) {
				max = Mathf.Max(max, item.transform.position.y + item.GetComponent<PathArc>().Center.y + item.GetComponent<PathArc>().Radius - transform.position.y);
				min = Mathf.Min(min, item.transform.position.y + item.GetComponent<PathArc>().Center.y - item.GetComponent<PathArc>().Radius - transform.position.y);
			} else if ( item.GetComponent<PathWayPoints>() != null ) {
				foreach ( Vector2 vWayP in item.GetComponent<PathWayPoints>().UpdatedNodes ) {
					max = Mathf.Max(max, vWayP.y - transform.position.y);
					min = Mathf.Min(min, vWayP.y - transform.position.y);
				}
			} else {
				max = Mathf.Max(max, item.transform.position.y - transform.position.y);
				min = Mathf.Min(min, item.transform.position.y - transform.position.y);
			}
		}
		// Height is symmetric around the section's position. Child offsets from -3 to 4 with
		// SafetyHeight 1.5 give 2 * 4 + 1.5 = 9.5.
		Height = 2 * Mathf.Max(max, Mathf.Abs(min)) + SafetyHeight;
	}

	//To know where to re-order patterns
	static int globalIndex = 0;
}
