/*
 * A persistent singleton that builds the sprite dictionary in Awake. GetSprite returns null before
 * that happens or for unknown names.
 */
using UnityEngine;

public class SpriteContainer : Singleton<SpriteContainer> {
	[SerializeField]
	public SpriteSerialize sps;
	
	void Awake()
	{
		SetAsPersistant();
		sps.InitDictionary();
	}

	public static Sprite GetSprite(string name)
	{
		if (Singleton<SpriteContainer>.instance == null)
		{
			Debug.Log("SpriteContainer not Inited yet");
			return null;
		}
		Sprite spr = null;
		Singleton<SpriteContainer>.instance.sps.dictSprites.TryGetValue(name,out spr);
		return (spr);
	}
}
