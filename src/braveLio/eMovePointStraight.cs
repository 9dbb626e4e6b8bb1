/*
 * Tweens the object in world space to one target point. SetParam measures the distance from the
 * current position, so it should run just before StartMove. Completion clears bSet and the
 * duration and then calls the callback, which must be set, so each move needs a fresh SetParam.
 */
using UnityEngine;
using DG.Tweening;

public delegate void MoveCallBack();



namespace braveLio{
	public class eMovePointStraight : eMoveBase {

		MovePSParam moveparam;
		Tween moveTween;

		private Vector3 vtLastPos = Vector3.zero;
		// Use this for initialization
		void Awake(){
			moveparam = new MovePSParam();
		}
		void Start () {
		
		}

		// Update is called once per frame
		void Update () {
		
		}

		// movement only

		#region  move param related
		public override Object GetParam ()
		{
			return moveparam;
		}

		public override void SetParam (Object param)
		{
			moveparam = (MovePSParam)param;
			moveparam.bSet = true;
			// Example: at (0,0,0) with target (3,4,0) and speed 5, the move lasts 1 second.
			Vector3 dis = moveparam.vtObjective - transform.position;
			fmovetime = dis.magnitude/MoveSpeed;
		}
		#endregion

		public override void StartMove (){
			if(moveparam.bSet){
				 moveTween = transform.DOMove(moveparam.vtObjective,fmovetime).SetEase(moveparam.ease).OnComplete(MoveComplete);
			}
		}

		void MoveComplete(){
			// Cleared before the callback so that a callback which calls SetParam again can set it
			// back to true.
			moveparam.bSet = false;
			moveTween.Kill();
			moveTween = null;
			fmovetime = 0f;
			moveparam.onMoveComplete();
		}

		public override void PauseMove (){
			moveTween.Pause();
		}
		
		public override void ResumeMove (){
			moveTween.PlayForward();
		}
		
		public override void StopMove (){
			moveTween.Kill();
			moveTween = null;
			fmovetime = 0f;
		}

		public class MovePSParam:Object{
			public bool bSet = false;
			public Vector3 vtObjective = Vector3.zero;
			public MoveCallBack onMoveComplete;
			public Ease ease = Ease.Linear;

		}
	}
}
