using UnityEngine;

/// <summary>
/// Base of the game's managers and canvases: one object of type T, reached through the static instance.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	// the recorded object; a plain field, so reading it never searches
	public static T instance;

	// the recorded object, found in the scene and kept when none is recorded yet
	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(T)) as T;
			}
			return instance;
		}
	}

	// records this object as the instance and keeps it across scene loads
	protected void SetAsPersistant()
	{
		instance = this as T;
		DontDestroyOnLoad(gameObject);
	}

	protected virtual void OnClickButtons(GameObject sender)
	{
	}
}
