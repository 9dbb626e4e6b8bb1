using UnityEngine;

[ExecuteInEditMode()]
public class twShopObject : MonoBehaviour {

	// Private members
	twShopTransition shop;	// Holds a reference to the shop containing this object
	public twItems Item; // Holds a reference to the shop item that will be added to the player's inventory if bought
	twItems boughtItem; // Holds the item player buy
	GameObject priceTag; // Holds a reference to the instantiated labeltag

	public GameObject PriceTagPrefab; // Reference to the prefab used for the labeltag own to the following object

	public Socles AttachedChest;
	public Socles Socle;

	public twShopTransition Shop
	{
		get { return shop; }
		set { shop = value; }
	}

	public GameObject PriceTag
	{
		get { return priceTag; }
	}

	public void Awake()
	{
		if (Application.isPlaying)
		{
			if (Item != null)
			{
				if(Item != null)
				{
				}
			}
		}
	}
	
	// Use this for initialization
	public void Start () 
	{
		if (Application.isPlaying && Item != null)
		{
			if (PriceTagPrefab != null)
			{
			}

            if (priceTag != null && priceTag.GetComponentInChildren <TextMesh>() != null)
            {
            }
			// Disable the collider
			GetComponent<Collider2D>().enabled = false;
		}
	}

	public void Update()
	{
		if (!Application.isPlaying)
		{
            if( GetComponent<twItems>() != null)
            {
                Item = GetComponent<twItems>();
            }
        }
        else
		{
            if (Socle != null)
            {
            }
		}
	}
	
	public void OnTriggerEnter2D(Collider2D col)
	{
	    if (col.GetComponent<twHero>() != null && ! shop.ObjectBought)
        {
	        twHero hero = col.GetComponent<twHero>();

            if (twGameManager.GetGameManager().GameStats.TutoShopPlayed)
            {
            }

	        boughtItem = Item;

	        var added = boughtItem.twEquip(hero);

            if (added != null)
            {
                hero.twInventory.Add(added);
                Singleton<twUIManager>.Instance.InGameHud.ResetItemsSlot();
                added.ResfreshSlot();
                twDailyTasksManager.Instance.setProgress("_totalItemGetted", 1, TaskType.INCREMENTATION, Singleton<twUIManager>.Instance.InGameHud._showTaskTrack);
            }


			Debug.Log("ShopObject.OnTriggerEnter2D - Thank you stranger $$!");
            // Toggle the shop's ObjectBought boolean to true
            shop.ObjectBought = true;
            shop.RemoveObjectFromCurrent(this);

            shop.StopObjectAnimation();

            SoundManager.GetSoundManager().PlayBuying();
            

            if (GetComponent<twHeartRecovery>() != null)
            {
                SoundManager.GetSoundManager().PlayBonusHeart();
            }
            else if (GetComponent<twHeartContainer>() != null)
            {
                SoundManager.GetSoundManager().PlayBonusHeartContainer();
            }
            else if (GetComponent<twCoinMagnet>() != null)
            {
                SoundManager.GetSoundManager().PlayMagnet();
            }
	
			// Is there a PriceTag object to destroy?
			if (priceTag != null)
			{
				Destroy(priceTag);
			}

            shop.PlayCanvasEffect(boughtItem);

            Destroy(gameObject);
		}
	}
    
	public void DestroyPrice()
	{
		if (priceTag != null)
		{
			Destroy(priceTag);
            priceTag = null;
		}
	}

	public void SetPrice(int value)
	{
		if (priceTag != null)
		{
            priceTag.GetComponentInChildren<TextMesh>().text = value.ToString();
		}
	}
}
