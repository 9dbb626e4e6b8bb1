/*
 * Ties one skill projectile to its owning eSkillBase and its eMoveBase. StartMove and StopMove
 * pass straight to the move, and OnMoveComplete, used as the move's completion callback, reports
 * this unit back to the owner. InitParam must run first, because every other call relies on the
 * references it stores.
 */
using System;
using UnityEngine;
using DG.Tweening;
using braveLio;

namespace braveLio
{	// For skill unit control
	public class eSkillUnitBase : MonoBehaviour {

		// The skill.
		protected eSkillBase	parent		;
		
		// This Motion Unit
		protected eMoveBase		movebase	;
		
		// The float live time.
		protected float			fLiveTime	;
		
		// The dynamic Game Object 
		public GameObject	goUnit				;
		
		// The dynamic hit effect game object
		public GameObject	goUnitHitEffect		;
		
		public void Reset()
		{
			
		}
		
		/// <summary>
		/// Inits the parameter.
		/// </summary>
		/// <param name='skub'>
		/// Skub.
		/// </param>
		public void InitParam(eSkillBase skub, eMoveBase move, GameObject gounit, GameObject goeffect,  float fLiveTime)
		{
			parent 					= skub;
			this.movebase			= move;
			goUnit 					= gounit;
			goUnitHitEffect			= goeffect;
			this.fLiveTime			= fLiveTime;
		}
		
		/// <summary>
		/// Raises the unit move complete event.
		/// </summary>
		public void OnMoveComplete()
		{
			parent.OnUnitMoveComplete(this);
		}
		
		public void StartMove()
		{
			movebase.StartMove();
		}
		
		public void StopMove()
		{
			movebase.StopMove();
		}
	}
}
