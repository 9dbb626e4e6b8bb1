using UnityEngine;

public class LongCape : Items {

	/*
	 * Instance descriptor of the LongCape bonus
	 * Multiply the length of the scarf 
	 */
	public int TailMultiplicator = 2;
	// Use this for initialization
	void Start () {
		if (GetComponent<twHero>() != null)
		{
			twFingerDrag fingerDrag = GetComponent<twFingerDrag>();
			fingerDrag.TailLength = fingerDrag.TailLength * TailMultiplicator;
			fingerDrag.GetComponentInChildren<LineRenderer>().SetVertexCount(fingerDrag.TailLength+1);
			fingerDrag.ResetScarf();
		}
	}

	public override Items Equip (twHero h)
	{
		LongCape lc = (LongCape)base.Equip (h);
		lc.TailMultiplicator = this.TailMultiplicator;
		return lc;
	}

	public override StringInfo GetNextLevelStringInfo ()
	{
		if (upgradeLevel < MaxLevel) {
			StringInfo si = gameObject.AddComponent<StringInfo> ();
		}
		return null;
	}
}
