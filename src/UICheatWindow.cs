/*
 * The testers' cheat switches. The hero reads Invincible on every hit: while it is set, nothing
 * hurts the hero.
 */
using UnityEngine;

public class UICheatWindow : MonoBehaviour
{
	/// <summary>
	/// Set by the first instance to wake; GetUICheatWindow returns null until then.
	/// </summary>
	static UICheatWindow selfHook = null;
	public static UICheatWindow GetUICheatWindow()
	{
		return selfHook;
	}

	public bool Invincible = false;

	void Awake()
	{
		if (selfHook == null)
		{
			selfHook = this;
			if (transform.parent == null)
			{
				DontDestroyOnLoad(gameObject);
			}
		}
		else
		{
			Destroy(this);
		}
	}
}
