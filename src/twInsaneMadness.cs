/*
 * Timed bind-skill item whose equip step keeps a single copy on the hero. A fresh component is
 * added only when the hero has none; otherwise the existing one is reset from the template being
 * equipped. Each ResetParam reports to the hero through GetInsaneMadnessPlus. While the game is
 * playing, FixedUpdate raises a blink flag near the end of the duration.
 */
using UnityEngine;

/// <summary>
/// For insane madness item
/// </summary>
public class twInsaneMadness : twBindSkillItem
{
    private bool blinkStarted = false;

    public twInsaneMadness()
    {
    
    }

    protected override void Start()
    {
        base.Start();
    }

    public override twItems twEquip(twHero h)
    {
        twInsaneMadness rt = null;

        //没有竟无尽的狂热节点则添加
        if (h.GetComponent<twInsaneMadness>() == null)
        {
            rt = (twInsaneMadness)base.twEquip(h);
            rt.ResetParam(this);
        }
        else
        {
            rt = h.GetComponent<twInsaneMadness>();
            rt.ResetParam(this);
        }

        return rt;
    }

    public override void FixedUpdate()
    {
        base.FixedUpdate();
        //状态闪烁
        if (!blinkStarted && currentHero != null && twGameManager.GetGameManager().CurrentGameStatus==twGameManager.GameStatus.Playing)
        {
            // Example with BaseDuration 10: the flag is set once currentDuration exceeds 7.5.
            // After that the whole check is skipped.
            if (currentDuration + 2.5f > BaseDuration)
            {
                blinkStarted = true;
            }
        }
    }

    protected override void ResetParam(twBindSkillItem oriItem)
    {
        base.ResetParam(oriItem);

        twHero h = GetComponent<twHero>();
        if (h != null)
        {
            h.GetInsaneMadnessPlus(this);
        }

    }
    protected override void StartTimer()
    {
        base.StartTimer();
    }

    protected override void EndTimer()
    {
        base.EndTimer();
    }
}
