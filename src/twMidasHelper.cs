/*
 * Trigger zone that turns enemies into loot. Start gives it a box trigger and a kinematic body,
 * FixedUpdate pins it to x = 0, and every enemy or weakpoint touching it goes through TurnEnnemy.
 * Each turn spawns a random crystal, diamond or soul stone, hits the enemy, shows feedback and
 * updates the HUD counter for MidasItem. After EnnemyCount turns, the helper ends the item's
 * count, removes god Midas from the hero and destroys itself. OnDestroy tells MidasItem and the
 * hero that it is gone, whatever caused the destruction.
 */
using UnityEngine;

public class twMidasHelper : MonoBehaviour
{
    int currentEnnemyCount;
    bool countReached;
    public GameObject CrystalPrefab;
    public GameObject DiamondPrefab;
    public GameObject SoulStonePrefab;
    public GameObject FeedbackMidasHelperPrefab;

    public twGodMidas MidasItem;

    public float Radius = 5f;
    public int EnnemyCount = 5;
    [Range(0f,1f)]
    public float CrystalPercent = .7f;
    [Range(0f,1f)]
    public float DiamondPercent = .2f;

    void Start ()
    {
        BoxCollider2D bc = gameObject.AddComponent<BoxCollider2D>();
        // With Radius 5 the box is 18 by 7 and its centre sits 0.5 above the object, so it spans
        // from 3 below to 4 above.
        bc.size = new Vector2 (20f-2f,Radius+2f);
        bc.offset = new Vector2 (0,Radius/2f -2f);
        bc.isTrigger = true;

        Rigidbody2D rg = gameObject.AddComponent<Rigidbody2D>();
        // Unity raises 2D trigger events only when one side has a Rigidbody2D. Kinematic keeps
        // physics from moving the helper.
        rg.isKinematic = true;

        if(FeedbackMidasHelperPrefab!=null)
        {
            GameObject feedback = Instantiate(FeedbackMidasHelperPrefab);
            feedback.transform.position = transform.position + new Vector3 (0,Radius,0);
            feedback.transform.SetParent(transform);
        }
    }

    public void FixedUpdate()
    {
        transform.position = new Vector3 (0,transform.position.y,0);
    }

    public void OnTriggerEnter2D(Collider2D col)
    {
        if (col.GetComponentInChildren<Ennemy>() != null && col.GetComponentInChildren<Ennemy>().Killable)
		{
            TurnEnnemy(col.GetComponentInChildren<Ennemy>());
		}
		else if (col.GetComponent<Weakpoint> ()!=null) {
            TurnEnnemy(col.GetComponent<Weakpoint>().Ennemy);
		}
    }

    /// <summary>
    /// Runs on every physics step of contact, and each call that reaches TurnEnnemy counts toward
    /// EnnemyCount.
    /// </summary>
    public void OnTriggerStay2D(Collider2D col)
    {
        if (col.GetComponentInChildren<Ennemy>() != null && col.GetComponentInChildren<Ennemy>().Killable)
		{
            TurnEnnemy(col.GetComponentInChildren<Ennemy>());
		}
		else if (col.GetComponent<Weakpoint> ()!=null) {
            TurnEnnemy(col.GetComponent<Weakpoint>().Ennemy);
		}
    }

    private void TurnEnnemy(Ennemy e)
    {
        if (countReached)
            return;
        float chance = Random.Range(0f,1f);
        GameObject loot=null;
        // With the defaults 0.7 and 0.2, a roll of 0.65 gives a crystal, 0.85 gives a diamond and
        // 0.95 gives a soul stone.
        if (chance <= CrystalPercent)
        {
            loot = Instantiate(CrystalPrefab);
        }
        else if (chance <= CrystalPercent + DiamondPercent)
        {
            loot = Instantiate(DiamondPrefab);
        }
        else
        {
            loot = Instantiate(SoulStonePrefab);
        }

        loot.transform.position = e.transform.position;
        // Loot is parented to the enemy's pattern, else to the hero's current pattern, else left
        // at the scene root.
        if(e.GetComponentInParent<Pattern>()!=null)
            loot.transform.SetParent(e.GetComponentInParent<Pattern>().transform);
        else if(twGameManager.GetGameManager().Hero.CurrentPattern!=null)
            loot.transform.SetParent(twGameManager.GetGameManager().Hero.CurrentPattern.transform);
        

        PoolObject feedbackWand = PoolManager.GetPoolManager().FeedbackMidasWand.CallObject(e.transform.position);
        PoolManager.GetPoolManager().FeedbackMidasWand.ReCallObjectDelayed(feedbackWand,1.5f);

        e.EnnemyHit(false, true);

        PoolObject feedback = PoolManager.GetPoolManager().FeedbackMidas.CallObject(twGameManager.GetGameManager().Hero.transform);
        feedback.GetComponent<Animator>().Play("Midas_new");
        PoolManager.GetPoolManager().FeedbackMidas.ReCallObjectDelayed(feedback,1.5f);
        currentEnnemyCount++;
        // Shows the turns still remaining: with EnnemyCount 5, the text after the third turn is
        // "2".
        Singleton<twUIManager>.Instance.InGameHud.UpdateItemText(MidasItem,(EnnemyCount-currentEnnemyCount).ToString());
        if(currentEnnemyCount>=EnnemyCount)
        {
            countReached = true;
            MidasItem.EndCount();
            twGameManager.GetGameManager().Hero.RemoveGodMidas();

            Destroy(gameObject);
        }

        SoundManager.GetSoundManager().PlayGodMidasTransform();
    }

    public void OnDestroy()
    {
        MidasItem.RemoveMidasHelper();
        if (twGameManager.GetGameManager().Hero != null)
        {
            twGameManager.GetGameManager().Hero.RemoveGodMidas();
        }
    }
}
