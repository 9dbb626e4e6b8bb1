/*
 * Pools scarf particle effects and attaches them to main-menu display slots or to the hero's
 * in-game scarf trails. Awake clones every main-menu prefab three times and every in-game prefab
 * twice, parks the clones inactive under this object, and marks them free. An instance counts as
 * claimed when bUsed is true and it is parented elsewhere; returning it resets the flag, parent,
 * local position and active state together. The main-menu methods keep at most one instance per
 * slot transform in dictParticleUsed. InitInGameScarf sets up trails and one particle for the
 * current scarf, which the game-state and scene-change events later stop, restart or reclaim.
 */
using UnityEngine;
using System.Collections.Generic;

public class twScarfParticleControl : MonoBehaviour {

	/// <summary>
	/// Copies made per prefab: with 4 main-menu prefabs Awake builds 12 instances, so at most 3
	/// slots can show the same tag at once in the menu, and 2 on the in-game side.
	/// </summary>
	private const int MAINMENU_MAX_COUNT = 3;
	private const int INGAME_MAX_COUNT = 2;

	/// <summary>
	/// These names must match direct children of hero.ScarfRoot exactly, since InitInGameScarf
	/// looks the trails up by name.
	/// </summary>
	private const string TrailName_center = "Trail_Center";
	private const string TrailName_left = "Trail_Left";
	private const string TrailName_right = "Trail_Right";

	public List<twScarfParticleBase> lsParticleMainMenuPrefab;
	public List<twScarfParticleBase> lsParticleInGamePrefab;

	private List<twScarfParticleBase> lsparticle = new List<twScarfParticleBase>();
	/// <summary>
	/// Maps a slot transform to the one instance attached to it; Dictionary.Add throws on a
	/// repeated key, so each show path removes the slot's entry before adding a new one.
	/// </summary>
	private Dictionary<Transform,twScarfParticleBase> dictParticleUsed = new Dictionary<Transform, twScarfParticleBase>();
	private List<twScarfParticleBase> lsparticleIngame = new List<twScarfParticleBase>();
	/// <summary>
	/// Instances attached by the latest InitInGameScarf; only these are stopped and restarted by
	/// OnGameStateChanged.
	/// </summary>
	private List<twScarfParticleBase> lsparticleIngameAcitived = new List<twScarfParticleBase>();

	void Awake()
	{
		lsparticle.Clear();
		dictParticleUsed.Clear();

		int itotal = lsParticleMainMenuPrefab.Count;
		// Clones are added prefab by prefab, so prefab i owns indices i*3 to i*3+2, and the
		// first-free searches below pick the lowest such index.
		for (int i = 0; i < itotal; i++) {
			for (int j = 0; j < MAINMENU_MAX_COUNT; j++) {
				twScarfParticleBase tempparticle = Instantiate(lsParticleMainMenuPrefab[i]) as twScarfParticleBase;
				tempparticle.transform.parent = this.transform;
				tempparticle.gameObject.SetActive(false);
				tempparticle.bUsed = false;
				lsparticle.Add(tempparticle);
			}
		}

		lsparticleIngame.Clear ();
		itotal = lsParticleInGamePrefab.Count;
		for (int i = 0; i < itotal; i++) {
			for (int j = 0; j < INGAME_MAX_COUNT; j++) {
				twScarfParticleBase tempparticle = Instantiate(lsParticleInGamePrefab[i]) as twScarfParticleBase;
				tempparticle.transform.parent = this.transform;
				tempparticle.gameObject.SetActive(false);
				tempparticle.bUsed = false;
				lsparticleIngame.Add(tempparticle);
			}
		}
	}

	void OnEnable()
	{
		// Handlers stay attached only while this component is enabled, because OnDisable removes
		// the same delegates.
		_gEvent.OnBeforeSceneChanged += OnBeforeSceneChanged;
		_gEvent.OnGameStateChanged += OnGameStateChanged;
	}
	void OnDisable()
	{
		_gEvent.OnBeforeSceneChanged -= OnBeforeSceneChanged;
		_gEvent.OnGameStateChanged -= OnGameStateChanged;
	}

	void OnGameStateChanged(twGameManager.GameStatus newstate)
	{
		// Paused, Starting and EndScore stop the attached in-game effects and Playing restarts
		// them; any other state changes nothing. The parent test skips instances still parked
		// under this object.
		if (newstate == twGameManager.GameStatus.Paused || newstate == twGameManager.GameStatus.Starting || newstate == twGameManager.GameStatus.EndScore)
		{
			if (newstate == twGameManager.GameStatus.EndScore)
			{
				twGameManager.GetGameManager().Hero.lsScarfRenders.ForEach((LineRenderer lr)=>{lr.gameObject.SetActive(false);});
			}

			lsparticleIngameAcitived.ForEach((twScarfParticleBase pb)=>{
				if (pb.bUsed && pb.transform.parent != this.transform)
				{
					pb.StopEffect();
				}
			});
		}
		else if (newstate == twGameManager.GameStatus.Playing)
		{
			if (twGameManager.GetGameManager().Hero != null)
			{
				twGameManager.GetGameManager().Hero.lsScarfRenders.ForEach((LineRenderer lr)=>{lr.gameObject.SetActive(true);});
				lsparticleIngameAcitived.ForEach((twScarfParticleBase pb)=>{
					if (pb.bUsed && pb.transform.parent != this.transform)
					{
						pb.StartShowEffect();
					}
				});
			}
		}
	}

	/// <summary>
	/// Returns every instance of both pools home. Testing bUsed or a foreign parent also catches an
	/// instance left attached elsewhere with its flag already cleared; once every instance is home
	/// the slot map is emptied to match.
	/// </summary>
	void OnBeforeSceneChanged()
	{
        if (lsparticleIngame.Count > 0)
        {
            lsparticleIngame.ForEach((twScarfParticleBase pb) => {
                if (pb.bUsed || pb.transform.parent != this.transform)
                {
                    pb.bUsed = false;
                    pb.transform.parent = this.transform;
                    pb.transform.localPosition = Vector3.zero;
                    pb.gameObject.SetActive(false);
                }
            });
        }
        if (lsparticle.Count > 0)
        {
            lsparticle.ForEach((twScarfParticleBase pb) => {
                if (pb.bUsed || pb.transform.parent != this.transform)
                {
                    pb.bUsed = false;
                    pb.transform.parent = this.transform;
                    pb.transform.localPosition = Vector3.zero;
                    pb.gameObject.SetActive(false);
                }
            });
        }
		dictParticleUsed.Clear ();
	}

	/// <summary>
	/// True only when a free in-game instance has the tag, so if every copy of that tag is claimed
	/// the scarf falls back to a plain trail.
	/// </summary>
	bool ScarfHaveParticles(ScarfEffectTag tag)
	{
		bool bfind = false;
		int itotal = lsparticleIngame.Count;
		twScarfParticleBase tempparticle = null;

		for (int i = 0; i < lsparticleIngame.Count; i++) {
			tempparticle = lsparticleIngame[i];
			if (tempparticle.particletag == tag && !tempparticle.bUsed)
			{
				bfind = true;
				break;
			}
		}
		return bfind;
	}

	public void InitInGameScarf()
	{
		// Only instances flagged bUsed are released here, then the active list is emptied so state
		// changes act on the new setup alone.
		if (lsparticleIngame.Count > 0)
		{
			lsparticleIngame.ForEach((twScarfParticleBase pb)=>{
				if (pb.bUsed)
				{
					pb.bUsed = false;
					pb.transform.parent = this.transform;
					pb.transform.localPosition = Vector3.zero;
					pb.gameObject.SetActive(false);
				}
			});
		}

		lsparticleIngameAcitived.Clear ();
		twHero hero = twGameManager.GetGameManager().Hero;
		LineRenderer CenterTrail = hero.ScarfRoot.FindChild(TrailName_center).gameObject.GetComponent<LineRenderer>();
		LineRenderer LeftTrail = hero.ScarfRoot.FindChild(TrailName_left).gameObject.GetComponent<LineRenderer>();
		LineRenderer RightTrail = hero.ScarfRoot.FindChild(TrailName_right).gameObject.GetComponent<LineRenderer>();
		twScarfShowControl scarfconfig = Singleton<ScarfManager>.Instance.GetCurrentScarfShowConfig();
		// The current scarf's value is cast to ScarfEffectTag, so particles are matched to scarves
		// by numeric value.
		ScarfEffectTag scarftag = (ScarfEffectTag)Singleton<ScarfManager>.Instance.GetCurrentActiveScarf();
		InGameScarfStyle scarfstyle = InGameScarfStyle.iSingle;
		int itotal = lsparticleIngame.Count;
		twScarfParticleBase tempparticle = null;
		//check we have a particle for this scarf,if not then make a normal scarf
		if (!ScarfHaveParticles(scarftag))
		{
			//no particle exist
			if (scarfconfig.scarfstyle == InGameScarfStyle.iSingle)
			{
				//normal scarf
				hero.SingleScarfLength = scarfconfig.singleScarfLength;
				hero.fSingleStartWidth = scarfconfig.fsingleScarfStartWidth;
				hero.fSingleEndWidth = scarfconfig.fsingleScarfEndWidth;
				CenterTrail.gameObject.SetActive(true);
				LeftTrail.gameObject.SetActive(false);
				RightTrail.gameObject.SetActive(false);
				CenterTrail.sharedMaterial = scarfconfig._scarfGameMaterial;
				hero.lsScarfRenders.Add(CenterTrail);
			}
			else
			{
				//multi scarf
				hero.MultiScarfLength = scarfconfig.multiScarfLength;
				hero.fMultiStartWidth = scarfconfig.fmultiScarfStartWidth;
				hero.fMultiEndWidth = scarfconfig.fmultiScarfEndWidth;
				CenterTrail.gameObject.SetActive(false);
				LeftTrail.gameObject.SetActive(true);
				RightTrail.gameObject.SetActive(true);
				hero.lsScarfRenders.Add(LeftTrail);
				hero.lsScarfRenders.Add(RightTrail);
				LeftTrail.sharedMaterial = scarfconfig._scarfGameMaterial;
				RightTrail.sharedMaterial = scarfconfig._scarfGameMaterial;
			}
			
			// The completion event is raised in this fallback and in both attach branches; a
			// matching particle whose scarfconfig style is neither single nor two-scarf reaches
			// the final break without raising it.
			_gEvent.ScarfInitComplete();
			return;
		}
		
		itotal = lsparticleIngame.Count;
		tempparticle = null;
		// Only the first free instance with the scarf's tag is attached, and the break after each
		// branch stops the search.
		for (int i = 0; i < lsparticleIngame.Count; i++)
		{
			tempparticle = lsparticleIngame[i];
			if (tempparticle.particletag == scarftag && !tempparticle.bUsed)
			{
				scarfstyle = scarfconfig.scarfstyle;
				if (scarfstyle == InGameScarfStyle.iSingle)
				{
					//find single style
					if (lsparticleIngameAcitived.Count > 1)
					{
						break;
					}

					CenterTrail.gameObject.SetActive(true);
					LeftTrail.gameObject.SetActive(false);
					RightTrail.gameObject.SetActive(false);
					hero.lsScarfRenders.Add(CenterTrail);
					
					hero.SingleScarfLength = scarfconfig.singleScarfLength;
					hero.fSingleStartWidth = scarfconfig.fsingleScarfStartWidth;
					hero.fSingleEndWidth = scarfconfig.fsingleScarfEndWidth;
					
					CenterTrail.sharedMaterial = scarfconfig._scarfGameMaterial;
					
					
					tempparticle.bUsed = true;
					// Parented to the centre trail so the particle moves with it, placed at the
					// prefab's own offset.
					tempparticle.transform.parent = CenterTrail.transform;
					tempparticle.transform.localPosition = tempparticle.offset;
					tempparticle.gameObject.SetActive(true);
					lsparticleIngameAcitived.Add(tempparticle);
					_gEvent.ScarfInitComplete();
					break;
				}

				if (scarfstyle == InGameScarfStyle.iTwoScarf)
				{
					//mutli style
					if (lsparticleIngameAcitived.Count > 1)
					{
						break;
					}

					CenterTrail.gameObject.SetActive(false);
					LeftTrail.gameObject.SetActive(true);
					RightTrail.gameObject.SetActive(true);
					hero.lsScarfRenders.Add(LeftTrail);
					hero.lsScarfRenders.Add(RightTrail);
					
					LeftTrail.sharedMaterial = scarfconfig._scarfGameMaterial;
					RightTrail.sharedMaterial = scarfconfig._scarfGameMaterial;
					
					hero.MultiScarfLength = scarfconfig.multiScarfLength;
					hero.fMultiStartWidth = scarfconfig.fmultiScarfStartWidth;
					hero.fMultiEndWidth = scarfconfig.fmultiScarfEndWidth;

					tempparticle.bUsed = true;
					// For two scarves the particle goes on the trails' shared parent, so it
					// follows the scarf root rather than either trail.
					tempparticle.transform.parent = CenterTrail.transform.parent;
					tempparticle.transform.localPosition = tempparticle.offset;
					tempparticle.gameObject.SetActive(true);
					lsparticleIngameAcitived.Add(tempparticle);
					_gEvent.ScarfInitComplete();
					break;
				}
				break;
			}
		}
	}

	public void HideInGameScarf()
	{

	}

    public void ShowInGameScarf()
    {

    }

	/// <summary>
	/// If no instance with prevtag is free or already on this slot, the slot's current particle is
	/// returned and only the sprite changes. Otherwise the slot's particle is released and the
	/// first free prevtag instance is attached. Example: a slot holds a prevtag instance; the
	/// Exists test passes because it sits on objectpos, the release frees it, and the loop then
	/// claims the lowest-index free prevtag instance, possibly the same one.
	/// </summary>
	public void ShowMainMenuScarfPreview(ScarfEffectTag lasttag,ScarfEffectTag prevtag,Transform objectpos,SpriteRenderer sprender,Sprite prevsprite)
	{
		if (!lsparticle.Exists((twScarfParticleBase pb)=>pb.particletag == prevtag && (!pb.bUsed || pb.transform.parent == objectpos)))
		{
			twScarfParticleBase tempparticle = null;
			//no particle exist
			if(dictParticleUsed.Count > 0)
			{
				//last particle exist remove it
				if (dictParticleUsed.TryGetValue(objectpos,out tempparticle))
				{
					tempparticle.bUsed = false;
					tempparticle.transform.parent = this.transform;
					tempparticle.transform.localPosition = Vector3.zero;
					tempparticle.gameObject.SetActive(false);
					dictParticleUsed.Remove(objectpos);
				}
				// The sprite is swapped whether or not the slot held a particle.
				sprender.sprite = prevsprite;
			}
			else
			{
				sprender.sprite = prevsprite;
			}
		}
		else
		{
			twScarfParticleBase tempparticle = null;
			
			if (dictParticleUsed.TryGetValue(objectpos,out tempparticle))
			{
				tempparticle.bUsed = false;
				tempparticle.transform.parent = this.transform;
				tempparticle.transform.localPosition = Vector3.zero;
				tempparticle.gameObject.SetActive(false);
				dictParticleUsed.Remove(objectpos);
			}

			int itotal = lsparticle.Count;
			for (int i = 0; i < itotal; i++) {
				if (lsparticle[i].particletag == prevtag && !lsparticle[i].bUsed)
				{
					tempparticle = lsparticle[i];
					tempparticle.bUsed = true;
					tempparticle.transform.parent = objectpos;
					tempparticle.transform.localPosition = tempparticle.offset;
					tempparticle.gameObject.SetActive(true);
					dictParticleUsed.Add(objectpos,tempparticle);
					sprender.sprite = prevsprite;
					break;
				}
			}
		}
	}

	/// <summary>
	/// With bshow the slot's current particle is released, then the first free instance with the
	/// tag is attached; if none is free the slot is left empty. Without bshow the slot's particle
	/// is released only when its tag matches, so hiding with a different tag leaves it in place.
	/// </summary>
	public void ShowMainMenuScarfParticle(ScarfEffectTag tag,Transform objectpos,bool bshow)
	{
		twScarfParticleBase tempparticle = null;
		if(bshow)
		{

			if (dictParticleUsed.TryGetValue(objectpos,out tempparticle))
			{
				tempparticle.bUsed = false;
				tempparticle.transform.parent = this.transform;
				tempparticle.transform.localPosition = Vector3.zero;
				tempparticle.gameObject.SetActive(false);
				dictParticleUsed.Remove(objectpos);
				int itotal = lsparticle.Count;
				for (int i = 0; i < itotal; i++) {
					if (lsparticle[i].particletag == tag && !lsparticle[i].bUsed)
					{
						tempparticle = lsparticle[i];
						tempparticle.bUsed = true;
						tempparticle.transform.parent = objectpos;
						tempparticle.transform.localPosition = tempparticle.offset;
						tempparticle.gameObject.SetActive(true);
						dictParticleUsed.Add(objectpos,tempparticle);
						break;
					}
				}
			}
			else
			{
				int itotal = lsparticle.Count;
				for (int i = 0; i < itotal; i++) {
					if (lsparticle[i].particletag == tag && !lsparticle[i].bUsed)
					{
						tempparticle = lsparticle[i];
						tempparticle.bUsed = true;
						tempparticle.transform.parent = objectpos;
						tempparticle.transform.localPosition = tempparticle.offset;
						tempparticle.gameObject.SetActive(true);
						dictParticleUsed.Add(objectpos,tempparticle);
						break;
					}
				}
			}
		}
		else
		{
			if (dictParticleUsed.TryGetValue(objectpos,out tempparticle))
			{
				int itotal = lsparticle.Count;
				for (int i = 0; i < itotal; i++) {
					// This loop only confirms the slot's instance belongs to the main-menu pool
					// before releasing it.
					if (tempparticle == lsparticle[i] && tempparticle.particletag == tag)
					{
						tempparticle.bUsed = false;
						tempparticle.transform.parent = this.transform;
						tempparticle.transform.localPosition = Vector3.zero;
						tempparticle.gameObject.SetActive(false);
						dictParticleUsed.Remove(objectpos);
						break;
					}
				}
			}
		}
	}
}
