using System;
using System.Collections.Generic;
using UnityEngine;

// The level's prefabs and the play scene, in their plainest working form: built in code.
// Level.cs: the three entry points and the small builders; LevelHero.cs: heroes and skills;
// LevelPatterns.cs: level element, patterns, enemies, coins, chests, shop, tutorial; LevelPools.cs: pools and feedbacks.
public static partial class Level
{
	// Sets twGameManager's prefabs (level, tutorial level, hero, items, gauge) and GameStats' start patterns;
	// adds the managers the game reaches before the play scene is up (pools, navigators, the alternating enemies' sound).
	public static void WireGameManager(twGameManager gm)
	{
		GameObject g = gm.gameObject;
		if (gm.GameStats == null) gm.GameStats = g.GetComponent<GameStats>() ?? g.AddComponent<GameStats>();
		gm.GameStats.UnlockedPatterns = StartPatterns();
		if (gm.Jauge == null) gm.Jauge = g.GetComponent<Jauge>() ?? g.AddComponent<Jauge>();
		WireJauge(gm.Jauge);

		gm.ScrollingLevelPrefab = ScrollingLevelPrefab();
		gm.ScrollingLevelTutoPrefab = ScrollingLevelTutoPrefab();
		gm.HeroPrefab = Heroes()[0].GameRun;
		gm.ItemsListPrefab = ItemsListPrefab();
		// chances of each pattern difficulty, by universe (index 0 unused: the first universe is 1)
		gm.DifficultyByUnivers = new List<FloatArrayDifficulty>
		{
			Chances(100f), Chances(80f, 20f), Chances(60f, 40f), Chances(40f, 60f)
		};
		gm.GoalNextLevel = 150f;	// height between two castle shops

		// FromTitleToGame reaches the pools before the play scene loads, and ContinueGame the navigators before
		// any Start of that scene: like the enemies' sound manager, they live from the loading scene on.
		BuildPoolManager();
		new GameObject("NavigatorManager").AddComponent<NavigatorManager>().MoveSpeedIncrease = 0.5f;
		new GameObject("AlterningSoundManager").AddComponent<AlterningSoundManager>();
	}

	// Sets the heroes' in-game and menu prefabs and the skill prefabs.
	public static void WireHeroStates(HeroStateManager heroes)
	{
		heroes.lsHeroState = new List<HeroState>(Heroes());
		heroes.lsBindSkillPrefab = SkillPrefabs();
	}

	// Builds the root objects of the play scene LevelForest: its orthographic main camera (OnLevelWasLoaded(2)
	// places it, the level adds GameCamera to it) and the level element of the forest.
	public static void BuildLevelForest()
	{
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>().orthographic = true;
		WireLevelElement(new GameObject("LevelForest").AddComponent<LevelElement>());
	}

	static FloatArrayDifficulty Chances(params float[] percents)
	{
		return new FloatArrayDifficulty { Difficulty = percents };
	}

	// ---- builders ----

	// A prefab object, or a child of one, with components of the given types.
	static GameObject Prefab(string name, GameObject parent = null, params Type[] components)
	{
		GameObject go = EngineHost.Prefab(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	static T Add<T>(this GameObject go, Action<T> set = null) where T : Component
	{
		T c = go.AddComponent<T>();
		set?.Invoke(c);
		return c;
	}

	static GameObject At(this GameObject go, float x, float y)
	{
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}

	// A trigger circle or box on the object.
	static GameObject Circle(this GameObject go, float radius)
	{
		CircleCollider2D c = go.AddComponent<CircleCollider2D>();
		c.radius = radius;
		c.isTrigger = true;
		return go;
	}

	static GameObject Box(this GameObject go, float width, float height)
	{
		BoxCollider2D c = go.AddComponent<BoxCollider2D>();
		c.size = new Vector2(width, height);
		c.isTrigger = true;
		return go;
	}

	// A kinematic body, for a mover whose triggers meet colliders without one.
	static GameObject Body(this GameObject go)
	{
		go.AddComponent<Rigidbody2D>().isKinematic = true;
		return go;
	}

	// A drawn object: a sprite (blank art).
	static GameObject Sprite2D(string name, GameObject parent = null)
	{
		GameObject go = Prefab(name, parent, typeof(SpriteRenderer));
		go.GetComponent<SpriteRenderer>().sprite = Art(name);
		return go;
	}

	// A drawn object with the animator the code plays its states on.
	static GameObject Animated(string name, GameObject parent = null)
	{
		GameObject go = Sprite2D(name, parent);
		go.AddComponent<Animator>();
		return go;
	}

	// A text in the world, with the renderer the code sorts.
	static TextMesh Text3D(string name, GameObject parent)
	{
		GameObject go = Prefab(name, parent, typeof(MeshRenderer));
		return go.AddComponent<TextMesh>();
	}

	static Sprite Art(string name)
	{
		return Resources.Load<Sprite>(name);
	}

	// Prefabs are built once per start (each start, and each test in its own load context, begins with none built).
	static readonly Dictionary<string, UnityEngine.Object> s_Built = new Dictionary<string, UnityEngine.Object>();

	static T Once<T>(string key, Func<T> build) where T : UnityEngine.Object
	{
		UnityEngine.Object o;
		if (s_Built.TryGetValue(key, out o) && o != null) return (T)o;
		T made = build();
		s_Built[key] = made;
		return made;
	}
}
