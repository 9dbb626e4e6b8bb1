using UnityEngine;
using UnityEngine.UI;

// The PoolManager with the effect pools the code calls (the level pools it builds itself from the level element)
// and the prefabs they hold: effects (animated where the code plays a state), the score and currency popups of the UI.
public static partial class Level
{
	static void BuildPoolManager()
	{
		GameObject go = new GameObject("PoolManager");
		go.Add<PoolManager>(pm =>
		{
			pm.EnnemyDeathFeedback = Pool(go, Animated("EnnemyDeathFeedback"));
			pm.EnnemyDeathFeedbackGoldenSword = Pool(go, Animated("EnnemyDeathFeedbackGoldenSword"));
			pm.SlashFeedback = Pool(go, Animated("SlashFeedback"));
			pm.GoldenSwordSlashFeedback = Pool(go, Animated("GoldenSwordSlashFeedback"));
			pm.ChestExplosionParticle = Pool(go, Prefab("ChestExplosionParticle", null, typeof(ParticleSystem)));
			pm.ChestExplosionSlash = Pool(go, Animated("ChestExplosionSlash"));
			pm.FeedbackHitNoPJ = Pool(go, Sprite2D("FeedbackHitNoPJ"));
			pm.FeedbackMidas = Pool(go, Animated("FeedbackMidas"));
			pm.FeedbackMidasWand = Pool(go, Sprite2D("FeedbackMidasWand"));
			pm.PathHint = Pool(go, Sprite2D("PathHint"));
			pm.PathHintBlanc = Pool(go, Sprite2D("PathHintBlanc"));
			pm.HeroHitPrefab = Pool(go, Sprite2D("HeroHit"));
			pm.ScoreUIFeedback = Pool(go, ScorePopup("ScoreUIFeedback"));
			pm.ScoreUIFeedbackSlashing = Pool(go, ScorePopup("ScoreUIFeedbackSlashing"));
			pm.twVirualCurrencyFeedback = Pool(go, CurrencyPopup());
			pm.PrefabCoin = PlainCoin();
			pm.PrefabDiamond = Diamond();
		});
	}

	static ObjectPool Pool(GameObject manager, GameObject prefab)
	{
		GameObject go = new GameObject("Pool" + prefab.name);
		go.transform.SetParent(manager.transform, false);
		return go.Add<ObjectPool>(p => p.ObjectPrefab = prefab);
	}

	// "+score" over the level: its text and the animator attachTo plays.
	static GameObject ScorePopup(string name)
	{
		GameObject go = Prefab(name, null, typeof(RectTransform), typeof(Animator));
		go.Add<QuickTextFeedback>(q => q.text = Prefab("Text", go, typeof(Text)).GetComponent<Text>());
		return go;
	}

	// "+amount" of a currency: its text, its currency icon and the animator.
	static GameObject CurrencyPopup()
	{
		GameObject go = Prefab("twVirualCurrencyFeedback", null, typeof(RectTransform), typeof(Animator));
		go.Add<twQuickTextFeedback>(q =>
		{
			q.text = Prefab("Text", go, typeof(Text)).GetComponent<Text>();
			q.imgCurrency = Prefab("Currency", go, typeof(Image)).GetComponent<Image>();
		});
		return go;
	}
}
