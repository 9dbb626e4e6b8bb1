/*
 * Lets the hero buy one shop item by touching it. In edit mode, Update picks up a twItems
 * component on the same object as Item. In play, OnTriggerEnter2D charges Value coins, equips the
 * item on the hero, marks the shop as bought, plays sounds and destroys this object. Before the
 * shop tutorial has been played, the item is free.
 */
using UnityEngine;

[ExecuteInEditMode]
public class twVGShopObject : MonoBehaviour
{

    private twShopTransition shop;

    public twItems Item;
    private twItems boughtItem;
    private GameObject priceTag;
    public GameObject PriceTagPrefab;
    public Socles AttachedChest;
    private bool enoughMoney;
    public Socles Socle;
    private int UnlockedItemLevel = 1;

    public twShopTransition Shop
    {
        get
        {
            return shop;
        }
        set
        {
            shop = value;
        }
    }

    /// <summary>
    /// Price in coins; setting Value also writes it to the price tag text when a tag exists.
    /// </summary>
    private int value = -1;

    public int Value
    {
        get
        {
            return value;
        }
        set
        {
            this.value = value;
            SetPrice(this.value);
        }
    }

    public GameObject PriceTag
    {
        get
        {
            return priceTag;
        }
    }
    public bool CanBuy
    {
        get
        {
            return true;
        }
    }

    public void Awake()
    {
        if (Application.isPlaying)
        {
            if (Item != null)
            {
            }
            if (Item != null)
            {
            }
        }
    }


    public void Start()
    {
        if (Application.isPlaying)
        {

            if (Item != null)
            {
                if (PriceTagPrefab != null)
                {
                }
                if (priceTag != null && priceTag.GetComponentInChildren<TextMesh>() != null)
                {
                }
                enoughMoney = CanBuy;

                // Turns off this object's collider whenever an item is set, so the purchase
                // trigger cannot fire until the collider is enabled again.
                GetComponent<Collider2D>().enabled = false;
            }
        }
    }

    public void Update()
    {
        if (!Application.isPlaying)
        {
            if (GetComponent<twItems>() != null)
            {
                Item = GetComponent<twItems>();
            }
        }
    }

    public void OnTriggerEnter2D(Collider2D col)
    {
        if (col.GetComponent<twHero>() != null && shop.ObjectBought == false)
        {
            // Before the shop tutorial, the coin check is skipped and no coins are taken. After
            // it, the hero needs at least Value coins; for example, 12 coins buy a 10-coin item
            // and leave 2.
            if (!twGameManager.GetGameManager().GameStats.TutoShopPlayed || col.GetComponent<twHero>().twCoinPieceCollected >= Value)
            {
                twHero h = col.GetComponent<twHero>();

                if (twGameManager.GetGameManager().GameStats.TutoShopPlayed)
                {
                    h.twCoinPieceCollected -= Value;
                }

                boughtItem = Item;
                boughtItem.twEquip(h);

                // Any object that points at the same shop refuses later purchases once this is
                // set.
                shop.ObjectBought = true;
                shop.StopObjectAnimation();
                SoundManager.GetSoundManager().PlayBuying();
                // Only the first matching component, in the order listed, picks the extra sound.
                if (GetComponent<HeartRecovery>() != null)
                {
                    SoundManager.GetSoundManager().PlayBonusHeart();
                }
                else if (GetComponent<HeartContainer>() != null)
                {
                    SoundManager.GetSoundManager().PlayBonusHeartContainer();
                }
                else if (GetComponent<CoinMagnet>() != null)
                {
                    SoundManager.GetSoundManager().PlayMagnet();
                }
                else if (GetComponent<ShieldHeart>() != null)
                {
                    SoundManager.GetSoundManager().PlayShield();
                }

                if (priceTag != null)
                {
                    Destroy(priceTag);
                }

                shop.PlayCanvasEffect(boughtItem);
                Destroy(this.gameObject);
            }
            else
            {
                Debug.Log("ShopObject.OnTriggerEnter2D - Not enough money !");
                SoundManager.GetSoundManager().PlayNotEnoughMoney();
            }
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
