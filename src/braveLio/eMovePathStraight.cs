/*
 * Tweens the object along a list of points, in local or world space. SetParam copies the points
 * into vtPos and derives the duration from MoveSpeed, and StartMove then builds the path tween. On
 * completion the tween is killed before the stored callback runs, so the callback may start
 * another move. bSet stays true, so StartMove can replay the same path.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

namespace braveLio{
	public class eMovePathStraight : eMoveBase {
	
		MovePathParam moveparam;
		Tween moveTween;
		
		private Vector3 vtLastPos = Vector3.zero;
		private List<Vector3> vtPos = new List<Vector3>();
		// Use this for initialization
		void Awake(){
			moveparam = new MovePathParam();
		}
		
		#region  move param related
		public override Object GetParam (){
			return moveparam;
		}
		
		// add in unity thread.use this before SetMove.
		public override void SetParam (float fspeed ,bool blocalmove,Ease ease, List<Vector3> lspos,Transform transRoot,MoveCallBack callback)
		{
			moveparam.bSet = true;
			moveparam.vtObjective = lspos;
			moveparam.ease = ease;
			moveparam.blocalmove = blocalmove;
			bLocalMove = moveparam.blocalmove;
			moveparam.onMoveComplete = callback;
			moveparam.vtObjective = lspos;
			// Speed is stored before the duration is computed below, because the time divides by
			// MoveSpeed, which must be nonzero.
			MoveSpeed = fspeed;
			this.transRoot = transRoot;

			vtPos.Clear();
			float dis = 0f;
			for (int i =0,size = moveparam.vtObjective.Count; i < size; i++) {
					if(i > 0){
						dis += (moveparam.vtObjective[i] - moveparam.vtObjective[i - 1]).magnitude;
					}
				vtPos.Add(moveparam.vtObjective[i]);
			}
			// The segment lengths are summed, so the time follows the length of the whole path:
			// (0,0,0),(3,0,0),(3,4,0) give 3 + 4 = 7, which is 1.4 seconds at speed 5.
			fmovetime = dis/MoveSpeed;
		}
		
		public override void SetParam (Object param)
		{
			// The cast throws if param is not a MovePathParam. Unlike the other overload, this one
			// keeps the earlier MoveSpeed, so the speed must be set beforehand.
			moveparam = (MovePathParam)param;
			moveparam.bSet = true;		
			vtPos.Clear();
			float dis = 0f;
			for (int i =0,size = moveparam.vtObjective.Count; i < size; i++) {
					if(i > 0){
						dis += (moveparam.vtObjective[i] - moveparam.vtObjective[i - 1]).magnitude;
					}
				vtPos.Add(moveparam.vtObjective[i]);
			}
			bLocalMove = moveparam.blocalmove;
			fmovetime = dis/MoveSpeed;
		}
		#endregion
	
		
		#region movement control
	
		public override void StartMove (){

			if(moveparam.bSet){
				if(bLocalMove){
					// The local path uses the vtPos copy taken at SetParam; the world path reads
					// the parameter list directly.
					moveTween = transform.DOLocalPath(vtPos.ToArray(), fmovetime).
					SetEase(moveparam.ease).OnComplete(MoveComplete);
				}else{
					moveTween = transform.DOPath(moveparam.vtObjective.ToArray(), fmovetime).
					SetEase(moveparam.ease).OnComplete(MoveComplete);
				}
				
			}
	
		}
	
		void MoveComplete(){
			moveTween.Kill();
			moveTween = null;
			moveparam.onMoveComplete();
		}
		
		/// <summary>
		/// Pause, resume and stop need a running tween; moveTween is null before StartMove and
		/// after completion or stop.
		/// </summary>
		public override void PauseMove (){
			moveTween.Pause();
		}
		
		public override void ResumeMove (){
			moveTween.PlayForward();
		}
		
		public override void StopMove (){
			moveTween.Kill();
			moveTween = null;
		}
		#endregion

		public class MovePathParam:Object{
			public bool bSet = false;
			public bool blocalmove;
			public List<Vector3> vtObjective = new List<Vector3>();
			public MoveCallBack onMoveComplete;
			public Ease ease = Ease.Linear;
		}
	}
}
