/*
 * Keeps a list of killable enemies that have entered this object's 2D trigger box, each with its
 * distance to the hero, so callers can ask for the nearest target that is not yet locked.
 * StartDectect(true) enables the collider, caches the hero transform and starts a coroutine that
 * refreshes distances every 0.2 s and drops far entries. StartDectect(false) disables the collider
 * and empties the list. Trigger enter adds and sorts entries, while trigger exit and
 * OnEnemyDestoryed remove them. GetNewTarget and LockedTarget pick targets and mark them as taken.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(BoxCollider2D))]
public class EnemyDetect : MonoBehaviour {

    /// <summary>
    /// Distance in world units beyond which the coroutine drops an unlocked entry, even if the
    /// trigger never reported an exit.
    /// </summary>
    const float MAX_DISTANCE = 30f;

     [System.Serializable]
    public class AutoLockStru
    {
        public bool bLocked;
        public float fDistance;
        public Collider2D es;
    }

    /// <summary>
    /// Sorts by ascending fDistance so index 0 is the nearest; equal distances compare as 0, and
    /// List.Sort may reorder such ties.
    /// </summary>
    public class AutoLockStruCompare : IComparer<AutoLockStru>
    {
        public int Compare(AutoLockStru x, AutoLockStru y)
        {
            if (x.fDistance > y.fDistance)
            {
                return 1;
            }
            if (x.fDistance < y.fDistance)
            {
                return -1;
            }
            return 0;
        }
    }
    /// <summary>
    /// Set by Awake, so with several instances the one that woke last is returned.
    /// </summary>
    static EnemyDetect _instance;

	bool _actived;
    BoxCollider2D _selfcollider;
    public List<AutoLockStru> lsEnemyInRange = new List<AutoLockStru>();
    private AutoLockStruCompare enemycompare = new AutoLockStruCompare();
	public static EnemyDetect Instance {
		get {
			return _instance;
		}
		set {
			_instance = value;
		}
	}

	Transform transHero;
	void Awake()
	{
		_instance = this;
		_selfcollider = GetComponent<BoxCollider2D>();
	}
	/// <summary>
	/// The hero transform is fetched here because both CheckDistanceProc and OnTriggerEnter2D read
	/// it; with false, the running coroutine ends at its next _actived check.
	/// </summary>
	public void StartDectect(bool bEnable)
	{
		_actived = bEnable;
		if (_actived) {
			_selfcollider.enabled = true;
			transHero = twGameManager.GetGameManager().Hero.transform;
            StartCoroutine(CheckDistanceProc());

		}
		if (!_actived) {
			_selfcollider.enabled = false;

            lsEnemyInRange.Clear();
			transHero = null;
		}

	}
	//200ms轮训一次
	IEnumerator CheckDistanceProc()
	{
        //prevent remove in for,i should not to use foreach
		
        while (true)
        {
			//转菜单清除掉了-_-||
			if(!_actived)
			{
				break;
			}

			// An index loop is used because RemoveAt shrinks the list: after a removal the index
			// stays put, so removing index 2 of 5 leaves 4 items and index 2 (the former 3) is
			// tested next.
			int iStartIndex = 0;
            while (iStartIndex < lsEnemyInRange.Count)
            {
                // Locked entries keep their last distance, and entries whose collider is null or
                // destroyed are skipped but not removed.
                if (!lsEnemyInRange[iStartIndex].bLocked && lsEnemyInRange[iStartIndex].es != null)
                {
                    lsEnemyInRange[iStartIndex].fDistance = (transHero.transform.position - lsEnemyInRange[iStartIndex].es.transform.position).magnitude;
                    if (lsEnemyInRange[iStartIndex].fDistance > MAX_DISTANCE)
                    {
                        lsEnemyInRange.RemoveAt(iStartIndex);
                        continue;
                    }
                }
                iStartIndex++;
            }

			yield return new WaitForSeconds(0.2f);
        }

        yield return null;
	}
    
    
	void OnTriggerEnter2D(Collider2D col)
	{
		// Only colliders carrying a Killable Ennemy are tracked; a collider that enters twice gets
		// two entries.
		if (_actived && col.GetComponent<Ennemy> () && col.GetComponent<Ennemy> ().Killable){
                AutoLockStru als = new AutoLockStru();
                als.bLocked = false;
                als.es = col;
                als.fDistance = (transHero.transform.position - als.es.transform.position).magnitude;
                lsEnemyInRange.Add(als);
                
            //每次插入时排序
            lsEnemyInRange.Sort(enemycompare);
		}
	}
	void OnTriggerExit2D(Collider2D col)
	{
		if (_actived && col.GetComponent<Ennemy> ()  && col.GetComponent<Ennemy> ().Killable) {
            RemoveEnemy(col);
		}	
	}

    void RemoveEnemy(Collider2D col)
    {
        // The bound is taken once, which holds because the method returns right after its one
        // RemoveAt, so only the first matching entry goes.
        for (int i = lsEnemyInRange.Count, j = 0; j < i; j++)
        {
            if (lsEnemyInRange[j].es == col)
            {
                
                lsEnemyInRange.RemoveAt(j);
                return;
            }
        }
    }
    /// <summary>
    /// Removal entry point for other code; it does nothing while detection is off.
    /// </summary>
    public void OnEnemyDestoryed(Collider2D col)
    {
        if (_actived)
        {
            RemoveEnemy(col);
        }
    }
    /// <summary>
    /// Sorting again is needed because the coroutine changes distances without reordering; the
    /// result is null when the list is empty or every entry is locked or null.
    /// </summary>
    public Collider2D GetNewTarget()
	{
        int i = lsEnemyInRange.Count;

        ///在获取转中心的最小距离目标
        ///
        lsEnemyInRange.Sort(enemycompare);
        for (int j = 0; j < i; j++)
        {
            if (!lsEnemyInRange[j].bLocked && lsEnemyInRange[j].es != null)
            {
                return lsEnemyInRange[j].es;
            }
        }
        return null;
	}

    /// <summary>
    /// Marks every matching entry, not only the first; nothing here clears bLocked again.
    /// </summary>
    public void LockedTarget(Collider2D col)
    {
        for (int i = lsEnemyInRange.Count, j = 0; j < i; j++)
        {
            if (lsEnemyInRange[j].es == col)
            {

                lsEnemyInRange[j].bLocked = true;
            
            }
        }
        
    }
}
