/*
 * Marks an object as owned by an ObjectPool and gives the pool what it needs to reset it: stopping
 * animators and particles, restoring the recorded rotation and scale, and sending the object back
 * through RecallSelf. Destroying the object also runs RecallSelf, which recalls it into its pool
 * if one is still set and destroys it otherwise.
 */
using UnityEngine;

public class PoolObject : MonoBehaviour {
	public bool inUse; // USED TO KNOW IF THE OBJECT IS ALLOWED TO BE RECRATED BY THE POOL

	private Vector3 baseRot; // USED TO RESET THE ROTATION
	private Vector3 baseScale; // USED TO RESET THE SCALE
	private ObjectPool parentPool;
	public ObjectPool ParentPool {
		get {
			return parentPool;
		}
		set {
			parentPool = value;
		}
	}

	public void Awake () {
		// Scale is recorded in Awake but rotation only in Start, so the base rotation is whatever
		// the object has when it first starts.
		baseScale = transform.localScale;
	}

	/**
	 * Use this for initialization
	 */
	public void Start () {
		if ( transform.parent == null ) {
			DontDestroyOnLoad(gameObject);
		}
		
		baseRot = transform.localEulerAngles;
		
		PatternObject patternObj = GetComponent<PatternObject>();
		if ( patternObj != null ) {
			patternObj.PlaceHolder = true;
		}
	}

	public void PlayAnimation ( string animationState ) {
		if ( GetComponentInChildren<Animator>() != null ) {
			GetComponentInChildren<Animator>().Play(animationState, 0, 0);
		}
		PlayParticle();
	}
	
	public void PlayParticle () {
		ParticleSystem[] pss = GetComponentsInChildren<ParticleSystem>( );
		foreach ( ParticleSystem ps in pss ) {
			ps.Play();
		}
	}

	public void StopAnimation ( ) {
		Animator[] animators = GetComponentsInChildren<Animator>();
		foreach ( Animator anim in animators ) {
			anim.StopPlayback();
			
			// Bool, float and int parameters go back to their controller defaults, so a reused
			// copy does not carry state from its last use; triggers are left as they are.
			foreach ( AnimatorControllerParameter acp in anim.parameters ) {
				if ( acp.type == AnimatorControllerParameterType.Bool ) {
					anim.SetBool(acp.name, acp.defaultBool);
				} else if ( acp.type == AnimatorControllerParameterType.Float ) {
					anim.SetFloat(acp.name, acp.defaultFloat);
				} else if ( acp.type == AnimatorControllerParameterType.Int ) {
					anim.SetInteger(acp.name, acp.defaultInt);
				}
			}
		}
		
		ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>();
		foreach ( ParticleSystem ps in particles ) {
			ps.Stop();
		}
	}

	public void ResetRot () {
		transform.localEulerAngles = baseRot;
	}

	public void ResetScale () {
		transform.localScale = baseScale;
	}

	public void RecallSelf () {
		if ( parentPool != null ) {
			transform.SetParent(parentPool.transform);
			parentPool.ReCallObject(this);
			
			// SPECIAL CASE FOR CHEST
			if ( GetComponent<Chest>() != null ) {
				// The chest is reset after it has been hidden and parked by ReCallObject.
				GetComponent<Chest>().ResetChest();
			}
		} else {
			// With no pool to return to, the object is destroyed.
			Destroy(gameObject);
		}
	}

	public void OnDestroy ( ) {
		RecallSelf();
	}

}
