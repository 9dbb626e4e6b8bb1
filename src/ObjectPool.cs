/*
 * Keeps a list of inactive copies of one prefab and hands them out instead of creating new ones.
 * Start fills the list up to PoolSize. A CallObject overload takes the first free copy, or grows
 * the pool by one when none is free, then places it and marks it in use. ReCallObject undoes this:
 * it stops animations, parks the copy out of sight under the pool, restores its rotation and hides
 * it. The pool and its copies point at each other through ParentPool, and the pool's OnDestroy
 * clears those links.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObjectPool : MonoBehaviour {

	public GameObject ObjectPrefab;
	public int PoolSize = 5;
	public List<PoolObject> Objects = new List<PoolObject>();

	private bool started;
	
	/// <summary>
	/// Parking position for idle copies, far from anything in play.
	/// </summary>
	private Vector3 outOfBound = new Vector3(-999,-999,-999);

	public void Start () {
		// DontDestroyOnLoad only acts on root objects, so the pool keeps either itself or its root
		// parent across scene loads.
		if ( transform.parent == null ) {
			DontDestroyOnLoad(gameObject);
		}
		if ( transform.parent != null && transform.parent.transform.parent == null ) {
			DontDestroyOnLoad(transform.parent.gameObject);
		}
		// PoolSize is read here rather than when the component is added, so a size set right after
		// AddComponent is honoured. While started is false, InstantiateObject does not rewrite
		// PoolSize during this fill.
		for ( int i = 0; i < PoolSize; i++ ) {
			InstantiateObject();
		}
		started = true;
	}

	public PoolObject CallObject ( Vector3 pos ) {
		PoolObject po = SearchFreeObject();
		po.transform.position = pos;
		po.transform.localScale = Vector3.one;
		return po;
	}

	public PoolObject CallObject ( Transform trans ) {
		PoolObject po = SearchFreeObject();
		po.transform.position = trans.position;
		po.transform.localScale = Vector3.one;
		// worldPositionStays is true, so the copy keeps its world position at the target while
		// becoming its child.
		po.transform.SetParent(trans, true);
		return po;
	}

	public PoolObject CallObject ( Transform trans, Vector3 offset ) {
		PoolObject po = SearchFreeObject();
		po.transform.position = trans.position + offset;
		po.transform.localScale = Vector3.one;
		po.transform.SetParent(trans, true);
		return po;
	}

	private PoolObject SearchFreeObject () {
		PoolObject po = null;
		// Takes the first copy that is neither destroyed nor in use, scanning the list in order.
		foreach ( PoolObject p in Objects ) {
			if ( p != null && !p.inUse ) {
				po = p;
				p.inUse = true;
				break;
			}
		}
		// When every copy is busy, the pool grows by one, and because started is true PoolSize
		// follows Objects.Count: 5 becomes 6.
		if ( po == null ) {
			po = InstantiateObject();
			po.inUse = true;
		}
		
		if ( !po.gameObject.activeSelf ) {
			po.gameObject.SetActive(true);
		}
		
		// Coins are reset on each hand-out as well as when they are created.
		Coin c = po.GetComponent<Coin>();
		if ( c != null ) {
			c.ResetPoolObject();
		}
		
		return po;
	}

	// REFORMATTING VALUES SO THEY FIT THE POOL OBJECT START VALUES
	public void ReCallObject ( PoolObject poolObject ) {
		// Destroyed copies show up as null entries in Objects and are dropped before the recall.
		CheckBadCopy();
		
		if ( poolObject != null && this != null ) {
			poolObject.StopAnimation();
			poolObject.inUse = false;
			poolObject.transform.localScale = Vector3.one;
			poolObject.transform.SetParent(transform);
			poolObject.transform.position = outOfBound;
			poolObject.ResetRot();
			poolObject.gameObject.SetActive(false);
		}
	}
	
	public void ReCallObjectDelayed ( PoolObject poolObject, float delayTime ) {
		StartCoroutine(ReCallCoroutine(poolObject, delayTime));
	}
	
	IEnumerator ReCallCoroutine ( PoolObject poolObject, float delayTime ) {
		// The copy may have been destroyed during the wait, hence the null check.
		yield return new WaitForSeconds(delayTime);
		if ( poolObject != null ) {
			poolObject.transform.SetParent(transform);
			ReCallObject(poolObject);
		}
	}
	
	// RARE DEBUG CAUSE
	private void CheckBadCopy () {
		if ( Objects.Contains( null ) ) {
			List<PoolObject> goodObj = new List<PoolObject>();
			foreach ( PoolObject po in Objects ) {
				if ( po != null ) {
					goodObj.Add(po);
				}
			}
			Objects = goodObj;
			// For example, 5 entries with one destroyed leave 4 entries and PoolSize 4.
			PoolSize = Objects.Count;
		}
	}

	private PoolObject InstantiateObject () {
		if ( ObjectPrefab != null ) {
			GameObject go = (GameObject)Instantiate(ObjectPrefab);
			// Prefabs without a PoolObject get one, so every copy can be recalled and knows its
			// pool.
			if ( go.GetComponent<PoolObject>() == null ) {
				go.AddComponent<PoolObject>();
			}
			PoolObject po = go.GetComponent<PoolObject>();
			po.ParentPool = this;
			Objects.Add(po);
			if ( started ) { 
				PoolSize = Objects.Count;
			}
			po.inUse = false;
			po.transform.position = outOfBound;
			po.transform.SetParent(transform, true);
			po.gameObject.SetActive(false);
			
			// REMOVE DORLAFEN COMPONENTS
			PatternObject patternObj = po.GetComponent<PatternObject>();
			PlaceHolder placeHolder = ( PlaceHolder )po.GetComponent("PlaceHolder");
			Coin c = ( Coin )po.GetComponent("Coin");
			// These components are removed from the new copy only; the prefab keeps them.
			if ( patternObj != null ) {
				Destroy(patternObj);
			}
			if ( placeHolder != null ) {
				Destroy(placeHolder);
			}
			if ( c != null ) {
				c.ResetPoolObject();
			}
			
			return po;
		}
		Debug.LogWarning("ObjectPool.InstantiateObject - No Prefab defined !");
		return null;
	}
	
	// THE TRAP : ONCE A POOL IS DESTROYED, ALL THE POOL OBJECTS MUST BE DESTROYED TOO !
	public void OnDestroy () {
		// With ParentPool cleared, a copy destroyed afterwards takes the Destroy branch of
		// RecallSelf instead of recalling into this pool.
		foreach ( PoolObject po in Objects ) {
			if ( po != null ) {
				po.ParentPool = null;
			}
		}
	}
	
}
