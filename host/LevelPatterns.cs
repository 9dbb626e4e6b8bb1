using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// What a run is made of: the scrolling levels, the level element (tiles, borders, the prefabs its pools hold),
// the patterns with their enemies, coins and chests, the castle shop with its items, the tutorial patterns.
public static partial class Level
{
	// ---- the gauge and the levels ----

	// Coin values and their odds per gauge level (cumulative percents), one sprite per value.
	static void WireJauge(Jauge j)
	{
		j.JaugeObjectives = new[] { 25, 50, 75, 100, 150 };
		j.Values = new List<int> { 1, 2, 3 };
		j.ProbaValue1PerJaugeLevel = new List<int> { 100, 80, 60, 40, 20 };
		j.ProbaValue2PerJaugeLevel = new List<int> { 0, 15, 30, 40, 50 };
		j.ProbaValue3PerJaugeLevel = new List<int> { 0, 5, 10, 20, 30 };
		j.CoinSprites = new List<Sprite> { Art("coin_1"), Art("coin_2"), Art("coin_3") };
		j.DiamondSprite = Art("diamond");
	}

	static GameObject ScrollingLevelPrefab()
	{
		return Once("ScrollingLevel", () =>
		{
			GameObject go = Prefab("ScrollingLevel");
			go.Add<twScrollingLevel>(l => l.EndPatternPrefab = ShopPrefab());
			return go;
		});
	}

	// The tutorial level: its tutorial patterns in order (the level is done once all but the last are passed unhit),
	// each followed by a breathing pattern.
	static GameObject ScrollingLevelTutoPrefab()
	{
		return Once("ScrollingLevelTuto", () =>
		{
			GameObject go = Prefab("ScrollingLevelTuto");
			go.Add<twScrollingLevelTuto>(l =>
			{
				l.PatternTutoPrefab = new List<PatternTuto>
				{
					Tuto("Tuto_Climb", "按住英雄向上拖动，收集水晶", p => Coins(p, 0f, -6f, 5, 3f)),
					Tuto("Tuto_Avoid", "躲开尖刺怪", p => { Holder(p, PlaceHolder.PlaceHolderType.Ennemy, Spike, -3f, 0f); Holder(p, PlaceHolder.PlaceHolderType.Ennemy, Spike, 3f, 4f); }),
					Tuto("Tuto_Slash", "撞向小怪将它消灭", p => { Holder(p, PlaceHolder.PlaceHolderType.Ennemy, Harmless, 0f, -3f); Holder(p, PlaceHolder.PlaceHolderType.Ennemy, Harmless, 0f, 3f); }),
					Tuto("Tuto_End", "教学完成！", p => Coins(p, 0f, -3f, 3, 3f))
				};
				l.PatternsIntermediatePrefab = new List<Pattern> { NewPattern("Tuto_Between", PatternType.COIN, 0, 8f, p => Coins(p, 0f, -2f, 2, 4f)) };
			});
			return go;
		});
	}

	static PatternTuto Tuto(string name, string info, System.Action<GameObject> fill)
	{
		GameObject go = Prefab(name);
		fill(go);
		return go.Add<PatternTuto>(p =>
		{
			p.Height = 20f;
			p.twTutoInfo = info;
			p.IconInstruction = Art("tuto_" + name);
		});
	}

	// ---- the level element of the play scene ----

	// Indexes in the pools PoolManager builds from the level element (PlaceHolder.Type).
	const int Spike = 0, Harmless = 1, Alterning = 2, Dashing = 3, PlainChest = 0, BreakableChest = 1, CoinPool = 0, DiamondPool = 1;

	static void WireLevelElement(LevelElement le)
	{
		le.LevelName = LevelElement.LevelList.Forest;
		le.TilesPrefab = Once("Tiles", () => Sprite2D("Tiles"));
		le.tilesSize = new Vector2(20f, 20f);
		le.BorderPrefab = Once("Border", () => Sprite2D("Border"));
		le.BorderHeight = 20f;
		le.StartPatternPrefab = Once("Pattern_Start", () => NewPattern("Pattern_Start", PatternType.STANDARD, 0, 12f, p => Coins(p, 0f, -4f, 4, 2.5f)));
		le.Milestone100Prefab = Once("Milestone100", () => MilestonePrefab(Milestone.MilestoneType.Milestone100));
		le.Milestone500Prefab = Once("Milestone500", () => MilestonePrefab(Milestone.MilestoneType.Milestone500));
		le.MilestoneFacebookPrefab = le.Milestone100Prefab;
		le.Ennemies = new List<GameObject> { SpikePrefab(), HarmlessPrefab(), AlterningPrefab(), DashingPrefab() };
		le.Chest = new List<GameObject> { ChestPrefab(false), ChestPrefab(true) };
		le.Trees = new List<GameObject>();
		le.Decoration = new List<GameObject>();
	}

	static Pattern MilestonePrefab(Milestone.MilestoneType type)
	{
		return NewPattern(type.ToString(), PatternType.DECORATION, 0, 4f, p =>
		{
			GameObject mark = Sprite2D("Milestone", p).Box(20f, 1f);
			mark.Add<Milestone>(m =>
			{
				m.CurrentMilestoneType = type;
				m.text = Text3D("Height", mark);
			});
		});
	}

	// ---- patterns ----

	// The patterns a run draws from at first: one at least of each kind the level picks by weight, at difficulty 0.
	static List<Pattern> StartPatterns()
	{
		return new List<Pattern>
		{
			Once("Pattern_Spikes", () => NewPattern("Pattern_Spikes", PatternType.STANDARD, 0, 14f, p =>
			{
				Holder(p, PlaceHolder.PlaceHolderType.Ennemy, Spike, -3f, -2f);
				Holder(p, PlaceHolder.PlaceHolderType.Ennemy, Spike, 3f, 3f);
				Coins(p, 0f, -4f, 4, 2.5f);
			})),
			Once("Pattern_Slash", () => NewPattern("Pattern_Slash", PatternType.STANDARD, 0, 14f, p =>
			{
				Holder(p, PlaceHolder.PlaceHolderType.Ennemy, Harmless, -2f, -3f);
				Holder(p, PlaceHolder.PlaceHolderType.Ennemy, Harmless, 2f, 0f);
				Holder(p, PlaceHolder.PlaceHolderType.Chest, PlainChest, 0f, 4f);
			})),
			Once("Pattern_Coins", () => NewPattern("Pattern_Coins", PatternType.COIN, 0, 12f, p =>
			{
				Coins(p, -2f, -4f, 4, 2.5f);
				Coins(p, 2f, -4f, 4, 2.5f);
				Holder(p, PlaceHolder.PlaceHolderType.Coin, DiamondPool, 0f, 5f);
			})),
			Once("Pattern_Alterning", () => NewPattern("Pattern_Alterning", PatternType.ALTERNATIVE, 0, 12f, p =>
				Holder(p, PlaceHolder.PlaceHolderType.Ennemy, Alterning, 0f, 0f))),
			Once("Pattern_Dashing", () => NewPattern("Pattern_Dashing", PatternType.DASHING, 0, 12f, p =>
				Holder(p, PlaceHolder.PlaceHolderType.Ennemy, Dashing, 2f, 3f)))
		};
	}

	// PatternManager's packs (set by the loading scene): pack 0, unlocked from the start, adds nothing to the start
	// patterns; pack 1, harder patterns, is unlocked at the end of a run once far and often enough.
	public static List<PatternPack> PatternPacks()
	{
		return new List<PatternPack>
		{
			new PatternPack { patterns = new List<Pattern>() },
			new PatternPack
			{
				distanceCondition = 200f,
				gameCondition = 2,
				patterns = new List<Pattern>
				{
					Once("Pattern_Moving", () => NewPattern("Pattern_Moving", PatternType.STANDARD, 1, 12f, MovingEnemy)),
					Once("Pattern_Chest3", () => NewPattern("Pattern_Chest3", PatternType.STANDARD, 1, 12f, p =>
					{
						Holder(p, PlaceHolder.PlaceHolderType.Chest, BreakableChest, 0f, 0f);
						Holder(p, PlaceHolder.PlaceHolderType.Ennemy, Spike, -4f, 3f);
					}))
				}
			}
		};
	}

	static Pattern NewPattern(string name, PatternType type, int difficulty, float height, System.Action<GameObject> fill)
	{
		GameObject go = Prefab(name);
		fill(go);
		return go.Add<Pattern>(p =>
		{
			p.AvailableIn = LevelElement.LevelList.All;
			p.type = type;
			p.Difficulty = difficulty;
			p.Height = height;
		});
	}

	// A spot a pool fills when the pattern starts (PoolManager's level pools, by category and index).
	static void Holder(GameObject pattern, PlaceHolder.PlaceHolderType category, int type, float x, float y)
	{
		Prefab("PlaceHolder" + category, pattern).At(x, y).Add<PlaceHolder>(h =>
		{
			h.Category = category;
			h.Type = type;
		});
	}

	static void Coins(GameObject pattern, float x, float y, int count, float step)
	{
		for (int i = 0; i < count; i++)
			Holder(pattern, PlaceHolder.PlaceHolderType.Coin, CoinPool, x, y + i * step);
	}

	// A spiky enemy going to and fro along a path of two way points.
	static void MovingEnemy(GameObject pattern)
	{
		GameObject path = Prefab("Path", pattern);
		PathWayPoints points = path.Add<PathWayPoints>(w => w.Nodes = new List<Vector2> { new Vector2(-5f, 0f), new Vector2(5f, 0f) });
		NavigationPath nav = path.Add<NavigationPath>(n => n.CurrentNavigationMode = NavigationPath.NavigationMode.PingPong);
		// the path's parts are a serialized private list that the editor fills from the parts on its object
		typeof(NavigationPath).GetField("pathParts", BindingFlags.Instance | BindingFlags.NonPublic)
			.SetValue(nav, new List<APathPart> { points });
		GameObject mover = Sprite2D("Ennemy_Moving", path).Circle(0.8f);
		mover.Add<Ennemy>();
		mover.Add<Navigator>(n => n.NavigationPath = nav);
	}

	// ---- enemies ----

	// An obstacle: hurts the hero on contact and stays.
	static GameObject SpikePrefab()
	{
		return Once("Ennemy_Spike", () =>
		{
			GameObject go = Sprite2D("Ennemy_Spike").Circle(0.8f);
			go.Add<Ennemy>();
			return go;
		});
	}

	// A small enemy the hero slashes by touching it.
	static GameObject HarmlessPrefab()
	{
		return Once("Ennemy_Harmless", () =>
		{
			GameObject go = Sprite2D("Ennemy_Harmless").Circle(0.7f);
			go.Add<HarmlessEnemy>(e => e.Killable = true);
			return go;
		});
	}

	// Spikes out and in by turns: hurts while they are out; its weak point kills it.
	static GameObject AlterningPrefab()
	{
		return Once("Ennemy_Alterning", () =>
		{
			GameObject go = Animated("Ennemy_Alterning").Circle(1f);
			GameObject spikes = Prefab("Spikes", go).Circle(1.2f);
			GameObject weak = Prefab("WeakPoint", go).At(0f, -1f).Circle(0.5f);
			go.Add<AlterningEnnemy>(e =>
			{
				e.Killable = true;
				e.Spikes = spikes;
				e.VulnerableAnimationState = "Enemy_Alterning_Vulnerable";
				e.SpikeOutAnimationState = "Enemy_Alterning_SpikeOut";
				e.WeakPoint = weak.Add<Weakpoint>(w => w.Ennemy = e);
			});
			return go;
		});
	}

	// Spots the hero when near and dashes at it.
	static GameObject DashingPrefab()
	{
		return Once("Ennemy_Dashing", () =>
		{
			GameObject go = Sprite2D("Ennemy_Dashing").Circle(0.8f);
			go.Add<DashingEnnemy>(e =>
			{
				e.Killable = true;
				e.HeroSpottedPrefab = Animated("HeroSpotted");
			});
			return go;
		});
	}

	// ---- coins and chests ----

	// A collectible: a trigger with the sprite the gauge paints; diamonds, crystals and soul stones play "picked".
	static GameObject CoinPrefab(string name, Coin.CoinType type, int value, float probaDiamond = 0f)
	{
		return Once(name, () =>
		{
			GameObject go = Animated(name).Circle(0.5f);
			go.Add<Coin>(c =>
			{
				c.CurrentCoinType = type;
				c.Value = value;
				c.ProbaDiamond = probaDiamond;
			});
			return go;
		});
	}

	static GameObject PlainCoin() => CoinPrefab("Coin", Coin.CoinType.TO_BE_DETERMINED, 1);
	static GameObject Diamond() => CoinPrefab("Diamond", Coin.CoinType.DIAMOND, 1, 30f);	// a pooled one turns to a coin at 70%
	static GameObject Crystal() => CoinPrefab("Crystal", Coin.CoinType.CRYSTAL, 5);
	static GameObject SoulStone() => CoinPrefab("SoulStone", Coin.CoinType.SOULSTONE, 1);

	// A chest the hero hits for loot (the breakable one opens after MaxHP hits); its number (with its animator) shows the hits.
	static GameObject ChestPrefab(bool breakable)
	{
		string name = breakable ? "ChestDestructible" : "Chest";
		return Once(name, () =>
		{
			GameObject go = Sprite2D(name).Box(2f, 2f);
			TextMesh number = Text3D("Chiffre", go);
			number.gameObject.AddComponent<Animator>();
			Chest chest = breakable ? go.AddComponent<ChestDestructible>() : go.AddComponent<Chest>();
			chest.PrefabCoin = PlainCoin();
			chest.PrefabDiamond = Diamond();
			chest.PrefabSoulStone = SoulStone();
			chest.ChiffreObject = number.gameObject;
			chest.ChiffreAnimator = number.GetComponent<Animator>();
			chest.ChiffreMesh = number;
			return go;
		});
	}

	// ---- the castle shop ----

	// Two pedestals (currency reward, item on sale), the exit block, the universe number, the tiles it rolls.
	static twShopTransition ShopPrefab()
	{
		return Once("Shop", () =>
		{
			GameObject go = Prefab("Shop").Box(20f, 40f);
			List<Socles> socles = new List<Socles>();
			for (int i = 0; i < 2; i++)
			{
				GameObject socle = Prefab("Socle" + i, go, typeof(Animator)).At(i == 0 ? -3f : 3f, -8f);
				GameObject chest = Sprite2D("AnimatedChest", socle);
				socles.Add(socle.Add<Socles>(s => s.AnimatedChest = chest));
			}
			GameObject exit = Prefab("ShopExitBlock", go).At(0f, 20f);
			TextMesh universe = Text3D("TextUnivers", go);
			// the floor tiles, one every TilesShopHeight over the shop: rolled up (pushing the exit back) until the sale is over
			List<GameObject> tiles = new List<GameObject>();
			for (int i = 0; i < 8; i++)
				tiles.Add(Sprite2D("ShopTile" + i, go).At(0f, -20f + 5f * i));
			return go.Add<twShopTransition>(s =>
			{
				s.type = PatternType.SHOP;
				s.AvailableIn = LevelElement.LevelList.All;
				s.Height = 40f;
				s.Socles = socles;
				s.ShopExitBlock = exit;
				s.TextUnivers = universe;
				s.Tiles = tiles;
				s.FeedbackPopUp = FeedbackPopUp();
				s.AvailableShopObjects = new List<twShopObject>
				{
					ShopItem<twHeartRecovery>("ShopItem_HeartRecovery", null),
					ShopItem<twHeartContainer>("ShopItem_HeartContainer", null),
					ShopItem<twCoinMagnet>("ShopItem_CoinMagnet", m => m.FeedbackHeroPrefab = Animated("MagnetFeedback")),
					ShopItem<twCoinBag>("ShopItem_CoinBag", b => b.BagPrefab = BagPrefab()),
					ShopItem<twGodMidas>("ShopItem_GodMidas", m =>
					{
						m.CrystalPrefab = Crystal();
						m.DiamondPrefab = Diamond();
						m.SoulStonePrefab = SoulStone();
					})
				};
				// index 0 crystals, 1 diamonds (InitShopVCObject)
				s.VirtualCurrencyRewardObjects = new List<twShopObject>
				{
					ShopItem<twCrystalReward>("ShopItem_Crystal", null),
					ShopItem<twDiamondReward>("ShopItem_Diamond", null)
				};
			});
		});
	}

	// An item on a pedestal: the item itself (twItems) with the twShopObject that sells it, tagged for the in-game key
	// tutorials as a currency reward (crystals, diamonds) or an item on sale.
	static twShopObject ShopItem<T>(string name, System.Action<T> set) where T : twItems
	{
		GameObject go = Sprite2D(name).Box(1.5f, 1.5f);
		T item = go.AddComponent<T>();
		item.HUDImage = Art("hud_" + name);
		item.ImageFeedbackAchat = Art("buy_" + name);
		set?.Invoke(item);
		go.Add<ToutorialShopItem>(t => t.itemtag = item is twCrystalReward || item is twDiamondReward
			? ToutorialShopItem.ToutorialShopItemTag.iCurrency : ToutorialShopItem.ToutorialShopItemTag.iEquipedItem);
		return go.Add<twShopObject>(o => o.Item = item);
	}

	// The bag of crystals the coin bag item drops; its counter shows the bag's value.
	static GameObject BagPrefab()
	{
		GameObject go = Sprite2D("Bag").Circle(0.8f);
		Text3D("Counter", go);
		go.Add<Coin>(c => c.CurrentCoinType = Coin.CoinType.CRYSTAL);
		go.AddComponent<Bag>();
		return go;
	}

	// The popup of a bought item: its name and picture, on the UI canvas.
	static GameObject FeedbackPopUp()
	{
		GameObject go = Prefab("FeedbackPopUp", null, typeof(Canvas), typeof(GraphicRaycaster));
		go.Add<FeedbackCanvas>(f =>
		{
			f.Image = Prefab("Image", go, typeof(Image)).GetComponent<Image>();
			f.itemName = Prefab("ItemName", go, typeof(Text)).GetComponent<Text>();
		});
		return go;
	}

	// ---- the items list of the shop canvas (twUICanvasShowShop lists its Items) ----

	static GameObject ItemsListPrefab()
	{
		return Once("ItemsList", () =>
		{
			GameObject go = Prefab("ItemsList");
			ListItem<HeartRecovery>(go, ConstPurcahsUnit_Item.ItemTag.HP_RECOVERY);
			ListItem<CoinMagnet>(go, ConstPurcahsUnit_Item.ItemTag.COIN_MAGNET);
			ListItem<ReboundBall>(go, ConstPurcahsUnit_Item.ItemTag.BOUNCING_BALL);
			ListItem<HeartContainer>(go, ConstPurcahsUnit_Item.ItemTag.HEART_CONTAINER);
			ListItem<NextShopSales>(go, ConstPurcahsUnit_Item.ItemTag.NEXT_SHOP_SALES);
			ListItem<Invincibility>(go, ConstPurcahsUnit_Item.ItemTag.INVINCIBILITY);
			ListItem<Bow>(go, ConstPurcahsUnit_Item.ItemTag.BOW);
			ListItem<CoinBag>(go, ConstPurcahsUnit_Item.ItemTag.COIN_BAG);
			ListItem<GodMidas>(go, ConstPurcahsUnit_Item.ItemTag.GOD_MIDAS);
			ListItem<InsaneMadness>(go, ConstPurcahsUnit_Item.ItemTag.MADNESS);
			ListItem<SlashBonus>(go, ConstPurcahsUnit_Item.ItemTag.SLASH_BONUS);
			return go;
		});
	}

	// An item with the StringInfo its level texts fill.
	static void ListItem<T>(GameObject list, ConstPurcahsUnit_Item.ItemTag tag) where T : Items
	{
		GameObject go = Prefab("Item_" + tag, list, typeof(StringInfo));
		go.Add<T>(i =>
		{
			i.itemtag = tag;
			i.HUDImage = Art("item_icon_" + tag.ToString().ToLowerInvariant());
		});
	}
}
