/*
 * Holds hero view settings (Keyword, two 0 to 1 sliders and an Animator) and an enabled flag.
 * Awake passes its own transform to GetGameObject when Keyword is non-empty, then always calls
 * SetEnabled(false), so every instance starts disabled.
 */
using UnityEngine;
using DG.Tweening;

// For send command to hero view........
public class HeroViewEffects : MonoBehaviour {
	
	/// <summary>
	/// hero name
	/// </summary>
	public string	Keyword;
	
	[Range (0, 1)]
	public float EffectAmount;
	
	[Range (0, 1)]
	public float AddOnParam;
	
	public bool HeroEnabled;
	
	public Animator	am;
	
	/// <summary>
	/// Current Hero Lock Status
	/// </summary>
	private bool	curEnabled;
	
	/// <summary>
	/// Set color from tint to normal effect enbaled
	/// </summary>
	private float prefEffectAmount = 0.001f;
	
	/// <summary>
	/// Awake
	/// </summary>
	void Awake()
	{
		// An empty or null Keyword skips the GetGameObject call entirely; SetEnabled still runs.
		if(!string.IsNullOrEmpty(Keyword))
		{
			GetGameObject( this.gameObject.transform );
		}
		
		SetEnabled(false);
	}

	/// <summary>
	/// Sets the enabled to hero.
	/// </summary>
	/// <param name='bEnable'>
	/// B enable.
	/// </param>
	public void SetEnabled(bool bEnable)
	{
		HeroEnabled 	= bEnable;
		// curEnabled is set to the opposite of HeroEnabled, so after any call the two flags
		// differ.
		curEnabled		= !HeroEnabled;
	}
	/// <summary>
	/// Gets the game object.
	/// </summary>
	/// <param name='ts'>
	/// Ts.
	/// </param>
	private void GetGameObject(Transform ts)
	{

	}
	
	/// <summary>
	/// Enables hero
	/// </summary>
	public void EnableHero( TweenCallback Completed )
	{
	}
	
	private void OnEnbaleCompleted()
	{
	}
	
	/// <summary>
	/// Disables hero.
	/// </summary>
	public void DisableHero()
	{
	}
	
	/// <summary>
	/// Updates the sprite parameter.
	/// </summary>
	/// <param name='fAmout'>
	/// EffectAmount.
	/// </param>
	private void UpdateSpriteParam(float fAmout)
	{
		
	}
	
	/// <summary>
	/// Raises the enable event.
	/// </summary>
	private void OnEnable()
	{
	}
	
	private void OnDisable()
	{
	}
	
	private void OnUnLockCurrentHero()
	{
	}
	
	void Update()
	{
		
	}
}
