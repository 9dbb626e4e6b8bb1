/*
 * Gauge item that acts on each burst. It either adds EnnemyTurnedCount to the MidasHelper child
 * already present, or creates one set up with radius, count, coin-bag prefab and feedback prefab.
 * When the new helper is on the hero, it also removes and respawns the hero's God Midas. The
 * helper child is destroyed along with this component.
 */
using UnityEngine;

public class GodMidas : JaugeItem
{
	
	public GameObject CoinBagPrefab;

    public GameObject FeedbackMidasHelperPrefab;

    /// <summary>
    /// Set when this item creates a helper; OnDestroy uses it to destroy the helper object.
    /// </summary>
    private MidasHelper helper;

	[Header("God Midas")]

    [Tooltip("Ennemy Turned Per jauge burst, per Item Level")]
    public int[] EnnemyTurnedCountPerLevel = new int[5];
    [HideInInspector]
    public int EnnemyTurnedCount = 5;

    public float Radius = 5f;

	public void Start()
	{
		if (!levelChecked && upgradeLevel < 6) 
		{
			if (upgradeLevel == 0) {
				EnnemyTurnedCount = EnnemyTurnedCountPerLevel[0];
            } else {
				EnnemyTurnedCount = EnnemyTurnedCountPerLevel[upgradeLevel - 1];
			}
			GetComponent<StringInfo>().parameters.Add(EnnemyTurnedCount.ToString());
			LevelIsChecked();
		}
	}

	public override void JaugeBurst()
	{
        Debug.Log("GodMidas.JaugeBurst");
		if (CoinBagPrefab != null)
		{
			SpawnMidasHelper();
		}
	}

    private void SpawnMidasHelper()
    {
        // Bursts stack: a helper holding 5 enemies plus a burst of 5 ends up with 10.
        if (GetComponentInChildren<MidasHelper>())
        {
            MidasHelper helper = GetComponentInChildren<MidasHelper>();
            helper.EnnemyCount += EnnemyTurnedCount;
        }
        else
        {
            Debug.Log("GodMidas.SpawnMidasHelper");
            GameObject helperGo = new GameObject("MidasHelper");
            helperGo.transform.position = this.transform.position;
            helperGo.transform.SetParent(this.transform);
            MidasHelper helper = helperGo.AddComponent<MidasHelper>();
            helper.Radius = Radius;
            helper.EnnemyCount = EnnemyTurnedCount;
            helper.CoinBagPrefab = CoinBagPrefab;
            helper.FeedbackMidasHelperPrefab = FeedbackMidasHelperPrefab;

            helper.FeedbackMidasHelperPrefab = FeedbackMidasHelperPrefab;
            helper.MidasItem = this;
            this.helper = helper;

            // Once a new helper exists, the hero's God Midas is removed and spawned again.
            if (GetComponent<twHero>() != null)
            {
                GetComponent<twHero>().RemoveGodMidas();
                GetComponent<twHero>().SpawnGodMidas();
            }
        }
    }

	public override Items Equip (twHero h)
	{
		if (h.GetComponent<GodMidas>() == null) 
		{
			GodMidas clone = (GodMidas)base.Equip (h);
			clone.CoinBagPrefab = CoinBagPrefab;
			clone.EnnemyTurnedCount = EnnemyTurnedCount;
            clone.Radius = Radius;

            clone.FeedbackMidasHelperPrefab = FeedbackMidasHelperPrefab;

			clone.LevelIsChecked();
            return clone;
        } 
		// When the hero already holds a GodMidas, nothing changes and no copy is returned.
		return null;
	}

    public override void OnDestroy()
    {
        base.OnDestroy();

        if (helper != null)
        {
            Destroy(helper.gameObject);
            helper = null;
        }
    }

	/// <summary>
	/// Only drops the reference and leaves the helper object in place. After this, OnDestroy no
	/// longer destroys it.
	/// </summary>
	public void RemoveMidasHelper()
	{
		if(helper != null)
        {
            helper = null;
        }
		
	}

	public override StringInfo GetNextLevelStringInfo()
	{
		if (upgradeLevel < MaxLevel) {

			StringInfo stringInfo = gameObject.AddComponent<StringInfo>();
			// Shows the next level's count, one index past the current level's upgradeLevel - 1.
			stringInfo.parameters.Add(EnnemyTurnedCountPerLevel[upgradeLevel].ToString());
			return stringInfo;

		} else {
			return null;

		}
	}
}
