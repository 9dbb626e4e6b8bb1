using UnityEngine;

public class twHeroRebirthEffect : MonoBehaviour {
	public SpriteRenderer spHeroRebirth;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
