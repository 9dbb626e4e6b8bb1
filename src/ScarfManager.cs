/*
 * Persistent singleton that links scarf IDs to display settings in lsScarfShow. Unlocks and equips
 * go to twGameProgress, and display goes to twParticleManager. Update polls until
 * _gEvent.SingletonInited, then loads the scarf records and takes the first lsScarfShow entry as
 * the default. Until then, ShowMainMenuScarf does nothing. IDs are matched by casting to
 * ScarfEffectTag and comparing _scarfTag in a linear search where the first match wins.
 */
using UnityEngine;
using System.Collections.Generic;
public class ScarfManager : Singleton<ScarfManager> 
{
	public List<twScarfShowControl> lsScarfShow;
	List<ScarfRecord> lsScarfRecord;
	private bool datainited = false;
	private twScarfShowControl _defaultscarf = null;
	
	private int _currentSelectedIndex = 10001;
	private int _lastSelectedIndex = 10001;
	
	public int CurrentSelectScarf{
		get{
			return _currentSelectedIndex;
		}
		set{
			_currentSelectedIndex = value;
		}
	}
	
	public int LastSelectScarf{
		get{
			return _lastSelectedIndex;
		}
		set{
			_lastSelectedIndex = value;
		}
	}
	
	// Use this for initialization
	void Awake () {
		SetAsPersistant();
	}
	
	// Update is called once per frame
	void Update()
	{
		// Initialisation runs at most once, on the first frame after the global singletons report
		// ready.
		if( false == datainited )
		{
			if(_gEvent.SingletonInited)
			{
				lsScarfRecord = Singleton<HeroInfoSet>.instance.GetScarfList();
				if( lsScarfShow.Count > 0 )
					_defaultscarf = lsScarfShow[0];
				datainited = true;
			}
		}
	}
	
	public bool IsScarfUnlocked(int iScarfID)
	{
		return twGameProgress.GetScarfUnlocked(iScarfID);
	}
	
	public void UnlockScarf(int iScarfID)
	{
		twGameProgress.SetScarfUnlocked(iScarfID);
		// The scarf tutorial group is triggered only if its active key has not been set yet.
		if(false == twUICanvasTutorialGroups.GetTriggerGroupActiveKeySetted(TutorialGroupTriggerActiveKey.iTriggerShowScarf))
		{
			twUICanvasTutorialGroups.NotifyTriggerTutorialsActive(TutorialGroupTriggerActiveKey.iTriggerShowScarf);
		}
	}
	
	public int GetCurrentActiveScarf()
	{
		return twGameProgress.GetHeroEquipedScarf();
	}
	public void SetCurrentActiveScarf(int iScarfID)
	{
		twGameProgress.SetHeroEquipedScarf(iScarfID);
	}
	
	/// <summary>
	/// Only prevtag selects the config entry; lasttag is passed through unchanged. Nothing shows if
	/// either the entry or the current main-menu hero is missing.
	/// </summary>
	public void ShowMainMenuScarfPreview(ScarfEffectTag lasttag, ScarfEffectTag prevtag){
		twScarfShowControl ssc = null;
		int it = lsScarfShow.Count;
		for( int i = 0 ; i != it ; i++ )
		{
			if(lsScarfShow[i]._scarfTag == prevtag )
			{
				ssc = lsScarfShow[i];
				break;
			}
		}
		
		if(ssc!=null)
		{
			HeroMainMenuShow hmms =Singleton<HeroStateManager>.instance.GetCurrentMainMenuHero();
			if(hmms!=null)
			{            
                Singleton<twParticleManager>.instance.ShowMainMenuScarfPreview(lasttag, prevtag ,hmms.ScarfPosition, hmms.ScarfSprite, ssc._scarfMainMenuTexture);
			}
		}
	}
	
	public void CreateIngameScarfParticle (Hero h)
    {
    }
	
	public twScarfShowControl GetCurrentScarfShowConfig(){
		int iEquiped = twGameProgress.GetHeroEquipedScarf();
		twScarfShowControl ssc = null;
		ScarfEffectTag ssceffect = (ScarfEffectTag)iEquiped;
		int it = lsScarfShow.Count;
		for(int i = 0 ; i != it ; i++ )
		{
			if(lsScarfShow[i]._scarfTag == ssceffect)
			{
				ssc = lsScarfShow[i];
				break;
			}
		}
		// Null when the equipped ID matches no entry.
		return ssc;
	}
	public void ShowMainMenuScarf(HeroStateIndex heroindex, bool bshow)
	{
		// Bails out before data init, or when lsScarfShow was empty at init.
		if(_defaultscarf == null)
		{
			return;
		}
		
		int iEquiped = twGameProgress.GetHeroEquipedScarf();
		twScarfShowControl ssc = null;
		ScarfEffectTag ssceffect = (ScarfEffectTag)iEquiped;
		int it = lsScarfShow.Count;
		for(int i = 0 ; i != it ; i++ )
		{
			if(lsScarfShow[i]._scarfTag == ssceffect)
			{
				ssc = lsScarfShow[i];
				break;
			}
		}
		
		if(ssc!=null)
		{
			HeroMainMenuShow hmms =Singleton<HeroStateManager>.instance.GetMainMenuHeroShowObject((int)heroindex);
			if(hmms!=null)
			{   
                if (bshow)
                {
                    hmms.ScarfSprite.sprite = ssc._scarfMainMenuTexture;
                    Singleton<twParticleManager>.instance.ShowMainMenuScarfParticle(ssceffect,hmms.ScarfPosition, true);
                }
                else
                {
                    // Hiding restores the default scarf texture but still passes the equipped
                    // effect tag, with false, to the particle manager.
                    hmms.ScarfSprite.sprite = _defaultscarf._scarfMainMenuTexture;
                    Singleton<twParticleManager>.instance.ShowMainMenuScarfParticle(ssceffect,hmms.ScarfPosition, false);
                }
			}
		}
        return;
	}
	
	public void InitInGameScarf()
	{
		Singleton<twParticleManager>.instance.InitInGameScarf();
	}
	public void HideInGameScarf()
	{
        Singleton<twParticleManager>.instance.HideInGameScarf();
	}
	public void ShowInGameScarf()
	{
        Singleton<twParticleManager>.instance.ShowInGameScarf();
	}
	
	// used at Shop Scraf Buy page
	public Sprite GetScarfIconBig(int iScarfID)
	{
		int id = lsScarfShow.Count;
		for(int i = 0 ; i != id; i++)
		{
			int iTag = (int)lsScarfShow[i]._scarfTag;
			if(iTag == iScarfID)
				return lsScarfShow[i]._scarfMainMenuTexture;
		}
		// Null when no entry's tag equals iScarfID.
		return null;
	}
}
