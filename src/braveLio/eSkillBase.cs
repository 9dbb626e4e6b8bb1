/*
 * Base class for a timed skill. InitSkill builds, under this object, one cast effect and a fixed
 * number of projectile units. Each unit gets its own hit effect, eSkillUnitBase and eMoveBase, and
 * follows a path from GeneratePathBase; InitSkill then starts CastSkillProc. Every CoolDown
 * seconds that loop restarts the cast particles and hands off to the SkillCastActionBase
 * component. When a unit's move ends, its eSkillUnitBase calls OnUnitMoveComplete, which plays
 * that unit's hit effect where it stopped and parks the unit back at the origin. lsSkillUnit,
 * lsHitEffect and lsDymanicUnit are filled together, so one index names the same unit in all
 * three.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

namespace braveLio
{
	// All Skill Super Class
	public class eSkillBase : MonoBehaviour
	{
		
		/// <summary>
		/// Used to stop the skill cast loop
		/// </summary>
		protected bool			bstopcast	= false;
		
		
		// String - SkillName
		private string			sname		= string.Empty;
		/// <summary>
		/// Upper bound for CoolDown; InitSkill treats a CoolDown of this value or more as disabled
		/// and builds nothing.
		/// </summary>
		protected const int		MAX_COOLDOWN = 999;
		private int				ilayer;
		
		/// <summary>
		/// SkillCase: Caster Ability
		/// </summary>
		public SkillCastActionBase.eCastType CastType;
		
		/// <summary>
		/// Skill Prefab Count
		/// </summary>
		public int				SkillUnitCounts				;
		
		/// <summary>
		/// Cast effect gameobject
		/// </summary>
		public GameObject		CaseEffectPrefab			;
		
		/// <summary>
		/// Skill Unit
		/// </summary>
		public GameObject		SkillUnitPrefab				;
		
		/// <summary>
		/// Skill Unit Hit Effect
		/// </summary>
		public GameObject		HitEffectPrefab				;
		
		/// <summary>
		/// Skill MotionRef
		/// </summary>
		public GameObject		MotionRefPrefab				;
		
		/// <summary>
		/// Skill movement template
		/// </summary>
		public eMoveBase		MotionTemplate				;
		
		/// <summary>
		/// Attack cooldown
		/// </summary>
		public float			CoolDown					;
		
		/// <summary>
		/// Attack damage
		/// </summary>
		public float			Damage						;
		
		/// <summary>
		/// Motion speed
		/// </summary>
		public float 			Speed						;
		
		/// <summary>
		/// The live time before motion stop
		/// </summary>
		public float			LiveTime					;
		
		protected SkillCastActionBase 		castskill		;
		protected GeneratePathBase			gp				;
		
		// List - Skill Cast effect
		protected List<GameObject> lsCastEffect = new List<GameObject>();
		
		// List - Skill Units
		protected List<GameObject> lsSkillUnit 	= new List<GameObject>();
		
		// List - Skill hit effect
		protected List<GameObject> lsHitEffect	= new List<GameObject>();
		
		// List - Skill action
		protected List<eSkillUnitBase> lsDymanicUnit = new List<eSkillUnitBase>();
		
		/// <summary>
		/// Move ease type
		/// </summary>
		public DG.Tweening.Ease ease = Ease.Linear;
		
		/// <summary>
		/// The cast skill wait
		/// </summary>
		protected WaitForSeconds wait;
		
		/// <summary>
		/// The Cast skill cd wait
		/// </summary>
		protected WaitForSeconds waitcast;
		
		/// <summary>
		/// The game object offset
		/// </summary>
		public Vector3 vtOffset = Vector3.zero;
		
		/// <summary>
		/// The cast skill effect time long
		/// </summary>
		protected float fCastTimgLong;
		
		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>
		/// The name.
		/// </value>
		public string Name {
			get{return sname;}
			set{sname = value;}
		}
		
		/// <summary>
		/// Gets or sets the layer.
		/// </summary>
		/// <value>
		/// The layer.
		/// </value>
		public int Layer { 
			get { return ilayer; }
			set { ilayer = value; }
		}
		
		/// <summary>
		/// Resets the content.
		/// </summary>
		public virtual void ResetContent()
		{
			// Only drops the list references; the instantiated objects are not destroyed here. The
			// unit lists are emptied together, so their indices stay aligned.
			lsCastEffect.Clear();
			lsSkillUnit.Clear ();
			lsHitEffect.Clear ();
			lsDymanicUnit.Clear ();
		}
		
		/// <summary>
		/// Inits the skill.
		/// </summary>
		public virtual void InitSkill()
		{
			transform.localPosition = vtOffset;
			
			this.ResetContent();
			
			// Only a CoolDown strictly between 0 and MAX_COOLDOWN starts the skill. For 0, a
			// negative value or 999 the method returns after positioning and clearing, so no units
			// exist and CastSkillProc never runs.
			if (CoolDown > 0f && CoolDown < MAX_COOLDOWN) 
			{
				wait = new WaitForSeconds(CoolDown);
			}
			else
			{
				return;
			}
			
			gp 		= MotionRefPrefab.GetComponent<GeneratePathBase>();
			// The count must be set before GeneratePathPoints, because the loop below asks for one
			// path per unit through GetPathAt(i).
			gp.ColloectionCount = SkillUnitCounts;
			gp.GeneratePathPoints();
			
			castskill = SkillCastActionBase.AddComponent(gameObject, CastType);
			castskill.SetParam(this, SkillUnitCounts);
			
			// Skill Cast Effect
			GameObject gocast = (GameObject)Instantiate(CaseEffectPrefab);
			gocast.transform.parent = transform;
			gocast.transform.localPosition = Vector3.zero;
			fCastTimgLong = gocast.GetComponent<ParticleSystem>().duration;
			
			// The cast particle duration is capped at CoolDown, so the cast wait never outlasts
			// one cycle; for example a 3 s effect with a 2 s CoolDown gives 2 s.
			if(fCastTimgLong > this.CoolDown)
			{
				fCastTimgLong = this.CoolDown;
			}
			
			waitcast = new WaitForSeconds(fCastTimgLong);
			
			gocast.SetActive(false);
			lsCastEffect.Add(gocast);
			
			// Combine skill unit, Hit Effect, Skill Action............
			for(int i = 0; i < SkillUnitCounts; i++)
			{
				// Skill Unit
				GameObject SkillUnit = (GameObject)Instantiate(SkillUnitPrefab);
				// Each pass builds unit i, its hit effect i and its action i and appends them in
				// the same order, which keeps the three lists parallel.
				SkillUnit.transform.parent = transform;
				SkillUnit.transform.localPosition = Vector3.zero;
				lsSkillUnit.Add(SkillUnit);
				
				// Skill Unit Hit Effect
				GameObject SkillUnitHitEffect = (GameObject)Instantiate(HitEffectPrefab);
				SkillUnitHitEffect.transform.parent = transform;
				SkillUnitHitEffect.transform.localPosition = Vector3.zero;
				lsHitEffect.Add(SkillUnitHitEffect);
				
				// Skill Action 
				eSkillUnitBase _skillUnit_Action = SkillUnit.AddComponent<eSkillUnitBase>();
				eMoveBase _skillUnit_Move = eMoveBase.AddComponent(SkillUnit, MotionTemplate);
				// Path i from gp is the route for unit i. The completion callback is the action's
				// OnMoveComplete, which reports back to this skill's OnUnitMoveComplete.
				_skillUnit_Move.SetParam(Speed, true, ease, gp.GetPathAt(i), transform, _skillUnit_Action.OnMoveComplete );
				_skillUnit_Action.InitParam(this, _skillUnit_Move, SkillUnit, SkillUnitHitEffect, LiveTime);
				lsDymanicUnit.Add(_skillUnit_Action);
				
				// Units and hit effects start hidden; CastSkillByIndex shows a unit when it is
				// fired.
				SkillUnit.SetActive(false);
				SkillUnitHitEffect.SetActive(false);
			}
			
			// 準備 setting to cast skill
			StartCoroutine(CastSkillProc());
		}
		
		/// <summary>
		/// Casts the skill proc.
		/// </summary>
		/// <returns>
		/// The skill proc.
		/// </returns>
		protected virtual IEnumerator CastSkillProc()
		{
			while(true)
			{
				// The first wait comes before the first cast, so a skill with CoolDown 2 first
				// fires at 2 s and then every 2 s. bstopcast is read only after each wait, so
				// setting it ends the loop at the next tick without a final cast.
				yield return wait;
				if(bstopcast)
					break;
				// StartCoroutine runs StopCastEffect at once up to its first yield. The cast
				// particles are therefore stopped and hidden before CastSkillEffect reactivates
				// and replays them, which restarts the effect each cycle.
				StartCoroutine(StopCastEffect());
				CastSkillEffect();
				// castskill is set only on the path where CoolDown is valid, which is also the
				// only path that starts this loop.
				castskill.CaseSkill();
			}
			
			yield return null;
		}
		
		/// <summary>
		/// Stops the cast effect.
		/// </summary>
		/// <returns>
		/// The cast effect
		/// </returns>
		protected virtual IEnumerator StopCastEffect()
		{
			int iCount = lsCastEffect.Count;
			
			for(int i = 0; i < iCount; i++)
			{
				lsCastEffect[i].GetComponent<ParticleSystem>().Stop();
				lsCastEffect[i].SetActive(false);
			}
			
			yield return null;
		}
		
		/// <summary>
		/// Casts the skill effect.
		/// </summary>
		protected virtual void CastSkillEffect()
		{
			int iCount = lsCastEffect.Count;
			
			for(int i = 0; i < iCount; i++)
			{
				lsCastEffect[i].SetActive(true);
				lsCastEffect[i].GetComponent<ParticleSystem>().Play();
			}
			
		}
		
		/// <summary>
		/// Stop this instance.
		/// </summary>
		protected virtual void StopCast()
		{
			
		}
		
		
		/// <summary>
		/// Casts the skill by index.
		/// </summary>
		/// <param name='iIndex'>
		/// The skill object index
		/// </param>
		public virtual void CastSkillByIndex(int iIndex)
		{
			int icount = lsDymanicUnit.Count;
			
			// Indices outside the unit list are ignored.
			if( iIndex >= 0 && iIndex < icount )
			{
				// The hit effect from the unit's previous flight is hidden and recentred before
				// the unit is relaunched from the local origin.
				lsHitEffect[iIndex].SetActive(false);
				lsHitEffect[iIndex].transform.localPosition = Vector3.zero;
				
				lsSkillUnit[iIndex].transform.localPosition = Vector3.zero;
				lsSkillUnit[iIndex].SetActive(true);
				
				lsDymanicUnit[iIndex].StartMove();
				
			}
		}
		
		/// <summary>
		/// Raises the unit move complete event.
		/// </summary>
		/// <param name='unit'>
		/// Unit.
		/// </param>
		public void OnUnitMoveComplete(eSkillUnitBase unit)
		{
			// Null is ignored. A unit not created by this skill matches nothing and is ignored
			// too.
			if(unit == null)
				return;
			
			int iCount = lsDymanicUnit.Count;
			
			for(int i = 0; i < iCount; i++)
			{
				// Matched by reference, since the action object itself is the key into the
				// parallel lists.
				if(lsDymanicUnit[i] == unit)
				{
					// Stop unit motion
					lsDymanicUnit[i].StopMove();
					// Play Hit Effect
					lsHitEffect[i].transform.position = lsSkillUnit[i].transform.position;
					// The hit effect was just moved to the unit's world position. That must happen
					// before the unit is reset to the origin below, otherwise the hit would play
					// at the skill's centre.
					lsHitEffect[i].SetActive(true);
					lsHitEffect[i].GetComponent<ParticleSystem>().Play();
					// Set skill to origin
					lsSkillUnit[i].transform.localPosition = Vector3.zero;
					lsSkillUnit[i].SetActive(false);
				}
			}
		}
		
	}
}
