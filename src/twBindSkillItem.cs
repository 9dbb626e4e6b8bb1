/*
 * Base for timed skill items bound to a hero. The item alternates between an active phase of
 * BaseDuration seconds and a cooldown of BaseCoolDown seconds, counted in FixedUpdate only while
 * the game is Playing and the hero is not in the shop. BaseDuration -1 turns the cycle off.
 * _active starts false, so a new item cools down first. In Start, if the hero's bound item has the
 * same runtime type and is a different instance, this item's settings are copied into it and this
 * component is destroyed.
 */
using UnityEngine;

public class twBindSkillItem : twItems {
	
	public HeroSkillTag _skillTag;
	#region Timer
	
	protected bool _active;
	protected float currentDuration;
	protected float currentCoolDown;
	
	[Header("SkillEffect")]
	public bool bScreenEffect = false;
	public bool bEffectPlayed = false;
	protected twHero currentHero;
	public Sprite SkillEffectBG;
	
    [Header("Duration Item")]
    public float BaseDuration = 30.0f;
    
    public float BaseCoolDown = 20.0f;
    
    public bool SkillActive{
        get{
            return _active;
        }
    }
    
    public float TimeLeft{
        get{
            // Example: BaseDuration 30 and currentDuration 12 give 18 seconds left.
            return (BaseDuration - currentDuration);
        }
    }
    
    //recharge progress 0 - 1.0f
    public float TimeCoolDown{
        get{
            // Example: 5 of 20 seconds elapsed gives 0.25.
            return  (currentCoolDown / BaseCoolDown);
        }
    }
    
    protected virtual void Start()
    {
        if(GetComponent<twHero>() != null)
        {
            currentHero = GetComponent<twHero>();
            bool destroy = false;
            if (currentHero.twBindInventory.GetType() == this.GetType() && currentHero.twBindInventory != this)
            {
                currentHero.twBindInventory.ResetParam(this);
                destroy = true;
            }
            if (destroy)
                GameObject.Destroy(this);
        }
        
    }

    public virtual void FixedUpdate()
    {
        if (currentHero != null && twGameManager.GetGameManager().CurrentGameStatus == twGameManager.GameStatus.Playing)
        {
            if (BaseDuration != -1 && !currentHero.IsInShop)
            {
                if (SkillActive)
                {
                    currentDuration += Time.fixedDeltaTime;
                    twUIManager.Instance.InGameHud.UpdateSkillItemTimer(this);
                    if(bScreenEffect && !bEffectPlayed)
                        twUIManager.Instance.InGameHud.UpdateSkillItemEffect(this);
                    // Reaching the duration starts the cooldown with both counters at zero.
                    if (currentDuration >= BaseDuration)
                        EndTimer();
                }
                else
                {
                    currentCoolDown += Time.fixedDeltaTime;
                    twUIManager.Instance.InGameHud.UpdateSkillItemCoolDown(this);
                    // The played flag is cleared during cooldown, so the screen effect can run
                    // again in the next active phase.
                    if(bScreenEffect && bEffectPlayed){
                        bEffectPlayed = false;
                        twUIManager.Instance.InGameHud.UpdateSkillItemEffect(this);
                    }
                        
                    if (currentCoolDown >= BaseCoolDown)
                        StartTimer();
                }
            }
        }
    }

    
    /// <summary>
    /// Copies configuration only and forces the inactive state; the elapsed counters are left as
    /// they are.
    /// </summary>
    protected virtual void ResetParam(twBindSkillItem oriItem)
    {
        _active = false;
        _skillTag = oriItem._skillTag;
        BaseDuration = oriItem.BaseDuration;
        BaseCoolDown = oriItem.BaseCoolDown;
        SkillEffectBG = oriItem.SkillEffectBG;
        bScreenEffect = oriItem.bScreenEffect;
    }
    protected virtual void EndTimer()
    {
        currentCoolDown = 0f;
        currentDuration = 0f;
        _active = false;
    }
    protected virtual void StartTimer()
    {
        currentCoolDown = 0f;
        currentDuration = 0f;
        _active = true;
    }
    #endregion
}
