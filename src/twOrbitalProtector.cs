/*
 * Item that keeps a damaging orbital circling the hero. Start spawns the orbital prefab once on a
 * hero and hands it the timer and a back-reference. While the game is playing, FixedUpdate moves
 * the orbital around the hero. The orbital destroys this item when its time is up.
 */
using UnityEngine;

public class twOrbitalProtector : twItems
{
    public GameObject OrbitalPrefab;

    twOrbitalCollider orbital;

    public float OrbitalRotationSpeed = 45f;
    public float RadiusOrbital =1.5f;
    public float TimerOrbital = 30f;
    float currentAngle;

    twGameManager gm;

    public twOrbitalProtector()
    {

    }

    void Start()
    {
        gm = twGameManager.GetGameManager();
        // Runs only on a hero-bound copy, so the template never spawns an orbital.
        if (GetComponent<twHero>() != null && orbital == null)
        {
            GameObject o = Instantiate(OrbitalPrefab);
            orbital = o.GetComponentInChildren<twOrbitalCollider>();
            o.transform.position = transform.position;
            o.transform.SetParent(transform);
            orbital.Item = this;
            orbital.OrbitalTimer = TimerOrbital;
        }
    }

    public void FixedUpdate()
    {
        if (gm.CurrentGameStatus != twGameManager.GameStatus.Playing)
            return;

        if (orbital != null)
        {
            currentAngle += OrbitalRotationSpeed * Time.fixedDeltaTime;
            // The angle grows by OrbitalRotationSpeed degrees per second. At 90 degrees with
            // radius 1.5 the orbital sits 1.5 above the hero, and at 45 degrees per second one lap
            // takes 8 seconds.
            orbital.transform.position = transform.position + new Vector3(Mathf.Cos(currentAngle * Mathf.Deg2Rad) * RadiusOrbital, Mathf.Sin(currentAngle * Mathf.Deg2Rad) * RadiusOrbital,0);
        }

    }

    public override twItems twEquip(twHero h)
    {
        if (h.GetComponent<twOrbitalProtector>() == null)
        {
            twOrbitalProtector newItem = (twOrbitalProtector)base.twEquip(h);
            newItem.OrbitalPrefab = OrbitalPrefab;
            newItem.OrbitalRotationSpeed = OrbitalRotationSpeed;
            newItem.TimerOrbital = TimerOrbital;
            newItem.RadiusOrbital = RadiusOrbital;
            return newItem;
        }
        // When a protector is already present, nothing is changed and null is returned.
        return null;
    }


}
