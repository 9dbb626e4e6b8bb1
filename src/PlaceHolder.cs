/*
 * Swaps a marker object for a pooled object of its category at Start, then destroys the marker.
 * Category picks the pool list, and Type picks the entry in it, or a random entry when RandomType
 * is set. The pooled object takes the marker's position and parent, and either BaseScale or its
 * own reset scale. Enemies then refresh their difficulty, and coins their value.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class PlaceHolder : MonoBehaviour {

    public enum PlaceHolderType
    {
        Tree,
        Ennemy,
        Decoration,
        Chest,
        Coin

    }

    public PlaceHolderType Category;
    public bool RandomType;
    public int Type;
    public bool OverrideOrderInLayer;
    public int OrderInLayer;
    public bool BaseScaleDefined;
    /// <summary>
    /// Used as the scale for trees and decorations; when BaseScaleDefined is off, Start overwrites
    /// it with the marker's own scale.
    /// </summary>
    public Vector3 BaseScale = Vector3.one;

    [HideInInspector]
    public bool cleaned = false;

    private void Start()
    {
        if (!BaseScaleDefined)
        {
            BaseScale = transform.localScale;
        }
        InstantiateObject();
    }

    public void InstantiateObject()
    {
        PoolObject p = null;
        List<ObjectPool> pool = null;
        switch (Category)
        {
            case PlaceHolderType.Tree:
                pool = PoolManager.GetPoolManager().PoolTree;
                break;
            case PlaceHolderType.Ennemy:
                pool = PoolManager.GetPoolManager().PoolEnnemy;
                break;
            case PlaceHolderType.Chest:
                pool = PoolManager.GetPoolManager().PoolChest;
                break;
            case PlaceHolderType.Decoration:
                pool = PoolManager.GetPoolManager().PoolDecoration;
                break;
            case PlaceHolderType.Coin:
                pool = PoolManager.GetPoolManager().PoolCoin;
                break;
            default:
                break;

        }


        if(RandomType)
        {
            // The integer Range excludes its maximum, so with three pools Type becomes 0, 1 or 2.
            Type = UnityEngine.Random.Range(0, pool.Count);
        }

        // A negative or too large Type leaves p null, which leads to the warning below.
        if (Type > -1 && pool.Count>Type)
        {
            p = pool[Type].CallObject(transform.position);
        }
        if(p != null)
        {

            p.transform.position = transform.position;
            if(Category != PlaceHolderType.Ennemy && Category != PlaceHolderType.Chest && Category != PlaceHolderType.Coin)
                p.transform.localScale = BaseScale;
            else
            {
                p.ResetScale();
            }
            // Putting the object under the marker's parent keeps it alive once the marker is
            // destroyed; passing true keeps its world position.
            p.transform.SetParent(transform.parent,true);

                SpriteRenderer spriteRenderer = p.GetComponentInChildren<SpriteRenderer>();
            
            if(spriteRenderer!= null)
            {
                if(OverrideOrderInLayer)
                {
                    spriteRenderer.sortingOrder = OrderInLayer;
                }
            }
            


            if(Category == PlaceHolderType.Ennemy)
            {
                p.GetComponentInChildren<Ennemy>().UpdateDifficulty();
                p.GetComponentInChildren<Ennemy>().applyVariation();
            }
            else if (Category == PlaceHolderType.Coin)
            {
                p.GetComponent<Coin>().UpdateCoinValue();
            }

        }
        else
        {
            Debug.LogWarning("PlaceHolder.InstantiateObject - PoolObject is null. "+Category);
        }

        // The marker is destroyed whether or not an object was placed.
        Destroy(gameObject);
    }



}
