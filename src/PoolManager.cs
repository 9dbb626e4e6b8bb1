/*
 * Single persistent holder of pools. The effect pools are assigned in the scene, while per-level
 * pools for trees, decorations, chests, enemies, coins and diamonds are built from a LevelElement.
 * InstantiatePools creates a PlaceHolder object with one group object per kind and one ObjectPool
 * per non-null prefab, and records each pool in a per-kind list. CompleteCleanLevelPools tears all
 * of that down. QuickCleanLevelPools removes only trees and decorations, which
 * InstantiatePoolsOverTime then rebuilds across frames under the same PlaceHolder.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PoolManager : MonoBehaviour {

	/// <summary>
	/// Set by the first instance to start; GetPoolManager returns null until then.
	/// </summary>
	static PoolManager selfHook = null;
	public static PoolManager GetPoolManager ( ) {
		return selfHook;
	}
	
	// ANIMATION SCRIPTS POOLS
	public ObjectPool EnnemyDeathFeedback;
	public ObjectPool EnnemyDeathFeedbackGoldenSword;
	public ObjectPool SlashFeedback;
	public ObjectPool RockParticle;
	
	public ObjectPool ChestExplosionParticle;
	public ObjectPool ChestExplosionSlash;
	
	public ObjectPool FeedbackHitNoPJ;
	public ObjectPool FeedbackMidas;
	public ObjectPool FeedbackMidasWand;
	
	public ObjectPool PathHint;
	public ObjectPool PathHintBlanc;
	
	public ObjectPool HeroHitPrefab;
	
	public ObjectPool GoldenSwordSlashFeedback;
	
	public ObjectPool ScoreUIFeedback;
	public ObjectPool ScoreUIFeedbackSlashing;
	public ObjectPool twVirualCurrencyFeedback;
	
	public GameObject PrefabCoin;
	public GameObject PrefabDiamond;
	private GameObject placeHolderObject;
	
	// POOL SIZES
	[Header("PlaceHolder pools Size")]
	public int SizePoolTree = 1;
	public int SizePoolDecoration = 4;
	public int SizePoolChest = 2;
	public int SizePoolEnnemy = 10;
	public int SizePoolCoin = 30;
	public int SizePoolDiamond = 3;
	
	// PLACEHOLDER POOLS
	[HideInInspector]
	public List<ObjectPool> PoolTree = new List<ObjectPool>();
	[HideInInspector]
	public List<ObjectPool> PoolDecoration = new List<ObjectPool>();
	[HideInInspector]
	public List<ObjectPool> PoolChest = new List<ObjectPool>();
	[HideInInspector]
	public List<ObjectPool> PoolEnnemy = new List<ObjectPool>();
	[HideInInspector]
	public List<ObjectPool> PoolCoin = new List<ObjectPool>();

	void Start ( ) {
		// Any later instance, such as one in a reloaded scene, is destroyed, so only the first
		// survives loads.
		if ( selfHook == null ) {
			selfHook = this;
			DontDestroyOnLoad(gameObject);
		} else {
			Destroy(gameObject);
		}
	}

	public void InstantiatePools ( LevelElement le ) {
		// Each call creates a new PlaceHolder and overwrites this field, so the clean methods only
		// reach the latest one.
		placeHolderObject = new GameObject("PlaceHolder");
		placeHolderObject.transform.SetParent(transform);
		
		GameObject goTree = new GameObject("Tree");
		goTree.transform.SetParent(placeHolderObject.transform);
		GameObject goDeco = new GameObject("Decoration");
		goDeco.transform.SetParent(placeHolderObject.transform);
		GameObject goChest = new GameObject("Chest");
		goChest.transform.SetParent(placeHolderObject.transform);
		GameObject goEnnemy = new GameObject("Ennemy");
		goEnnemy.transform.SetParent(placeHolderObject.transform);
		GameObject goCoin = new GameObject("Coin");
		goCoin.transform.SetParent(placeHolderObject.transform);
		
		// Each prefab gets its own pool. PoolSize is set here before that pool's Start runs, so it
		// fills to SizePoolTree copies; the same applies to the loops below.
		foreach ( GameObject g in le.Trees ) {
			if ( g != null ) {
				GameObject treePool = new GameObject("TreePool" + g.name);
				ObjectPool op = treePool.AddComponent<ObjectPool>();
				op.ObjectPrefab = g;
				treePool.transform.SetParent(goTree.transform);
				op.PoolSize = SizePoolTree;
				PoolTree.Add(op);
			}
		}
		foreach ( GameObject g in le.Decoration ) {
			if ( g != null ) {
				GameObject decoPool = new GameObject("DecorationPool" + g.name);
				ObjectPool op = decoPool.AddComponent<ObjectPool>();
				op.ObjectPrefab = g;
				decoPool.transform.SetParent(goDeco.transform);
				op.PoolSize = SizePoolDecoration;
				PoolDecoration.Add(op);
			}
		}
		foreach ( GameObject g in le.Chest ) {
			if ( g != null ) {
				GameObject chestPool = new GameObject("ChestPool" + g.name);
				ObjectPool op = chestPool.AddComponent<ObjectPool>();
				op.ObjectPrefab = g;
				chestPool.transform.SetParent(goChest.transform);
				op.PoolSize = SizePoolChest;
				PoolChest.Add(op);
			}
		}
		foreach ( GameObject g in le.Ennemies ) {
			if ( g != null ) {
				GameObject ennemyPool = new GameObject("EnnemyPool" + g.name);
				ObjectPool op = ennemyPool.AddComponent<ObjectPool>();
				op.ObjectPrefab = g;
				ennemyPool.transform.SetParent(goEnnemy.transform);
				op.PoolSize = SizePoolEnnemy;
				PoolEnnemy.Add(op);
			}
		}
		// The coin and diamond pools both go under the Coin group and into PoolCoin. With both
		// prefabs set, PoolCoin holds two pools, coins first.
		if ( PrefabCoin != null ) {
			GameObject coinPool = new GameObject("CoinPool");
			ObjectPool op = coinPool.AddComponent<ObjectPool>();
			op.ObjectPrefab = PrefabCoin;
			coinPool.transform.SetParent(goCoin.transform);
			op.PoolSize = SizePoolCoin;
			PoolCoin.Add(op);
		}
		if ( PrefabDiamond != null ) {
			GameObject diamondPool = new GameObject("DiamondPool");
			ObjectPool op = diamondPool.AddComponent<ObjectPool>();
			op.ObjectPrefab = PrefabDiamond;
			diamondPool.transform.SetParent(goCoin.transform);
			op.PoolSize = SizePoolDiamond;
			PoolCoin.Add(op);
		}
	}
	
	public void CompleteCleanLevelPools ( ) {
		// Destroying the root takes every level pool and its copies with it. The lists are then
		// cleared so no caller keeps reaching destroyed pools.
		Destroy(placeHolderObject);
		
		PoolChest.Clear();
		PoolDecoration.Clear();
		PoolEnnemy.Clear();
		PoolTree.Clear();
		PoolCoin.Clear();
	}
	
	public void QuickCleanLevelPools ( ) {
		// Chest, enemy and coin pools stay in place along with their lists. Only trees and
		// decorations are dropped, and InstantiatePoolsOverTime rebuilds them.
		PoolDecoration.Clear();
		PoolTree.Clear();
		
		// DIDN'T FIND THE WAY TO DESTROY A POOL WITHOUT DESTROYING ALL THE OBJECT IN IT
		Destroy(placeHolderObject.transform.FindChild("Tree").gameObject);
		Destroy(placeHolderObject.transform.FindChild("Decoration").gameObject);
	}
	
	public void playSlashFeedback ( Vector3 position ) {
		PoolObject po;
		ObjectPool pool = SlashFeedback;
		// The golden variant is used while the hero carries a SlashBonus component.
		if( twGameManager.GetGameManager().Hero.GetComponent<SlashBonus>( ) != null ) {
			pool = GoldenSwordSlashFeedback;
			po = GoldenSwordSlashFeedback.CallObject( position );
		} else { po = SlashFeedback.CallObject(position); }
		// Random tilt between -10 and 40 degrees around Z.
		po.transform.localEulerAngles = new Vector3(0, 0, Random.Range(-10f, 40f));
		if( po.GetComponentInChildren<Animator>() != null ) {
			// Layer -1 with normalized time 0 restarts the first state of that name from its
			// start, even on a reused copy that is still mid-animation.
			po.GetComponentInChildren<Animator>().Play("feedback_slash", -1, 0);
		}
		// The copy is handed back after one second.
		pool.ReCallObjectDelayed(po, 1);
	}

	public void InstantiatePoolsOverTime ( LevelElement le ) {
		StartCoroutine(coroutinePoolsOverTimer(le));
	}

	/// <summary>
	/// Needs placeHolderObject from an earlier InstantiatePools, since the new groups are attached
	/// to it. Each yield spreads the work over frames: one pool per frame, plus a frame between
	/// groups.
	/// </summary>
	IEnumerator coroutinePoolsOverTimer ( LevelElement le ) {
		GameObject goTree = new GameObject("Tree");
		goTree.transform.SetParent(placeHolderObject.transform);
		GameObject goDeco = new GameObject("Decoration");
		goDeco.transform.SetParent(placeHolderObject.transform);
		
		yield return null;
		
		foreach ( GameObject g in le.Trees ) {
			if ( g != null ) {
				yield return null;
				GameObject treePool = new GameObject("TreePool" + g.name);
				ObjectPool op = treePool.AddComponent<ObjectPool>();
				op.ObjectPrefab = g;
				treePool.transform.SetParent(goTree.transform);
				op.PoolSize = SizePoolTree;
				PoolTree.Add(op);
			}
		}
		yield return null;
		foreach ( GameObject g in le.Decoration ) {
			if ( g != null ) {
				yield return null;
				GameObject decoPool = new GameObject("DecorationPool" + g.name);
				ObjectPool op = decoPool.AddComponent<ObjectPool>();
				op.ObjectPrefab = g;
				decoPool.transform.SetParent(goDeco.transform);
				op.PoolSize = SizePoolDecoration;
				PoolDecoration.Add(op);
			}
		}
		yield return null;
	}
}
