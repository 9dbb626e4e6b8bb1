/*
 * Bow skill item that shoots arrows while its bound timer is active. Equipping records
 * "BowEquipped" achievement progress, reuses a twBow already on the hero or creates one through
 * the base twEquip, and copies this bow's settings onto it. ResetParam also passes the bow to the
 * hero's GetBowPlus.
 */
using UnityEngine;

public class twBow : twBindSkillItem {

    [Header("Bow")]
    public ArrowCollider ArrowPrefab;
    float lastShot = 0f;
    public float FireRate = 1.5f;
    [Tooltip("Arrow ShotSpeed + ScrollingLevel.ScrollingSpeed")]
    public float ShotSpeed = 5f;
    

    protected override void Start()
    {
        base.Start();
    }
    public override twItems twEquip(twHero h)
    {
        Singleton<twAchieveManager>.Instance.setProgress("BowEquipped", 1);

        twBow tmpbow = null;
        if (h.GetComponent <twBow>() == null)
        {
            tmpbow = (twBow)base.twEquip(h);
            tmpbow.ResetParam(this);
        }
        else
        {
            tmpbow = h.GetComponent<twBow>();
            tmpbow.ResetParam(this);
        }
        return tmpbow;
    }
    public override void FixedUpdate()
    {
        base.FixedUpdate();
        if (_active && !twGameManager.GetGameManager().Hero.IsInShop && twGameManager.GetGameManager().CurrentGameStatus == twGameManager.GameStatus.Playing)
        {
            // Accumulates only in active, playing, out-of-shop steps and is not reset by EndTimer.
            // With FireRate 1.5 and a fixed step of 0.02, a shot fires every 75 steps.
            lastShot += Time.fixedDeltaTime;
            if (lastShot >= FireRate)
            {
                SoundManager.GetSoundManager().PlayBowShot();
                lastShot = 0;

                GameObject ArrowInst = GameObject.Instantiate(ArrowPrefab.gameObject);
                ArrowInst.GetComponent<ArrowCollider>().ShotSpeed = ShotSpeed;
                // Each arrow spawns one unit above the bow's object and gets this bow's ShotSpeed.
                ArrowInst.transform.position = this.transform.position + new Vector3(0, 1, 0);

            }
        }
    }
    protected override void ResetParam(twBindSkillItem oriItem)
    {
        base.ResetParam(oriItem);
        // The cast needs a twBow. Both callers pass one: twEquip passes itself, and the base Start
        // passes this same-type item.
        twBow tmp = (twBow)oriItem;
        ArrowPrefab = tmp.ArrowPrefab;
        
        BaseDuration = tmp.BaseDuration; 
        FireRate = tmp.FireRate; 
        ShotSpeed = tmp.ShotSpeed;
        twHero tmproleselected = GetComponent<twHero>();
        if(tmproleselected != null)
        {
            tmproleselected.GetBowPlus(this);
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
