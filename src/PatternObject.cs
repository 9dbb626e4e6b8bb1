using UnityEngine;
using System;

[ExecuteInEditMode]//allow to execute in the editor
public class PatternObject : MonoBehaviour {

    private bool placeHolder;
    public bool PlaceHolder
    {
        get
        {
            return placeHolder;
        }
        set// only for placeHolder
        {
            placeHolder = value;
        }
    }

    // Parent Pattern, taken from the parents if not linked
    public Pattern ParentPattern;
    // Chance to exist, in percent
    [Range(0,100)]
    public int ExistAt = 100;
    // Flip the object position in x, with the given chance
    public bool xFlipPosition;
    [Range(0, 100)]
    public int xFlipPositionAt = 50;
    // Flip the object scale in x, with the given chance
    public bool xFlipScale;
    [Range(0, 100)]
    public int xFlipScaleAt = 50;
    // set the randomize value in x, taked randomly between range
    public bool RandomizedX;
    private int patternObjectRng = -1;
    public int PatternObjectRng
    {
        get
        {
            return patternObjectRng;
        }
    }

    public float MinRandomizedX = -3;
    public float MaxRandomizedX = 3;

    public virtual void Awake()
    {
        patternObjectRng = UnityEngine.Random.Range(0, 100);

        
        if (Application.isPlaying && !placeHolder)
        {
            if (ParentPattern == null)//set parent if not provided
            {
                if (GetComponentInParent<Pattern>() != null)
                {
                    ParentPattern = GetComponentInParent<Pattern>();
                }
            }
            if (ParentPattern != null)
            {
                if (UnityEngine.Random.Range(0, 100) < ExistAt)
                {
                    gameObject.SetActive(true);
                }
                else
                {
                    gameObject.SetActive(false);
                }

                if (xFlipPosition && UnityEngine.Random.Range(0, 100) <= xFlipPositionAt)
                {
                    if (Mathf.Abs(transform.position.x) < 50f)
                    {
                        gameObject.transform.position = new Vector3(-gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z);
                    }
                }

                if (xFlipScale && UnityEngine.Random.Range(0, 100) <= xFlipScaleAt)
                {
                    if (Mathf.Abs(transform.position.x) < 50f)
                    {
                        gameObject.transform.localScale = new Vector3(-gameObject.transform.localScale.x, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
                    }
                }

                if (RandomizedX)
                {
                    gameObject.transform.position = new Vector3(transform.position.x+ UnityEngine.Random.Range(MinRandomizedX, MaxRandomizedX), gameObject.transform.position.y, gameObject.transform.position.z);
                }
            }

        }
    }

    public virtual void Update()
    {
    }
    
}
