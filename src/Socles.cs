/*
 * A pedestal of the castle shop. Its Animator plays the chest states (Shop_Coffre_Ouverture,
 * Shop_Coffre_Fermeture, Shop_Coffre_Locked) that twShopTransition drives; the item on sale is
 * placed on and parented to AnimatedChest.
 */
using UnityEngine;

public class Socles : MonoBehaviour {

	public GameObject AnimatedChest;
}
