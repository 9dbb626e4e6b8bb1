/*
 * Keeps fixed-size pools of hidden effect objects, one pool per effect kind, built once in Awake,
 * and lends a pooled effect to a caller GameObject on request. Each Set call first looks the
 * caller up in that kind's dictionary, so a caller that already holds an effect reuses it.
 * Otherwise the call takes the first pool entry whose InUse is false and records the pairing. The
 * matching Free call hides the effect and removes the pairing. Scarf effects are not pooled: one
 * control object is created, and every scarf call is forwarded to it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Linq;

public class twParticleManager : Singleton<twParticleManager> {
	public twButtonEdgeEffect edgeEffectPrefab;
	public twStarFlashEffect starEffectPrefab;
	public twParticleFire fireEffectPrefab;    
    public twParticleUpgradeStar upgradestarPrefab;

    public twParticleHighScoreStar highscorestarPrefab;

    public twScarfParticleControl scarfpariticlPrefab;
    private twScarfParticleControl scarfpariticlControl;

    /// <summary>
    /// Pool size for edge effects, read only in InitPrefabs, so changing it later has no effect. At
    /// zero or below, the loop adds nothing and every SetEgdeEffectList call finds no free entry.
    /// </summary>
    public int EdgeEffectCount = 4;
    private List<twButtonEdgeEffect> lsEdgeEffect = new List<twButtonEdgeEffect>();
    /// <summary>
    /// Maps a caller GameObject to the edge effect lent to it. Because the caller is the key, each
    /// caller holds at most one edge effect at a time.
    /// </summary>
    private Dictionary<GameObject, twButtonEdgeEffect> dictedgeEffect = new Dictionary<GameObject, twButtonEdgeEffect>(); 

    public int StarFlashCount = 2;
    private List<twStarFlashEffect> lsStarFlash = new List<twStarFlashEffect>();
    private Dictionary<GameObject, twStarFlashEffect> dictStarFlash =
        new Dictionary<GameObject, twStarFlashEffect>();

    public int FireEffectCount = 2;
    private List<twParticleFire> lsFireEffect = new List<twParticleFire>();
    private Dictionary<GameObject, twParticleFire> dictFireEffect = new Dictionary<GameObject, twParticleFire>(); 


    public int UpgradeStarCount = 2;
    private List<twParticleUpgradeStar> lsUpgradeStar = new List<twParticleUpgradeStar>();
    private Dictionary<GameObject, twParticleUpgradeStar> dictUpgradeStar = new Dictionary<GameObject, twParticleUpgradeStar>(); 

    public int HighscoreStarCount = 2;
    private List<twParticleHighScoreStar> lsHighScoreStar = new List<twParticleHighScoreStar>();
    private Dictionary<GameObject, twParticleHighScoreStar> dictHighScoreStar = new Dictionary<GameObject, twParticleHighScoreStar>();


    /// <summary>
    /// Every pooled effect of every kind, read only by HideAllParticles. The scarf control is not
    /// in it.
    /// </summary>
    private List<twParticleBase> lsAllParticles = new List<twParticleBase>();

	// Use this for initialization
	void Awake () {
        // Pools are built in Awake, which Unity runs before Start, so the effects exist before
        // Start methods in the same scene load ask for them.
        SetAsPersistant();
        InitPrefabs();
	}
    private void InitPrefabs()
    {
        Debug.Log("twParticleManager StartInit");

        // Dictionaries are cleared whether or not the prefab is set, but each list is cleared only
        // when a new pool is about to be filled.
        dictedgeEffect.Clear(); 
        if (edgeEffectPrefab != null)
        {
            lsEdgeEffect.Clear();
            for (int i = 0; i < EdgeEffectCount; i++)
            {
                // Each copy is deactivated at once so the pool stays invisible until a caller
                // claims it. It is parented to the manager so all pooled effects sit under one
                // object.
                var go = (twButtonEdgeEffect)Instantiate(edgeEffectPrefab);
                go.gameObject.SetActive(false);
                go.transform.parent = transform;
                lsEdgeEffect.Add(go);
                lsAllParticles.Add(go);
            }
 
        } 
        dictStarFlash.Clear();
        if (starEffectPrefab != null)
        {
            lsStarFlash.Clear();
            for (int i = 0; i < StarFlashCount; i++)
            {
                var go = (twStarFlashEffect)Instantiate(starEffectPrefab);
                go.gameObject.SetActive(false);

                go.transform.parent = transform;
                
                lsStarFlash.Add(go);
                lsAllParticles.Add(go);
            }

        } 

        dictFireEffect.Clear();
        if (fireEffectPrefab != null)
        {
            lsFireEffect.Clear();
            for (int i = 0; i < FireEffectCount; i++)
            {
                var go = (twParticleFire)Instantiate(fireEffectPrefab);
                go.gameObject.SetActive(false);

                go.transform.parent = transform;

                lsFireEffect.Add(go);
                lsAllParticles.Add(go);
            }

        }

        dictUpgradeStar.Clear();
        if (upgradestarPrefab != null) {
            lsUpgradeStar.Clear(); 
            for (int i = 0; i < UpgradeStarCount; i++)
            {
                var go = (twParticleUpgradeStar)Instantiate(upgradestarPrefab);
                go.gameObject.SetActive(false); 
                go.transform.parent = transform; 
                lsUpgradeStar.Add(go);
                lsAllParticles.Add(go);
            } 
        }

        dictHighScoreStar.Clear();
        if (highscorestarPrefab != null)
        {
            lsHighScoreStar.Clear();
            for (int i = 0; i < HighscoreStarCount; i++)
            {
                var go = (twParticleHighScoreStar)Instantiate(highscorestarPrefab);
                go.gameObject.SetActive(false);
                go.transform.parent = transform;
                lsHighScoreStar.Add(go);
                lsAllParticles.Add(go);
            }
        }

        //init scarf prefab 
        scarfpariticlControl = (twScarfParticleControl)Instantiate(scarfpariticlPrefab);
        // The scarf control is left active at the manager's local origin, and every scarf method
        // below forwards to this one instance.
        scarfpariticlControl.gameObject.SetActive(true);
        scarfpariticlControl.transform.parent = transform; 
        scarfpariticlControl.transform.localPosition = Vector3.zero;


        Debug.Log("twParticleManager EndInit");
    }

    /// <summary>
    /// Deactivates only pool entries not flagged InUse, so effects currently lent to callers keep
    /// playing.
    /// </summary>
    public void HideAllParticles()
    {
        lsAllParticles.ForEach(pb =>
        {
            if (!pb.InUse)
            {
                pb.gameObject.SetActive(false);
            }
        }); 
    }

    /// <summary>
    /// Lends an edge effect to go and hands it the path lists. A go that already holds one keeps it
    /// and gets the new paths; otherwise the first free entry is taken. Example: with
    /// EdgeEffectCount 4 and four callers holding effects, a fifth caller gets nothing, and the
    /// call does nothing until FreeEdgeEffects releases one. go must be non-null because it is a
    /// dictionary key.
    /// </summary>
    public void SetEgdeEffectList(GameObject go, List<Vector3> lsvtPah, List<Vector3> lsvtPath2 = null)
    {
        //check object already exist?
        twButtonEdgeEffect ebe = null;
        if (dictedgeEffect.TryGetValue(go, out ebe))
        {
            ebe.InUse = true; 
        }
        else
        {
            for (int i = 0; i < lsEdgeEffect.Count; i++)
            {
                if (!lsEdgeEffect[i].InUse)
                {
                     
                    // Add cannot hit a duplicate key here, because TryGetValue just failed for go.
                    dictedgeEffect.Add(go, lsEdgeEffect[i]);
                    lsEdgeEffect[i].InUse = true;
                    ebe = lsEdgeEffect[i];
                    break;
                }
            }
          
        }
        
        if (ebe != null)
        {
            ebe.gameObject.SetActive(true);
            ebe.SetEffectList(lsvtPah, lsvtPath2); 
        }
    }
    /// <summary>
    /// Toggles only the particle display of the effect lent to go; the claim and the pairing stay
    /// in place. Callers with no effect are ignored.
    /// </summary>
    public void ShowEdgeEffects(GameObject go, bool bShow)
    {
        twButtonEdgeEffect ebe = null;
        if (dictedgeEffect.TryGetValue(go, out ebe))
        {
            ebe.ShowParticle(bShow);
        }
    }
    /// <summary>
    /// Releases the effect lent to go. Clearing InUse and removing the pairing lets the next
    /// SetEgdeEffectList caller pick it up. Unknown callers are ignored.
    /// </summary>
    public void FreeEdgeEffects(GameObject go)
    {
        twButtonEdgeEffect ebe = null;
        if (dictedgeEffect.TryGetValue(go, out ebe))
        {
            ebe.ShowParticle(false);
            ebe.InUse = false;
            ebe.gameObject.SetActive(false);
            dictedgeEffect.Remove(go);
        }
    }

    /// <summary>
    /// Dispatches to the pooled kind named by type. Edge effects are not reached through here and
    /// use their own methods; any other type value does nothing.
    /// </summary>
    public void SetParticle(twParticleType type, GameObject go, Vector3 vtpos)
    {
        switch (type)
        {
            case twParticleType.starflash:
                SetStarFlash(go, vtpos);
                break;
            case twParticleType.fireburning:
                SetFireEffect(go, vtpos);
                break;
            case twParticleType.upgradestar:
                SetUpgradeStarEffect(go, vtpos);
                break;
            case twParticleType.highscorestar:
                SetHighScoreStarEffect(go, vtpos);
                break;
            default:
                break;
        } 

    }
    public void FreeParticle(twParticleType type, GameObject go)
    {
        switch (type)
        {
            case twParticleType.starflash:
                FreeStarFlash(go);
                break;
            case twParticleType.fireburning:
                FreeFireEffect(go);
                break;
            case twParticleType.upgradestar:
                FreeUpgradeStarEffect(go);
                break;
            case twParticleType.highscorestar:
                FreeHighScoreStarEffect(go);
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Reuses go's star flash if it has one, restarting it at vtPos; otherwise claims the first
    /// free entry. With all StarFlashCount entries claimed, a new caller gets no effect.
    /// </summary>
    private void SetStarFlash(GameObject go, Vector3 vtPos)
    {
        twStarFlashEffect sfe = null;
        if (dictStarFlash.TryGetValue(go, out sfe))
        {
            sfe.InUse = true;
        }
        else
        {
            for (int i = 0; i < lsStarFlash.Count; i++)
            {
                if (!lsStarFlash[i].InUse)
                {

                    dictStarFlash.Add(go, lsStarFlash[i]); 
                    lsStarFlash[i].InUse = true;
                    sfe = lsStarFlash[i];
                    break;
                }
            }
        }
        if (sfe != null)
        {
            sfe.StartEffect(vtPos);
        }
    }
    /// <summary>
    /// Hides the effect and drops the pairing, so go no longer owns it; the next SetStarFlash for
    /// go searches the pool again.
    /// </summary>
    private void FreeStarFlash(GameObject go)
    {
        twStarFlashEffect sfe = null;
        if (dictStarFlash.TryGetValue(go, out sfe))
        { 
            sfe.ShowParticle(false);
            dictStarFlash.Remove(go);  
        }
    }

    /// <summary>
    /// Same lookup-then-claim pattern as SetStarFlash, except that this method does not set InUse
    /// itself. The pool search reads InUse, so whether this entry counts as taken is left to the
    /// effect's own StartEffect.
    /// </summary>
    private void SetFireEffect(GameObject go, Vector3 vtPos)
    {
        twParticleFire sfe = null;
        if (dictFireEffect.TryGetValue(go, out sfe))
        {
            
        }
        else
        {
            for (int i = 0; i < lsFireEffect.Count; i++)
            {
                if (!lsFireEffect[i].InUse)
                {

                    dictFireEffect.Add(go, lsFireEffect[i]);
                    sfe = lsFireEffect[i];
                    break;
                }
            }
        }
        if (sfe != null)
        {
            sfe.StartEffect(vtPos);
        }
    }
    private void FreeFireEffect(GameObject go)
    {
        twParticleFire sfe = null;
        if (dictFireEffect.TryGetValue(go, out sfe))
        {
            sfe.ShowParticle(false);
            dictFireEffect.Remove(go);
        }
    }


    /// <summary>
    /// For upgrade stars, StartEffect sets InUse to true, so later searches skip a claimed entry.
    /// ShowParticle(false) in FreeUpgradeStarEffect clears InUse, which returns the entry to the
    /// pool.
    /// </summary>
    private void SetUpgradeStarEffect(GameObject go, Vector3 vtPos)
    {
        twParticleUpgradeStar ef = null;
        if (dictUpgradeStar.TryGetValue(go, out ef))
        {

        }
        else
        {
            for (int i = 0; i < lsUpgradeStar.Count; i++)
            {
                if (!lsUpgradeStar[i].InUse)
                {

                    dictUpgradeStar.Add(go, lsUpgradeStar[i]);
                    ef = lsUpgradeStar[i];
                    break;
                }
            }
        }
        if (ef != null)
        {
            ef.StartEffect(vtPos);
        }
    }
    private void FreeUpgradeStarEffect(GameObject go)
    {
        twParticleUpgradeStar ef = null;
        if (dictUpgradeStar.TryGetValue(go, out ef))
        {
            ef.ShowParticle(false);
            dictUpgradeStar.Remove(go);
        }
    }

    /// <summary>
    /// Same claim pattern as SetUpgradeStarEffect, applied to the high-score pool; an existing
    /// pairing restarts its effect at vtPos.
    /// </summary>
    private void SetHighScoreStarEffect(GameObject go, Vector3 vtPos)
    {
        twParticleHighScoreStar ef = null;
        if (dictHighScoreStar.TryGetValue(go, out ef))
        {

        }
        else
        {
            for (int i = 0; i < lsHighScoreStar.Count; i++)
            {
                if (!lsHighScoreStar[i].InUse)
                {

                    dictHighScoreStar.Add(go, lsHighScoreStar[i]);
                    ef = lsHighScoreStar[i];
                    break;
                }
            }
        }
        if (ef != null)
        {
            ef.StartEffect(vtPos);
        }
    }
    private void FreeHighScoreStarEffect(GameObject go)
    {
        twParticleHighScoreStar ef = null;
        if (dictHighScoreStar.TryGetValue(go, out ef))
        {
            ef.ShowParticle(false);
            dictHighScoreStar.Remove(go);
        }
    }

    /// <summary>
    /// Scarf calls pass straight to the single control instance created in InitPrefabs, so they
    /// work only after Awake has run.
    /// </summary>
    public void ShowMainMenuScarfParticle(ScarfEffectTag tag, Transform objectpos, bool bshow)
    {
        scarfpariticlControl.ShowMainMenuScarfParticle(tag, objectpos, bshow);
    }
    public void ShowMainMenuScarfPreview(ScarfEffectTag lasttag, ScarfEffectTag prevtag, Transform objectpos, SpriteRenderer sprender, Sprite prevsprite)
    {  
        scarfpariticlControl.ShowMainMenuScarfPreview(lasttag, prevtag, objectpos,sprender, prevsprite);
    }

    //Ingame scarf
    public void InitInGameScarf()
    {
        scarfpariticlControl.InitInGameScarf(); 
    }
    public void HideInGameScarf()
    {
        scarfpariticlControl.HideInGameScarf();
    }
    public void ShowInGameScarf()
    {
        scarfpariticlControl.ShowInGameScarf();
    }
}
