/*
 * While enabled, moves spriteTrans in world space from one random target to the next. Each target
 * lies around this object's parent, at a random radius between radiusMin and radiusMax and a
 * random angle within 45 degrees either side of the +X axis. Each DOMove completion either waits a
 * random stay time, when bStay is set, or picks the next target at once. OnEnable detaches the
 * sprite and starts the chain. OnDisable reattaches it at this object's origin and clears bStart,
 * which stops the chain at the next StartMove or after a stay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Effect move for radom region
/// </summary>
public class EffectRandomMove : MonoBehaviour {
	public Ease es;
	
	[Header("Radius")]
	public float radiusMin = 5;		// Radius Min
	public float radiusMax = 10;	// Radius Max
	
	[Header("Move Duration")]
	public float fMinDuration = 1f;
	public float fMaxDuration = 3f;
	
	[Header("Is Stay")]
	public bool	 bStay	= true;
	public float StayMinLong = 0.1f;
	public float StayMaxLong = 1f;
	
	public Transform spriteTrans	;
	
	// sprite rotate offset angle
	public float spriteOffsetAngle	;
	
	/// <summary>
	/// bStart.
	/// </summary>
	private bool bStart = false;
	
	private Transform  parentTrans;
	
	// Local position
	private float fcurRadius;
	private float fcurAngle;
	private float fmoveDuration;
	private float fstayDuration;
	private float fdistance;
	private float fcurspeed;
	
	/// <summary>
	/// The movement object local position.
	/// </summary>
	private Vector3 vtMoveObjective = Vector3.zero;
	
	void Awake () {
		parentTrans = transform.parent;
		if( spriteTrans != null ) {
			// Applied once, as a rotation about Z by spriteOffsetAngle degrees.
			spriteTrans.localRotation = Quaternion.Euler( new Vector3(0,0,spriteOffsetAngle));
		}
	}
	
	void OnEnable() {
		bStart = true;
		// Unparenting lets the sprite tween in world space without following this object;
		// ResetParam reparents it.
		spriteTrans.parent = null;
		RandomLoaclPosition(false);
		StartMove ();
	}
	
	private void RandomLoaclPosition( bool bSetTransform = false )
	{
		fcurRadius = Random.Range(radiusMin, radiusMax);
		// Example: radius 5 and angle 0 give a target 5 units along +X from the parent, and angle
		// 45 gives about (3.54, 3.54) from it. z always equals the parent's z.
		fcurAngle = Random.Range(-45f, 45f);
		vtMoveObjective.x = parentTrans.position.x + fcurRadius*Mathf.Cos(fcurAngle*Mathf.Deg2Rad);
		vtMoveObjective.y = parentTrans.position.y + fcurRadius*Mathf.Sin(fcurAngle*Mathf.Deg2Rad);
		vtMoveObjective.z = parentTrans.position.z;
		// Only the sprite is tweened. This object itself moves only when true is passed, which no
		// caller here does.
		if( bSetTransform ) {
			transform.position = vtMoveObjective;
		}
	}
	
	void OnMoveComplete () {
		if( bStay ) {
			fstayDuration = Random.Range(StayMinLong, StayMaxLong);
			StartCoroutine( StayProc() );
		}
		else {
			RandomLoaclPosition();
			StartMove ();
		}
	}
	
	IEnumerator StayProc()
	{
		if( fstayDuration > 0 ) {
			yield return new WaitForSeconds(fstayDuration);
		}
		// bStart is checked after the wait because the object may have been disabled during the
		// stay.
		if( bStart ) {
			RandomLoaclPosition();
			StartMove ();
		}
		yield return null;
	}
	
	void StartMove() {
		if( bStart ) {
			fdistance = (vtMoveObjective - spriteTrans.position).magnitude;		
			fmoveDuration = Random.Range(fMinDuration, fMaxDuration);
			spriteTrans.DOMove( vtMoveObjective, fmoveDuration, false )
				.Play().
				SetEase(es).OnComplete(OnMoveComplete);
		}
	}
	
	private void ResetParam()
	{
		vtMoveObjective.x = 0;
		vtMoveObjective.y = 0;
		vtMoveObjective.z = 0;
		
		fcurRadius = 0;
		fcurAngle = 0;
		fmoveDuration = 0;
		fstayDuration = 0;
		fdistance = 0;
		fcurspeed = 0;
		spriteTrans.parent = transform;
		spriteTrans.localPosition = Vector3.zero;
	}
	
	void OnDisable() {
		spriteTrans.DOKill();
		ResetParam();
		bStart = false;
	}
}
