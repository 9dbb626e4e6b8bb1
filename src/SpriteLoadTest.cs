/*
 * Shows the "Splash" sprite on this object's renderer at Start.
 */
using UnityEngine;

public class SpriteLoadTest : MonoBehaviour {
	
	private SpriteRenderer spr;
	
	void Awake()
	{
		spr = GetComponent<SpriteRenderer>();
	}
	
	void Start () {
		spr.sprite = SpriteContainer.GetSprite("Splash");
	}
}
