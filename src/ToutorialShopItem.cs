using UnityEngine;
using UnityEngine.SocialPlatforms;

public class ToutorialShopItem : MonoBehaviour {
	
	public enum ToutorialShopItemTag
	{
		iCurrency,
		iEquipedItem,
	}
	
	public ToutorialShopItemTag	itemtag;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
