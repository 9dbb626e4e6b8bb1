/*
 * A purchasable shop item that shows a price tag, tracks whether the hero can afford it, and sells
 * it when the hero touches it. In the editor, Update caches the Items component. In play, Awake
 * sets the price from ValuePerLevel and Start spawns the price tag. Update plays a chest animation
 * once the hero's coins first cover the price. A trigger with the hero then deducts coins, equips
 * the item and tells the owning ShopTransition to close the sale. Shop must be assigned before any
 * trigger, as the purchase path uses it directly.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ShopObject : MonoBehaviour {

	private int UnlockedItemLevel = 1;
	/// <summary>
	/// Prices by unlock level; with UnlockedItemLevel fixed at 1, index 0 (value 1) is used.
	/// </summary>
	public int[] ValuePerLevel = new int[]{1,2,3,4,5};

    private ShopTransition shop;

    public ShopTransition Shop
    {
        get { return shop; }
        set { shop = value; }
    }
	/// <summary>
	/// Used to store dynamically the item dropped
	/// </summary>
	public Items Item;
	private Items boughtItem;
	private GameObject priceTag;

	public GameObject PriceTagPrefab;
	/// <summary>
	/// -1 until Awake assigns a price, which happens only when Item is set.
	/// </summary>
	int value=-1;

	public Socles AttachedChest;
	private bool enoughMoney;

	public Socles Socle;

	// Get the drop value depending of the upgrade Level
	public int Value 
	{
		get{ 
			return value;
		}
		set
		{ 
			this.value = value;
			this.SetPrice (this.value);
		}
	}

	public int BaseValue
	{
		get{ return ValuePerLevel [this.UnlockedItemLevel-1];}
	}

    public GameObject PriceTag
    {
        get { return priceTag; }
    }

    public bool CanBuy
	{
		// True when the hero's coins are at least the current price.
		get{ return value <= twGameManager.GetGameManager().Hero.twCoinPieceCollected;}
	}


	// Use this for initialization
	public void Awake () {
		if(Application.isPlaying)
        {
			if(Item != null && Item!=null)
            {
                // Initialize the value
				this.value = this.ValuePerLevel [this.UnlockedItemLevel - 1];
			}

		}
	}

    public void Start()
    {
        if(Application.isPlaying)
        {
            if (Item != null)
            {
                // Instantiate a price tag
                if (this.PriceTagPrefab != null)
                {
                    this.priceTag = GameObject.Instantiate(this.PriceTagPrefab) as GameObject;

                    priceTag.transform.position = transform.position + new Vector3(0, -2.5f, 0);
                    priceTag.transform.SetParent(transform, true);
                }
                if (this.priceTag != null && this.priceTag.GetComponentInChildren<TextMesh>() != null)
                {
                    this.priceTag.GetComponentInChildren<TextMesh>().text = this.Value.ToString();
                    this.priceTag.GetComponentInChildren<MeshRenderer>().sortingLayerName = "Avatar";
                    this.priceTag.GetComponentInChildren<MeshRenderer>().sortingOrder = 10;
                }
                // Initial affordability, so Update plays the animation only on a change from false
                // to true.
                this.enoughMoney = this.CanBuy;

                // The collider starts disabled, so the item cannot be bought through its trigger
                // until the collider is enabled again.
                GetComponent<Collider2D>().enabled = false;
            }
        }
    }

	// Update is called once per frame
	public void Update () {
		if(!Application.isPlaying)
		{
            // Editor-only branch: keeps Item pointing at this object's Items component.
            if (this.GetComponent<Items>() != null)
            {
                this.Item = this.GetComponent<Items>();
            }
        }
		else{

			if(!this.enoughMoney && this.CanBuy && this.Socle!=null)
			{
                Debug.Log("ShopObject.Update - Now you have enough money");
                (this.Socle.GetComponent<Animator>()).Play("Shop_Coffre_Ferme");
				this.enoughMoney = true;
			}
		}
	}


	/// <summary>
	/// Activate the Item power
	/// </summary>
	public void OnTriggerEnter2D(Collider2D col)
	{
		if(col.GetComponent<twHero>() != null && !this.shop.ObjectBought)
		{
			// During the shop tutorial (TutoShopPlayed false) the item is given free, with no coin
			// check or deduction.
			if(!twGameManager.GetGameManager().GameStats.TutoShopPlayed || col.GetComponent<twHero>().twCoinPieceCollected >= this.Value)
			{
                twHero hero = col.GetComponent<twHero>();
                if (twGameManager.GetGameManager().GameStats.TutoShopPlayed)
                    hero.twCoinPieceCollected -= this.Value;
                boughtItem = this.Item;
                hero.Inventory.Add(this.boughtItem.Equip(hero));
                Debug.Log("ShopObject.OnTriggerEnter2D - Thank you stranger $$!");
                // Marks the shop as bought, so every ShopObject of the same shop ignores later
                // triggers.
                this.shop.ObjectBought = true;
                this.shop.RemoveObjectFromCurrent(this);
                this.shop.StopObjectAnimation();
                SoundManager.GetSoundManager().PlayBuying();


                // The sound is chosen by the first matching power component; an item with none of
                // these plays only the buying sound.
                if (GetComponent<HeartRecovery>() != null)
                    SoundManager.GetSoundManager().PlayBonusHeart();
                else if (GetComponent<HeartContainer>() != null)
                    SoundManager.GetSoundManager().PlayBonusHeartContainer();
                else if (GetComponent<CoinMagnet>() != null)
                    SoundManager.GetSoundManager().PlayMagnet();
                else if (GetComponent<ShieldHeart>() != null)
                    SoundManager.GetSoundManager().PlayShield();

                if (this.priceTag != null)
				{
					Destroy(this.priceTag);
				}
                this.shop.PlayCanvasEffect(boughtItem);
                Destroy(this.gameObject);

            }
			else
			{
				Debug.Log("ShopObject.OnTriggerEnter2D - Not enough money !");
                SoundManager.GetSoundManager().PlayNotEnoughMoney();      
            }
		}
	}

	/// <summary>
	/// Nulling the reference makes later SetPrice calls skip the text update.
	/// </summary>
	public void DestroyPrice()
	{
		if (this.priceTag != null) {
			GameObject.Destroy (this.priceTag);
            priceTag = null;
		}
	}

    /// <summary>
    /// Only updates the tag text. It assumes the tag has a TextMesh child and does nothing if no
    /// tag exists.
    /// </summary>
    public void SetPrice(int value)
    {
        if (this.priceTag != null)
        {
            this.priceTag.GetComponentInChildren<TextMesh>().text = value.ToString();
           
        }
    }

}
