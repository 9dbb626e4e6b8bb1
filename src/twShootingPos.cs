/*
 * Caches a unit direction from this object toward each listed shooting point once in Awake.
 * GetShootingDirection then hands those directions out one per call in a fixed order and wraps
 * back to the start. ResetParam restarts that order.
 */
using UnityEngine;
using System.Collections.Generic;

public class twShootingPos : MonoBehaviour {

    public List<Transform> lsShootingpos;
    List<Vector3> lsShootingDirection = new List<Vector3>();
    int iShootingIndex;
    public ShootingType shootType;

    /// <summary>
    /// Order in which cached directions are handed out: the middle entry 3 first, then alternating
    /// outward, 2, 4, 1, 5, 0, 6.
    /// </summary>
    private int[] bulletIndex = new int[7] { 3,2,4,1,5,0,6 };
    private int bulletcount;
    
    public enum ShootingType
    {
        iBurst = 0,
        iRuning = 1
    };

    void Awake()
    {
        lsShootingDirection.Clear();

        Vector3 dir = Vector3.zero;

        for (int i = 0, lg = lsShootingpos.Count; i < lg; i++ )
        {
            dir = lsShootingpos[i].position - transform.position;

            dir = dir.normalized;

            lsShootingDirection.Add(dir);
        }
    }

    public void SetBulletCount(int iCount)
    {
        bulletcount = iCount;

        // Caps the count at the number of cached directions.
        if(bulletcount > lsShootingDirection.Count)
        {
            bulletcount = lsShootingDirection.Count;
        }
    }

    public Vector3 GetShootingDirection()
    {
        if (iShootingIndex > bulletIndex.Length - 1)
        {
            iShootingIndex = 0;
        }

        Vector3 dir = lsShootingDirection[bulletIndex[iShootingIndex]];

        iShootingIndex++;

        return dir;
    }

    public int GetPosCount()
    {
        return lsShootingDirection.Count;
    }

    public void ResetParam()
    {
        iShootingIndex = 0;
    }
}
