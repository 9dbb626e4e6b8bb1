/*
 * A bag of crystals dropped by the coin bag item. Its counter shows how many crystals the bag's
 * Coin is worth.
 */
using UnityEngine;

public class Bag : MonoBehaviour
{
	/// <summary>
	/// Call after setting the Coin's Value.
	/// </summary>
	public void UpdateBagCounter()
	{
		TextMesh counter = GetComponentInChildren<TextMesh>();
		if (counter != null)
		{
			counter.text = GetComponent<Coin>().Value.ToString();
		}
	}
}
