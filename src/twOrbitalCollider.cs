/*
 * Orbiting hitbox spawned by twOrbitalProtector. It hits any killable enemy or weakpoint it enters
 * and shows pooled hit feedback. After OrbitalTimer seconds of play it removes its protector from
 * the hero's inventory, destroys that component and destroys itself.
 */
using UnityEngine;

public class twOrbitalCollider : MonoBehaviour
{
        public twOrbitalProtector Item
    {
        // Write-only link back to the owning protector, set when the orbital is spawned.
        set {this.item = value; }
    }
    private float currentTimer;
    private twOrbitalProtector item;

    public float OrbitalTimer = 20f;

    public twOrbitalCollider()
    {

    }

    public void FixedUpdate()
    {
        if (twGameManager.GetGameManager().CurrentGameStatus == twGameManager.GameStatus.Playing)
        {
            // Time accrues only while status is Playing, so pauses do not shorten the orbital's
            // life.
            currentTimer += Time.fixedDeltaTime;
            if (currentTimer >= OrbitalTimer)
            {
                twGameManager.GetGameManager().Hero.twInventory.Remove(this.item);
                Destroy(this.item);
                Destroy(gameObject);
            }
        }
    }

    public void OnTriggerEnter2D(Collider2D col)
    {
        if (col.GetComponent<Ennemy>() != null && col.GetComponent<Ennemy>().Killable)
        {
            col.GetComponent<Ennemy>().EnnemyHit(true, true);
            PoolObject fb = PoolManager.GetPoolManager().FeedbackHitNoPJ.CallObject(col.transform.position);
            fb.PlayAnimation("Feedback Hit - NoPJ");
            PoolManager.GetPoolManager().FeedbackHitNoPJ.ReCallObjectDelayed(fb,1);
        }
        else if (col.GetComponent<Weakpoint>() != null)
        {
            PoolObject fb = PoolManager.GetPoolManager().FeedbackHitNoPJ.CallObject(col.transform.position);
            fb.PlayAnimation("Feedback Hit - NoPJ");
            PoolManager.GetPoolManager().FeedbackHitNoPJ.ReCallObjectDelayed(fb,1f);
            // Weakpoint hits skip the Killable check that is applied to enemies.
            col.GetComponent<Weakpoint>().Ennemy.EnnemyHit(true, true);
        }
    }
}
