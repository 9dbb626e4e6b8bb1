using System.Collections.Generic;
using UnityEngine;

// The scenes, in build order, with the root objects each one holds.
public static class Scenes
{
	public static void Register()
	{
		EngineHost.AddScene("twLoading", BuildLoading);
		EngineHost.AddScene("UGUITEST", BuildMainMenu);
		EngineHost.AddScene("LevelForest", Level.BuildLevelForest);	// its Main Camera too (the run adds GameCamera to it)
		EngineHost.AddScene("twTitle", BuildMainMenu);	// the menu after a run: OnLevelWasLoaded(3) goes back to the main HUD, whose hero buttons drive MainMenuHeroView
	}

	// A root object, or a child when parent is given.
	static GameObject Obj(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	// An object named name with a component T.
	static T Make<T>(string name, Transform parent = null) where T : Component => Obj(name, parent).AddComponent<T>();

	static void MainCamera()
	{
		Camera cam = Make<Camera>("Main Camera");
		cam.gameObject.tag = "MainCamera";
		cam.orthographic = true;
		cam.orthographicSize = 10f;
		cam.transform.position = new Vector3(0f, 0f, -40f);
	}

	static TextAsset Data(string name) => Resources.Load<TextAsset>(name);

	// twLoading: the objects that live for the whole game (each keeps itself with SetAsPersistant/DontDestroyOnLoad in Awake;
	// the UI manager sits on the persistent UI root), then twLoadMainMenu, which loads UGUITEST.
	static void BuildLoading()
	{
		MainCamera();

		Make<twGameProgress>("twGameProgress");

		// the UI prefab root, kept by twUICanvasPrefabRoot, is the UI manager (with its Canvas; twUIManager keeps nothing itself):
		// the canvases it makes and the UI objects WireUIManager puts under ui.transform live on with it
		twUICanvasPrefabRoot uiRoot = Make<twUICanvasPrefabRoot>("UIRoot");
		uiRoot.gameObject.AddComponent<Canvas>();
		twUIManager ui = uiRoot.gameObject.AddComponent<twUIManager>();
		Views.WireUIManager(ui);

		Make<SoundManager>("SoundManager");
		Make<ScoreManager>("ScoreManager");
		Make<UICheatWindow>("UICheatWindow");
		Make<BwsManager>("BwsManager");
		Make<RewardSpawner>("RewardSpawner");
		Make<PatternManager>("PatternManager").patternPacks = Level.PatternPacks();

		HeroInfoSet info = Make<HeroInfoSet>("HeroInfoSet");
		info.LevelData = new List<TextAsset>();
		for (int id = 10001; id <= 10008; id++)
			info.LevelData.Add(Data("herolevel_" + id));
		info.DescriptionData = Data("herodescription_Android_");
		info.ScarfInfoData = Data("scarf_Android_");
		info.AchieveData = Data("achievement");
		info.DailyTasksData = Data("dailytasks");

		twIAPManager iap = Make<twIAPManager>("twIAPManager");
		iap.purchasUnitItemData = Data("purchasunititem");
		iap.purchasUnitPackData = Data("purchasunitpack");
		iap.IAPItemSetData = Data("iapitemset");
		iap.IAPPackSetData = Data("iappackset");

		twGameManager gm = Make<twGameManager>("twGameManager");
		gm.GameStats = gm.gameObject.AddComponent<GameStats>();
		Level.WireGameManager(gm);

		HeroStateManager heroes = Make<HeroStateManager>("HeroStateManager");
		Level.WireHeroStates(heroes);

		// the six scarves' looks (prefabs; the in-game scarf needs the equipped one's): the sprite is named as the tag
		ScarfManager scarves = Make<ScarfManager>("ScarfManager");
		scarves.lsScarfShow = new List<twScarfShowControl>();
		for (int id = 10001; id <= 10006; id++)
		{
			twScarfShowControl look = EngineHost.Prefab("Scarf" + id).AddComponent<twScarfShowControl>();
			look._scarfTag = (ScarfEffectTag)id;
			look._scarfMainMenuTexture = Resources.Load<Sprite>("Scarf" + id);
			scarves.lsScarfShow.Add(look);
		}

		Make<SpriteContainer>("SpriteContainer").sps = new SpriteSerialize();
		Make<twAchieveManager>("twAchieveManager");

		// the particle pools: only the scarf particle control is required (without particles: the scarves are plain trails)
		twParticleManager particles = Make<twParticleManager>("twParticleManager");
		GameObject scarfParticles = EngineHost.Prefab("ScarfParticleControl");
		twScarfParticleControl control = scarfParticles.AddComponent<twScarfParticleControl>();
		control.lsParticleMainMenuPrefab = new List<twScarfParticleBase>();
		control.lsParticleInGamePrefab = new List<twScarfParticleBase>();
		particles.scarfpariticlPrefab = control;

		Make<twDailyTasksManager>("twDailyTasksManager");
		Make<twAnalyticsManager>("twAnalyticsManager");
		Make<AdsManager>("AdsManager");
		Make<IAPManager>("IAPManager");
		Make<RedeemCodeService>("RedeemCodeService");
		Make<twLoadMainMenu>("twLoadMainMenu");
	}

	// UGUITEST and twTitle: the main menu's heroes, shown at three points, with the touch that swipes between them.
	static void BuildMainMenu()
	{
		MainCamera();

		MainMenuHeroView view = Make<MainMenuHeroView>("MainMenuHeroView");
		view.lsHeroShowOri = new List<HeroMainMenuShow>();
		view.touchControl = view.gameObject.AddComponent<MainMenuTouch>();
		view.HeroPointLeft = Obj("HeroPointLeft", view.transform).transform;
		view.HeroPointMiddle = Obj("HeroPointMiddle", view.transform).transform;
		view.HeroPointRight = Obj("HeroPointRight", view.transform).transform;
		view.HeroPointWait = Obj("HeroPointWait", view.transform).transform;
		view.HeroPointLeft.localPosition = new Vector3(-6f, 0f, 0f);
		view.HeroPointRight.localPosition = new Vector3(6f, 0f, 0f);
		view.HeroPointWait.localPosition = new Vector3(0f, -100f, 0f);
	}
}
