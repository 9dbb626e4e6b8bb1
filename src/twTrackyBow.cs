/*
 * Equips a homing bow on the hero and fires pooled arrows on a timer. twEquip reuses a bow that is
 * already on the hero or creates a new one. It then copies settings from this template through
 * ResetParam, which rebuilds a pool of fifteen arrows. FixedUpdate fires one arrow every FireRate
 * seconds while the bow is active, the hero is outside the shop and the game is Playing.
 */
using UnityEngine;
using System.Collections.Generic;

public class twTrackyBow : twBindSkillItem
{
    const int INIT_ARROW_COUNT = 15;

    [Header("TrackyBow")]
    public twTrackyArrowCollider ArrowPrefab;

    private float lastShot;

    public float FireRate = 1.5f;
    [Tooltip("Arrow ShotSpeed + ScrollingLevel.ScrollingSpeed")]
    public float ShotSpeed = 5.0f;
    public float fAttackRotateSpeed = 90.0f;
    List<twTrackyArrowCollider> lsArrows = new List<twTrackyArrowCollider>();

    protected override void Start()
    {
        base.Start();

    }

    public override twItems twEquip(twHero h)
    {

        Singleton<twAchieveManager>.Instance.setProgress("BowEquipped", 1f);

        twTrackyBow bow = null;
        if (h.GetComponent<twTrackyBow>() == null)
        {
            // Both paths copy settings from this template item into the bow that lives on the
            // hero.
            bow = (twTrackyBow)base.twEquip(h);
            bow.ResetParam(this);
        }
        else
        {
            bow = h.GetComponent<twTrackyBow>();
            bow.ResetParam(this);
        }

        // Enemy detection supplies the targets that each arrow asks for in StartShoot.
        EnemyDetect.Instance.StartDectect(true);

        return bow;
    }


    public override void FixedUpdate()
    {
        base.FixedUpdate();

        if (_active && !twGameManager.GetGameManager().Hero.IsInShop && twGameManager.GetGameManager().CurrentGameStatus == twGameManager.GameStatus.Playing)
        {

            lastShot += Time.fixedDeltaTime;

            // lastShot is set back to 0, not reduced by FireRate, so any overshoot past FireRate
            // is dropped and each shot lands on the first physics step at or after the interval.
            if (lastShot >= FireRate)
            {
     
                SoundManager.GetSoundManager().PlayBowShot();
                lastShot = 0;

                twTrackyArrowCollider k = this.GetUnusedArrow();
                k.ShotSpeed = ShotSpeed;
                // Spawns the arrow one unit above the bow.
                k.transform.position = transform.position + new Vector3(0f, 1f, 0f);
                k.gameObject.SetActive(true);
                k.StartShoot();
            }
        }
    }

    protected override void ResetParam(twBindSkillItem oriItem)
    {
        base.ResetParam(oriItem);
        twTrackyBow tbItem = (twTrackyBow)oriItem;

        ArrowPrefab = tbItem.ArrowPrefab;
        BaseDuration = tbItem.BaseDuration;
        FireRate = tbItem.FireRate;
        ShotSpeed = tbItem.ShotSpeed;

        twHero _hero = GetComponent<twHero>();
        if (_hero != null)
        {
            _hero.GetTrackyBowPlus(this);
        }

        // Rebuilding the pool on every equip also destroys any arrows still in flight from the
        // previous pool.
        for (int i = 0; i < lsArrows.Count; i++)
        {
            if (lsArrows[i] != null)
                Destroy(lsArrows[i].gameObject);
        }
        lsArrows.Clear();
        int iMaxCount = INIT_ARROW_COUNT;
        for (int i = 0; i < iMaxCount; i++)
        {
            twTrackyArrowCollider k = Instantiate(ArrowPrefab);
            k.gameObject.SetActive(false);
            k.bUsed = false;
            k.transform.localPosition = Vector3.zero;
            k.transform.localRotation = Quaternion.identity;
            lsArrows.Add(k);
        }
    }
    
    /// <summary>
    /// Returns the first arrow that is both unused and inactive, or null when every pooled arrow is
    /// in use.
    /// </summary>
    private twTrackyArrowCollider GetUnusedArrow()
    {
        int iMaxCount = lsArrows.Count;
        for (int i = 0; i < iMaxCount; i++)
        {
            if (lsArrows[i].bUsed == false && lsArrows[i].gameObject.activeSelf == false)
            {
                return lsArrows[i];
            }
        }

        return null;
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
