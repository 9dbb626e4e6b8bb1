/*
 * The older UI's manager, as the older copies (Hero, DurationItem, AchievementButton, the shop
 * buttons) and twScrollingLevel still call it. Its own part is the older jauge HUD (UIJauge) and the
 * font its texts use (UsedFont, FontSizeFactor; none and 1 unless set). The rest is done by the
 * current UI (twUIManager, twGameManager): the diamond counter and particle canvas, the hearts, the
 * return to play and to the in-game HUD after a rebirth, and the fade that uncovers a rebuilt level.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first instance to wake; GetUIManager returns null until then.
	/// </summary>
	static UIManager selfHook = null;
	public static UIManager GetUIManager()
	{
		return selfHook;
	}

	public static Font UsedFont;
	public static float FontSizeFactor = 1f;

	public UIJauge UIJauge;

	// Where flying diamonds go.
	public RectTransform CollectibleInfoDiamond
	{
		get { return Singleton<twUIManager>.Instance.transDiamondPos; }
	}

	public Canvas UIParticuleCanvas
	{
		get { return Singleton<twUIManager>.Instance.ParticuleCanvas; }
	}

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

	/// <summary>
	/// The loading screen fades away, uncovering the level.
	/// </summary>
	public void StartFadeIn()
	{
		twUITweener.CanvasFadeOut(Singleton<twUIManager>.Instance.CanvasLoading);
	}

	/// <summary>
	/// The in-game HUD shows the hero's hearts again.
	/// </summary>
	public void ResetHearts()
	{
		Singleton<twUIManager>.Instance.InGameHudCallBack(twUICanvasInGameHud.CallBackTag.ResetHearts, string.Empty);
	}

	/// <summary>
	/// A rebirth puts the game back in play: it starts again when the hero is touched.
	/// </summary>
	public void setInGameStatus()
	{
		twGameManager.GetGameManager().CurrentGameStatus = twGameManager.GameStatus.Starting;
	}

	/// <summary>
	/// From the end-of-run screen back to the in-game HUD, with the revived hero's hearts.
	/// </summary>
	public void OpenInGame()
	{
		ResetHearts();
		Singleton<twUIManager>.Instance.OnCanvasCmd(twUICanvasBase.GetCanvasByTag(twUICanvasTag.EndGame), twUICmd.iBackToGameHud);
	}
}
