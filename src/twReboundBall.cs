/*
 * Timed bind-skill item that launches bouncing balls. Equipping reuses or adds the hero's
 * component, and ResetParam copies speed, count and prefab from the template before notifying the
 * hero. When the timer starts, UseItem spawns BallCount balls at the main camera and tracks them
 * in balls. When it ends, all tracked balls are destroyed and the list is emptied.
 */
using UnityEngine;
using System.Collections.Generic;

public class twReboundBall : twBindSkillItem
{
    [Header("ReboundBall")]
    public float BallSpeed;
    public twReboundCollider ReboundBallPrefab;
    public int BallCount = 1;

    private List<twReboundCollider> balls = new List<twReboundCollider>();

    public twReboundBall()
    {

    }

    protected override void Start()
    {
        base.Start();
    }

    //Boucle magique
    public void UseItem()
    {
        // Only a hero-bound copy spawns balls, and each ball gets the speed and a link back to
        // this item.
        if (GetComponent<twHero>() != null)
        {
            Debug.Log("ReboundBall.useItem - ballCount " + BallCount);
            for (int i = 0; i < BallCount; i++)
            {
                twReboundCollider rebound = Instantiate(ReboundBallPrefab);
                rebound.transform.position = Camera.main.transform.position;
                rebound.BallSpeed = BallSpeed;
                rebound.Item = this;
                balls.Add(rebound);
            }
        }
    }


    public override twItems twEquip(twHero h)
    {
        twReboundBall rt = null;

        //没有弹球节点则添加
        if (h.GetComponent<twReboundBall>() == null)
        {
            rt = (twReboundBall)base.twEquip(h);
            rt.ResetParam(this);
        }
        else
        {
            rt = h.GetComponent<twReboundBall>();
            rt.ResetParam(this);
        }

        return rt;
    }


    //Used to amese a current item onto the current equiped item
    protected override void ResetParam(twBindSkillItem oriItem)
    {
        //Call Parent
        base.ResetParam(oriItem);

        // The cast assumes the template passed in is itself a twReboundBall.
        twReboundBall tp = (twReboundBall)oriItem;

        // Set params
        BallSpeed = tp.BallSpeed;
        BallCount = tp.BallCount;
        ReboundBallPrefab = tp.ReboundBallPrefab;

        twHero h = GetComponent<twHero>();
        if (h != null)
        {
            h.GetReboundBallPlus(this);
        }
    }

    protected override void StartTimer()
    {
        UseItem();
        base.StartTimer();
    }

    protected override void EndTimer()
    {
        // Clearing the list after destruction lets the next StartTimer begin with an empty list.
        foreach (twReboundCollider rebound in balls)
        {
            Destroy(rebound.gameObject);
        }
        balls.Clear();
        base.EndTimer();
    }

}
