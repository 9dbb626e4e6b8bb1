/*
 * Relays game-wide notifications between objects that hold no reference to each other. A listener
 * adds a handler to one of the static On* events, and whoever has the news calls the matching
 * static method, which runs every handler, in the order they were added, before it returns. The
 * events are static, so their handler lists outlive scene loads: a listener has to remove its own
 * handler, and one destroyed without doing so is still called. SingletonInited is the only shared
 * state here, and nothing in this class reads it.
 */
using System;
using UnityEngine;

/// <summary>
/// The game's global events: objects subscribe to the On* events, and the methods of the same names raise them.
/// </summary>
public static class _gEvent
{
	// true once the persistent managers of the loading scene are up (set by twUIManager.Start)
	public static bool SingletonInited = false;

	/// <summary>
	/// Not every raiser shares its event's name: OnStarGame is raised by StartGame, OnTouchEnabled
	/// by ChangeTouchModeEnabled, OnMainMenuTouchModeChange by ChangeMainMenuTouchMode,
	/// OnAchievementUpdate by _achievementUpdate and OnUnlockScarf by _callUnlockScarfEvent.
	/// </summary>
	public static event Action<twGameManager.GameStatus> OnGameStateChanged;
	public static event Action OnBeforeSceneChanged;
	public static event Action OnGameSceneLoaded;
	public static event Action OnMainMenuSceneLoaded;
	public static event Action OnGameStatsLoaded;
	public static event Action<MainMenuTouch.eTouchMode> OnMainMenuTouchModeChange;
	public static event Action<bool> OnTouchEnabled;
	public static event Action OnScarfInitCompleted;
	public static event Action<ToutorialTriggerKey, Collider2D, ToutorialObjectDirection> OnToutorialInGameTrigged;
	public static event Action<twUICanvasBase, bool> OnToutorialCanvasShowChanged;
	public static event Action OnStarGame;
	public static event Action OnUnlockCurrentShowHero;
	public static event Action OnHeroChangeStart;
	public static event Action OnHeroChangeEnd;
	public static event Action OnAchievementUpdate;
	public static event Action<int> OnUnlockScarf;
	public static event Action<int> OnActiveScarf;
	public static event Action OnPalyVideoLoaded;

	public static void GameStateChange(twGameManager.GameStatus newstate)
	{
		// With no handler added, the event field is null, so this check makes a raise with no
		// listeners do nothing instead of throwing; every raiser below follows the same pattern.
		if (OnGameStateChanged != null)
			OnGameStateChanged(newstate);
	}

	public static void BeforeSceneChange()
	{
		if (OnBeforeSceneChanged != null)
			OnBeforeSceneChanged();
	}

	public static void GameSceneLoaded()
	{
		if (OnGameSceneLoaded != null)
			OnGameSceneLoaded();
	}

	public static void MainMenuSceneLoaded()
	{
		if (OnMainMenuSceneLoaded != null)
			OnMainMenuSceneLoaded();
	}

	public static void GameStatsLoaded()
	{
		if (OnGameStatsLoaded != null)
			OnGameStatsLoaded();
	}

	public static void ChangeMainMenuTouchMode(MainMenuTouch.eTouchMode mode)
	{
		if (OnMainMenuTouchModeChange != null)
			OnMainMenuTouchModeChange(mode);
	}

	public static void ChangeTouchModeEnabled(bool benable)
	{
		if (OnTouchEnabled != null)
			OnTouchEnabled(benable);
	}

	public static void ScarfInitComplete()
	{
		if (OnScarfInitCompleted != null)
			OnScarfInitCompleted();
	}

	public static void ToutorialInGameTrigged(ToutorialTriggerKey key, Collider2D col, ToutorialObjectDirection direction)
	{
		if (OnToutorialInGameTrigged != null)
			OnToutorialInGameTrigged(key, col, direction);
	}

	public static void ToutorialCanvasShowChanged(twUICanvasBase canvas, bool bactive)
	{
		if (OnToutorialCanvasShowChanged != null)
			OnToutorialCanvasShowChanged(canvas, bactive);
	}

	public static void StartGame()
	{
		if (OnStarGame != null)
			OnStarGame();
	}

	public static void UnlockCurrentShowHero()
	{
		if (OnUnlockCurrentShowHero != null)
			OnUnlockCurrentShowHero();
	}

	public static void ChangeHeroStart()
	{
		if (OnHeroChangeStart != null)
			OnHeroChangeStart();
	}

	public static void ChangeHeroEnd()
	{
		if (OnHeroChangeEnd != null)
			OnHeroChangeEnd();
	}

	public static void _achievementUpdate()
	{
		if (OnAchievementUpdate != null)
			OnAchievementUpdate();
	}

	public static void _callUnlockScarfEvent(int iScarfID)
	{
		if (OnUnlockScarf != null)
			OnUnlockScarf(iScarfID);
	}

	public static void ActiveScarf(int iScarfID)
	{
		if (OnActiveScarf != null)
			OnActiveScarf(iScarfID);
	}

	public static void PalyVideoLoaded()
	{
		if (OnPalyVideoLoaded != null)
			OnPalyVideoLoaded();
	}
}
