using UnityEngine;
using UnityEngine.UI;

namespace DesignPatterns
{
	/// <summary>
	/// Base of the screens that handle all their buttons in one place: BinBtnEvent sends each child button's click to OnClickButtons.
	/// </summary>
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		protected virtual void OnClickButtons(GameObject sender)
		{
		}

		// the sprite at path under Resources, null when there is none
		protected Sprite loadSprite(string path)
		{
			return Resources.Load(path, typeof(Sprite)) as Sprite;
		}

		// binds every child button to OnClickButtons with the button's object
		protected void BinBtnEvent()
		{
			foreach (Button btn in GetComponentsInChildren<Button>())
			{
				GameObject go = btn.gameObject;
				btn.onClick.AddListener(delegate()
				{
					OnClickButtons(go);
				});
			}
		}
	}
}
