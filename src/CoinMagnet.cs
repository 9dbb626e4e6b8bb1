/*
 * Timed item that, once on the hero, creates a child trigger circle with a MagnetHelper that gets
 * this item's radius, strength and feedback prefab. It destroys that child when the duration runs
 * out.
 */
using UnityEngine;

public class CoinMagnet : DurationItem
{

	[Header("CoinMagnet")]
    public float Radius = 5;
    public float MagnetStrength = 0.5f;

    public GameObject FeedbackHeroPrefab;

    /// <summary>
    /// Shared by every instance, it counts Equip calls. It is sent to achievement progress before
    /// being increased, so the first pickup reports 0.
    /// </summary>
    public static int timeGot = 0;

    protected override void Start()
    {
        base.Start();
        // Setup is delayed by 0.1 s. The null check in InitMagnetHelper keeps a second helper from
        // being created.
        Invoke("InitMagnetHelper", 0.1f);
    }

    MagnetHelper magnetHelper;

    protected override void EndTimer()
    {
        // The helper object is destroyed before base.EndTimer() removes this component from the
        // inventory and destroys it.
        Destroy(magnetHelper.gameObject);
        base.EndTimer();
    }

    void InitMagnetHelper()
    {
        if (magnetHelper == null && this.GetComponent<twHero>() != null)
        {
            magnetHelper = new GameObject("MagnetHelper").AddComponent<MagnetHelper>();
            magnetHelper.gameObject.AddComponent<CircleCollider2D>().radius = Radius;
            magnetHelper.GetComponent<CircleCollider2D>().isTrigger = true;
            magnetHelper.transform.position = new Vector3(0,0,0);
            // Passing false for worldPositionStays keeps the zero local position, so the circle
            // stays centred on the hero.
            magnetHelper.transform.SetParent(this.transform, false);
            magnetHelper.MagnetStrength = this.MagnetStrength;
            magnetHelper.FeedbackHeroPrefab = FeedbackHeroPrefab;
            magnetHelper.InitFeedback();
        }
    }

	public override Items Equip (twHero h)
	{
		Singleton<twAchieveManager>.Instance.setProgress ("CoinMagnetGot", timeGot);
		timeGot++;

		if (h.GetComponent<CoinMagnet>() == null) 
		{
			CoinMagnet clone = (CoinMagnet)base.Equip (h);
            clone.FeedbackHeroPrefab = FeedbackHeroPrefab;
			clone.Radius = this.Radius;
			clone.BaseDuration = this.BaseDuration;
			clone.MagnetStrength = this.MagnetStrength;
			clone.LevelIsChecked();
            return clone;
		} 
		else
		{
			h.GetComponent<CoinMagnet> ().ResetTimer (this.BaseDuration);
			return null;
		}
	}

	public override StringInfo GetNextLevelStringInfo()
	{
		if (upgradeLevel < MaxLevel) {

			StringInfo stringInfo = gameObject.AddComponent<StringInfo>();
			stringInfo.parameters.Add(durationPerLevel[upgradeLevel].ToString());
			return stringInfo;

		} else {
			return null;

		}
	}
}
