/*
 * Base class for tween movers. Callers read the parameter object with GetParam, edit it, pass it
 * back through SetParam, which derives fmovetime from MoveSpeed, and then call StartMove to build
 * the tween. Every base method here does nothing.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

/*
 * this script is ues to control object's movement
 */
namespace braveLio{
	public class eMoveBase:MonoBehaviour{

		protected  float fmovetime;
		private float fspeed;
		private float fscale;
		public bool bLocalMove;
		public bool bLoop;
		public int LoopCounts;
		protected Transform transRoot;

		#region 
		public float MoveSpeed{
			set{ 
				fspeed = value;
			}
			get{
				return fspeed;
			}
		}

		public float MoveAcceleration{
			set{ fscale = value;}
			get{ return fscale;}
		}
		#endregion

		public virtual Object GetParam(){
			return null;
		}
		public virtual void SetParam(Object param){}
		public virtual void SetParam(float fspeed,bool blocalmove,Ease ease,List<Vector3> lspos,Transform transRoot,MoveCallBack callback){}
		public virtual void StartMove(){  }
		public virtual void PauseMove(){ }
		public virtual void ResumeMove(){ }
		public virtual void StopMove(){ }

		/// <summary>
		/// Adds a new, unset component whose type exactly matches mv's runtime type; none of mv's
		/// settings are copied over. Any other type, or a null argument, yields null.
		/// </summary>
		public static eMoveBase AddComponent(GameObject go,eMoveBase mv){
			if(go == null || mv == null)
				return null;
			System.Type t = mv.GetType();
			if(t == typeof(eMoveBase)){
				return go.AddComponent<eMoveBase>();
			}else if(t == typeof(eMovePathStraight)){
				return go.AddComponent<eMovePathStraight>();
			}else if(t == typeof(eMovePointStraight)){
				return go.AddComponent<eMovePointStraight>();

			}
			return null;
		}
	}
}
