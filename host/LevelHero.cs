using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The heroes (in-game and menu prefabs, by HeroStateIndex) and the skill prefabs (by HeroSkillTag).
public static partial class Level
{
	static readonly HeroStateIndex[] HeroIds =
	{
		HeroStateIndex.AntPrince, HeroStateIndex.Hero10002, HeroStateIndex.Hero10003, HeroStateIndex.Hero10004,
		HeroStateIndex.Hero10005, HeroStateIndex.Hero10006, HeroStateIndex.Hero10007, HeroStateIndex.Hero10008
	};

	// The HeroState of each in-game hero prefab, in hero order; its GameRun is that prefab, its MenuShow the menu one.
	static List<HeroState> Heroes()
	{
		List<HeroState> list = new List<HeroState>();
		foreach (HeroStateIndex id in HeroIds)
			list.Add(Once("Hero" + (int)id, () => HeroPrefab(id)));
		return list;
	}

	// The hero of a run: twHero with its trigger and body, HeroState, twFingerDragSingle; the avatar the drag moves
	// (ScarfGraphic, TouchGraphic with its animator), the three scarf trails under ScarfRoot, "Main magic", EnemyDetect,
	// and the trigger of the in-game key tutorials, which meets the castle shop's items on the screen around the hero.
	static HeroState HeroPrefab(HeroStateIndex id)
	{
		GameObject go = Prefab("Hero_" + (int)id).Circle(0.6f).Body();
		GameObject avatar = Animated("Avatar", go);
		GameObject scarves = Prefab("ScarfRoot", go);
		foreach (string trail in new[] { "Trail_Center", "Trail_Left", "Trail_Right" })
			Prefab(trail, scarves, typeof(LineRenderer)).At(trail == "Trail_Left" ? -0.2f : trail == "Trail_Right" ? 0.2f : 0f, 0f);
		Sprite2D("Main magic", go).SetActive(false);
		GameObject detect = Prefab("EnemyDetect", go).Box(14f, 30f);
		detect.GetComponent<BoxCollider2D>().enabled = false;	// StartDectect turns it on (the tracking bow)
		detect.AddComponent<EnemyDetect>();
		Prefab("ToutorialIngameCollider", go).Circle(10f).AddComponent<ToutorialIngameCollider>();

		go.Add<twHero>(h =>
		{
			h.ScarfGraphic = avatar;
			h.TouchGraphic = avatar;
			h.ScarfRoot = scarves.transform;
			h.CircleDeathPrefab = Sprite2D("CircleDeath");
			h.circleClick = Sprite2D("animation_tuto1");
			h.HeroRebirthPrefab = RebirthPrefab();
			h.HandClickCanvasPrefab = Prefab("HandClickCanvas", null, typeof(Image));
			h.InvincibilityBubblePrefab = Sprite2D("InvincibilityBubble");
		});
		go.Add<twFingerDragSingle>();
		HeroState state = go.Add<HeroState>(s =>
		{
			s.HeroSetIndex = id;
			s.sRebirthWhriteBG = "rebirth_bg_" + (int)id;
			s.GameRun = go;
		});
		state.MenuShow = MenuHeroPrefab(id);
		return state;
	}

	// The light the hero comes back in (twHero.SpawnHeroRebirth): an animator and the sprite painted with the hero's art.
	static GameObject RebirthPrefab()
	{
		GameObject go = Prefab("HeroRebirth", null, typeof(Animator));
		go.Add<twHeroRebirthEffect>(e => e.spHeroRebirth = Sprite2D("RebirthBG", go).GetComponent<SpriteRenderer>());
		return go;
	}

	// The hero shown in the main menu (MainMenuHeroView clones them): its animator and the sprite of its scarf.
	static GameObject MenuHeroPrefab(HeroStateIndex id)
	{
		GameObject go = Animated("HeroMenu_" + (int)id);
		GameObject scarf = Sprite2D("Scarf", go);
		go.Add<HeroViewEffects>(v => v.am = go.GetComponent<Animator>());
		go.Add<HeroMainMenuShow>(m =>
		{
			m.HeroIndex = id;
			m.ScarfSprite = scarf.GetComponent<SpriteRenderer>();
			m.ScarfPosition = scarf.transform;
		});
		return go;
	}

	// One skill item prefab per HeroSkillTag, with the projectile each fires.
	static List<twBindSkillItem> SkillPrefabs()
	{
		return new List<twBindSkillItem>
		{
			Skill<twInvincibility>(HeroSkillTag.Invincibility, 5f),
			Skill<twInsaneMadness>(HeroSkillTag.InsaneMadness, 5f),
			Skill<twReboundBall>(HeroSkillTag.ReboundBall, 8f, s => { s.BallSpeed = 8f; s.ReboundBallPrefab = Projectile<twReboundCollider>("ReboundBall"); }),
			Skill<twBow>(HeroSkillTag.Bow, 8f, s => s.ArrowPrefab = Projectile<ArrowCollider>("Arrow")),
			Skill<twTrackyBow>(HeroSkillTag.TrackyBow, 8f, s => s.ArrowPrefab = Projectile<twTrackyArrowCollider>("TrackyArrow")),
			Skill<twFireGun>(HeroSkillTag.FireGun, 8f, s => { s.BulletPrefab = Projectile<twBulletCollider>("FireBullet"); s.ShootingPosPrefab = ShootingPosPrefab(); })
		};
	}

	static T Skill<T>(HeroSkillTag tag, float duration, System.Action<T> set = null) where T : twBindSkillItem
	{
		return Once("Skill" + tag, () => Prefab("Skill_" + tag).Add<T>(s =>
		{
			s._skillTag = tag;
			s.itemtype = twItems.twItemType.iBindItem;
			s.BaseDuration = duration;
			s.BaseCoolDown = 20f;
			s.HUDImage = Art("skill_" + tag);
			set?.Invoke(s);
		}));
	}

	// A shot of a skill: a trigger with a body (the enemies have none) and the trail the shots sort.
	static T Projectile<T>(string name) where T : Component
	{
		GameObject go = Sprite2D(name).Circle(0.4f).Body();
		go.AddComponent<TrailRenderer>();
		return go.AddComponent<T>();
	}

	// The fire gun's muzzles: seven points fanned above the hero (twShootingPos indexes seven directions).
	static twShootingPos ShootingPosPrefab()
	{
		GameObject go = Prefab("ShootingPos");
		List<Transform> muzzles = new List<Transform>();
		for (int i = 0; i < 7; i++)
		{
			float angle = (150f - 20f * i) * Mathf.Deg2Rad;
			muzzles.Add(Prefab("Pos" + i, go).At(Mathf.Cos(angle), Mathf.Sin(angle)).transform);
		}
		return go.Add<twShootingPos>(p => p.lsShootingpos = muzzles);
	}
}
