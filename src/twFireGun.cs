/*
 * An equipable skill that, while it is active, the hero is not in the shop and the game is
 * Playing, fires bursts of ShootingCount bullets every FireRate seconds. The directions come from
 * a twShootingPos child. twEquip adds the component to the hero or reuses the one already there.
 * ResetParam then copies the settings and rebuilds a pool of inactive bullets, and InitShootingPos
 * creates the shooting position once. FixedUpdate accumulates time and starts the ShootingProc
 * coroutine, which fires from the pool and restarts the timer after a short wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class twFireGun : twBindSkillItem {

	[Header("FireGun")]
    /// the bullet to instantiate when shooting
    public twBulletCollider BulletPrefab;
    /// the firing rate of the gun
    public float FireRate = 1.5f;
    /// how many bullets are emitted when firing
    public int ShootingCount = 1;
    [Tooltip("Fire ShotSpeed + ScrollingLevel.ScrollingSpeed")]
    public float ShotSpeed = 5.0f;

    // the time since the last shot
    private float lastShot;
	/// <summary>
	/// Wait after a burst before the timer restarts, so bursts are spaced about FireRate + 0.05
	/// seconds apart.
	/// </summary>
	private const float shooting_timedelta = 0.05f;

	[Header("发射位置")]
	public twShootingPos ShootingPosPrefab;
	private twShootingPos _shootingpos;
	/// <summary>
	/// Keeps FixedUpdate from starting a second burst while one is still waiting to finish.
	/// </summary>
	private bool InShootingProc = false;
	// Use this for initialization
	protected override void Start () {
		base.Start ();
	}

    private List<twBulletCollider> lsBullets = new List<twBulletCollider>();

    /// <summary>
    /// An existing gun on the hero is reused and refreshed, so a second pickup updates its settings
    /// instead of adding another component.
    /// </summary>
    public override twItems twEquip(twHero h)
	{
        twFireGun inv = null;
        if (h.GetComponent<twFireGun>() == null)
        {
            inv = (twFireGun) base.twEquip(h);
            inv.ResetParam(this);
			InitShootingPos (inv);
        }
		else
        {
			inv = h.GetComponent<twFireGun>();
            inv.ResetParam(this);
			InitShootingPos (inv);
		}

        return inv;
    }

    private void InitShootingPos(twFireGun inv)
    {
		// The shooting position is only created when the gun has none yet, so re-equipping keeps
		// the existing one.
		if (ShootingPosPrefab != null && inv != null && inv._shootingpos == null) {
			inv._shootingpos = (twShootingPos)GameObject.Instantiate (ShootingPosPrefab);
			inv._shootingpos.transform.parent = inv.transform;
			inv._shootingpos.transform.localPosition = Vector3.zero;
            inv._shootingpos.transform.localRotation = Quaternion.Euler(Vector3.zero);

            inv._shootingpos.SetBulletCount(inv.ShootingCount);
		}
    }

	public override void FixedUpdate () 
	{
        base.FixedUpdate ();
        //if powerup is not active or player is in shop, exit
        if (_active && twGameManager.GetGameManager().Hero.IsInShop == false && twGameManager.GetGameManager().CurrentGameStatus == twGameManager.GameStatus.Playing) 
		{
			lastShot += Time.fixedDeltaTime;

			if(lastShot >= FireRate && !InShootingProc)
			{
				SoundManager.GetSoundManager().PlayGunfire();
				StartCoroutine(ShootingProc());
			}
		}
	}

	IEnumerator ShootingProc()
	{
		InShootingProc = true;
		int iCount = ShootingCount;
		Vector3 vtInitPos = Vector3.zero;
		for (int i = 0; i < iCount; i++) 
		{
			twBulletCollider bullet = GetUnusedBullet ();

			bullet.vtDirection = _shootingpos.GetShootingDirection();
			bullet.ShotSpeed = ShotSpeed;

			// Each bullet spawns one unit along its direction from the gun.
			vtInitPos = bullet.vtDirection * 1.0f;
			bullet.transform.position = transform.position + vtInitPos;
			bullet.gameObject.SetActive(true);
			bullet.StartFire ();
		}

		yield return new WaitForSeconds (shooting_timedelta);
		InShootingProc = false;
		lastShot = 0;
		// The shooting position is reset after every burst, before the next directions are read.
		_shootingpos.ResetParam ();
		yield return null;
	}

    protected override void ResetParam(twBindSkillItem oriItem)
    {
        base.ResetParam(oriItem);
        twFireGun realItm = (twFireGun)oriItem;
		BulletPrefab = realItm.BulletPrefab;
        BaseDuration = realItm.BaseDuration;
        BaseCoolDown = realItm.BaseCoolDown;
        FireRate = realItm.FireRate;
        ShotSpeed = realItm.ShotSpeed;

        twHero h = this.GetComponent<twHero>();
        if (h != null)
        {
            h.GetFireGunPlus(this);
        }

        // The old pool is destroyed before a new one is built, so repeated equips don't pile up
        // bullets.
        for (int i = 0; i < lsBullets.Count; i++)
        {
            if (lsBullets[i] != null)
            {
                Destroy(lsBullets[i].gameObject);
            }
        }
        lsBullets.Clear();
        // The pool holds four bullets per shot in a burst, e.g. 4 when ShootingCount is 1.
        int MaxBullets = ShootingCount *4;
        for (int i=0;i< MaxBullets; i++)
        {
            twBulletCollider b = (twBulletCollider)Instantiate(BulletPrefab);
            b.gameObject.SetActive(false);
			b.bUsed = false;
            b.transform.localPosition = Vector3.zero;
            b.transform.localRotation = Quaternion.identity;
            lsBullets.Add(b);
        }
    }

    /// <summary>
    /// Returns the first pooled bullet that is neither flagged as used nor active, or null when
    /// none is free.
    /// </summary>
    private twBulletCollider GetUnusedBullet()
    {
        for(int i = 0; i < lsBullets.Count; i++)
        {
			if (!lsBullets[i].bUsed && !lsBullets[i].gameObject.activeSelf)
            {
                return lsBullets[i];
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
