/*
 * A skill that only sets its Name to "GhostShockWave" in Awake; every override just calls the base
 * method, so it otherwise behaves exactly like eSkillBase.
 */
using UnityEngine;
using braveLio;
using DG.Tweening;

namespace braveLio
{	// For special skill
	public class eSkillGhostShockWave : eSkillBase
	{
		public eSkillGhostShockWave()
		{
			
		}
		
		void Awake()
		{
			this.Name = "GhostShockWave";
		}
		
		// Use this for initialization
		void Start ()
		{
		}
		
		public override void InitSkill()
		{
			base.InitSkill();
		}
		
		/// <summary>
		/// Casts the skill effect.
		/// </summary>
		protected override void CastSkillEffect()
		{
			base.CastSkillEffect();
		}
		
		protected override void StopCast()
		{
			base.StopCast();
		}
		
	}	// EOF
}
