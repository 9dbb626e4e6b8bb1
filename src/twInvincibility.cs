/*
 * Timed bind-skill item that grants invincibility. Equipping reuses an existing component on the
 * hero or adds one, and ResetParam passes it to the hero via GetInvincibilityPlus. Starting the
 * timer plays the on sound and spawns the hero's bubble before the base logic runs. Ending it
 * plays the off sound and removes the bubble.
 */
using UnityEngine;

public class twInvincibility : twBindSkillItem
{
    public twInvincibility()
    {}

	public void Start()
	{
		base.Start ();
	}

    public override twItems twEquip(twHero h)
    {
        // Achievement progress is set on every equip call, including re-equips onto an existing
        // component.
        Singleton<twAchieveManager>.Instance.setProgress("InvincibilityEquipped",1f);
        twInvincibility rt = null;

        //没有无敌时添加
        if (h.GetComponent<twInvincibility>() == null)
        {
            rt = (twInvincibility)base.twEquip(h);
            rt.ResetParam(this);
        }
        else
        {
            rt = h.GetComponent<twInvincibility>();
            rt.ResetParam(this);
        }

        return rt;
    }

    protected override void ResetParam(twBindSkillItem oriItem)
    {
        base.ResetParam(oriItem);

        twHero h = GetComponent<twHero>();
        if (h != null)
        {
            h.GetInvincibilityPlus(this);
        }
    }

    protected override void StartTimer()
    {
        SoundManager.GetSoundManager().PlayInvincibilityOn();
        GetComponent<twHero>().SpawnInvincibilityBubble();
        base.StartTimer();
    }

    protected override void EndTimer()
    {
        SoundManager.GetSoundManager().PlayInvincibilityOff();
        GetComponent<twHero>().RemoveInvincibilityBubble();
        base.EndTimer();
    }
}
