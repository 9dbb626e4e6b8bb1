/*
 * Drops a coin bag worth BagValue above the hero's current pattern each time the gauge bursts. The
 * value comes from the upgrade level at Start, and re-equipping only overwrites the prefab and
 * value on the copy the hero already has.
 */
using UnityEngine;

public class CoinBag : JaugeItem
{
	public GameObject BagPrefab;

    private const float bagSpawnHeight = 5;
    private const float bagHorizontalSpacing = 1.5f;

	[Header("CoinBag")]

    [Tooltip("Value of the bag spawned per Level")]
    public int[] BagValuePerLevel = new int[] { 5, 10, 15, 20, 25};
    public int          BagValue = 1;


	protected void Start()
	{
		if (!levelChecked && upgradeLevel < 6) 
		{
			// With the default table, levels 0 and 1 both give 5 and level 4 gives 20.
			if (upgradeLevel == 0) {
				BagValue = BagValuePerLevel [0];
			} else {
				BagValue = BagValuePerLevel[upgradeLevel - 1];
			}
			GetComponent<StringInfo>().parameters.Add(BagValue.ToString());
			LevelIsChecked();
		}
	}

    public override void JaugeBurst()
    {
        if (BagPrefab != null)
            SpawnBag();
    }

    private void SpawnBag()
    {
        Pattern currentPattern = twGameManager.GetGameManager().Hero.CurrentPattern;
        GameObject bag = Instantiate(BagPrefab);
        bag.GetComponent<Coin>().Value = BagValue;
        bag.GetComponent<Bag>().UpdateBagCounter();

		if (currentPattern != null) {
			// The bag is placed 5 units above the pattern's top edge, so a pattern centred at y 10
			// with Height 8 gives y 19. Without a pattern, the bag goes to x 0, 5 units above the
			// hero.
			bag.transform.position = currentPattern.transform.position + new Vector3 (0, currentPattern.Height / 2f + 5, 0);
		} else {
			bag.transform.position = new Vector3(0, twGameManager.GetGameManager().Hero.transform.position.y + 5, 0);
		}
        
    }

	public override Items Equip (twHero h)
	{
		if (h.GetComponent<CoinBag>() == null) 
		{
			CoinBag clone = (CoinBag)base.Equip (h);
			clone.BagPrefab = this.BagPrefab;
			clone.BagValue = this.BagValue;
			// Keeps the copy's Start from reading the value table again.
			clone.LevelIsChecked();
			return clone;
		} 
		else
		{
			h.GetComponent<CoinBag> ().BagPrefab = this.BagPrefab;
			h.GetComponent<CoinBag> ().BagValue = this.BagValue;
			return null;
		}
	}

	public override StringInfo GetNextLevelStringInfo()
	{
		if (upgradeLevel < MaxLevel) {

			StringInfo stringInfo = gameObject.AddComponent<StringInfo>();
			stringInfo.parameters.Add(BagValuePerLevel[upgradeLevel].ToString());
			return stringInfo;

		} else {
			return null;

		}
	}
}
