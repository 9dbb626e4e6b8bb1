/*
 * Fires arrows on a timer while the bow is on the hero and play is running. The fire rate is read
 * from the upgrade level at Start, and Equip either returns a configured copy or restarts the bow
 * the hero already holds.
 */
using UnityEngine;

public class Bow : DurationItem
{

	[Header("Bow")]

	public ArrowCollider	ArrowPrefab;

    /// <summary>
    /// Seconds built up since the last arrow; it goes back to zero on each shot.
    /// </summary>
    private float lastShot;
    private bool isEquipped;

    [Tooltip("In sec, time between each shot. The lower, the faster")]
    public float[] FireRatePerLevel = new float[5];
    [HideInInspector]
    public float          FireRate = 1.5f;

    [Tooltip("Arrow ShotSpeed + ScrollingLevel.ScrollingSpeed")]
    public float            ShotSpeed = 5f;

    protected override void Start()
    {
        // Read before base.Start(), which calls LevelIsChecked() on an unchecked item, so the
        // fire-rate setup below still runs in this same Start.
        bool levelChecked = this.levelChecked;

        base.Start();
        if (GetComponent<twHero>() != null)
        {
            isEquipped = true;
        }

		if (!levelChecked && upgradeLevel < 6)
		{
			// Levels 0 and 1 both read index 0, and level 3 reads index 2.
			if (upgradeLevel == 0) {
                FireRate = FireRatePerLevel[0];
			} else {
				FireRate = FireRatePerLevel[upgradeLevel - 1];
			}
			GetComponent<StringInfo>().parameters.Add(FireRate.ToString());
			LevelIsChecked();
		}
    }

    public override Items Equip(twHero h)
    {
		Singleton<twAchieveManager>.Instance.setProgress ("BowEquipped", 1);

        if (h.GetComponent<Bow>() == null)
        {
            Bow clone = (Bow)base.Equip(h);
            clone.ArrowPrefab = this.ArrowPrefab;
            clone.BaseDuration = this.BaseDuration;
            clone.FireRate = this.FireRate;
            clone.ShotSpeed = this.ShotSpeed;
			// Marks the copy as configured, so its own Start keeps the copied values and does not
			// read the tables again.
			clone.LevelIsChecked();
            return clone;
        }
        else
        {
            h.GetComponent<Bow>().ResetTimer(this.BaseDuration);
            return null;
        }
    }

    public override void FixedUpdate()
    {
        base.FixedUpdate();

        if (isEquipped == true && !twGameManager.GetGameManager().Hero.IsInShop && twGameManager.GetGameManager().CurrentGameStatus == twGameManager.GameStatus.Playing)
        {
            lastShot += Time.fixedDeltaTime;
            // With FireRate 1.5 and a 0.02 s fixed step, an arrow leaves every 75 steps. Time
            // spent in the shop or outside Playing is not counted.
            if (lastShot >= FireRate)
            {
                SoundManager.GetSoundManager().PlayBowShot();
                lastShot = 0;
                GameObject arrow = Instantiate(ArrowPrefab.gameObject) as GameObject;
                arrow.GetComponent<ArrowCollider>().ShotSpeed = ShotSpeed;
                arrow.transform.position = this.transform.position + new Vector3(0, 1, 0);
            }
        }
    }

	public override StringInfo GetNextLevelStringInfo()
	{
		if (upgradeLevel < MaxLevel) {
			
			StringInfo stringInfo = gameObject.AddComponent<StringInfo>();
			// Index upgradeLevel is the next level's entry, because the current level reads index
			// upgradeLevel - 1.
			stringInfo.parameters.Add(durationPerLevel[upgradeLevel].ToString());
            stringInfo.parameters.Add(FireRatePerLevel[upgradeLevel].ToString());
			return stringInfo;
		
		} else {
			return null;
		
		}
	}
}
