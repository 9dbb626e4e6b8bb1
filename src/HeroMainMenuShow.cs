/*
 * Shows or hides a menu hero's view based on whether HeroStateManager reports that hero unlocked,
 * checked once in Start. While enabled it listens to two global events: game start plays the start
 * animation for an unlocked hero, and the unlock event enables the view once the hero is unlocked.
 */
using UnityEngine;

public class HeroMainMenuShow : MonoBehaviour {

    public HeroStateIndex HeroIndex;
    public SpriteRenderer ScarfSprite;
    public Transform ScarfPosition;

	HeroViewEffects heroview;
	// Use this for initialization
	void Awake () {
		heroview = GetComponent<HeroViewEffects>();
		

	}

    /// <summary>
    /// Unlock state seen at Start and never updated, so after an unlock every later unlock event
    /// calls SetEnabled(true) again.
    /// </summary>
    bool bprev = false;
	// Use this for initialization
	void Start () {
        bprev = Singleton<HeroStateManager>.Instance.GetHeroUnlocked(HeroIndex);
        if (bprev)
        {
            heroview.SetEnabled(true);
        }
        else
        {
            heroview.SetEnabled(false);
        }
		
	}
    /// <summary>
    /// Handlers are added on enable and removed on disable, so events never call into a disabled
    /// object.
    /// </summary>
    void OnEnable()
    {
        _gEvent.OnUnlockCurrentShowHero += OnUnlockCurrentShowHero;
        _gEvent.OnStarGame += OnStartGame;
    }
    void OnDisable()
    {
        _gEvent.OnUnlockCurrentShowHero -= OnUnlockCurrentShowHero;
        _gEvent.OnStarGame -= OnStartGame;
    }
    void OnStartGame()
    {
        bool bv = Singleton<HeroStateManager>.Instance.GetHeroUnlocked(HeroIndex);
        if (bv)
        {
            heroview.am.Play("Menu_king_start");
        }
        
    }
    void OnUnlockCurrentShowHero()
    {
        bool bv = Singleton<HeroStateManager>.Instance.GetHeroUnlocked(HeroIndex);
        if (bprev != bv && bv)
        {
            heroview.SetEnabled(true);
        }
    }
}
