/*
 * Moves a projectile along vtDirection while the game is in the Playing state, turns it to face
 * its travel, and hits any killable Ennemy or Weakpoint it enters. StartFire arms it. Each fixed
 * step, FixedUpdate moves it by the scroll speed plus ShotSpeed. DisableBullet deactivates it and
 * resets it to a zeroed local state when it hits something, outlives Duration or climbs maxHeight
 * above the main camera. bUsed is true only between StartFire and DisableBullet.
 */
using UnityEngine;

public class twBulletCollider : MonoBehaviour
{
    public float ShotSpeed = 8f;
    public float Duration = 5f;
    /// <summary>
    /// Seconds flown since StartFire, counted only during Playing fixed steps and reset to 0 by
    /// DisableBullet.
    /// </summary>
    private float currentDuration = 0.0f;
    public Vector3 vtDirection = Vector3.zero;
    public GameObject PrefabParticleSystem;
	private bool flaggedForDestruction;
	/// <summary>
	/// World units above the main camera's y position at which the bullet is retired.
	/// </summary>
	private float maxHeight = 15f;
    private bool bRun;
    public bool bUsed;
    private TrailRenderer trail;
	private	Vector3 movement = Vector3.zero;
    void Awake() {
        trail = GetComponent<TrailRenderer>();
    }
    // Use this for initialization
    public void Start()
    {
        GetComponentInChildren<TrailRenderer>().sortingLayerName = "Avatar";
        GetComponentInChildren<TrailRenderer>().sortingOrder = 1;
    }

    /// <summary>
    /// vtDirection must be set before this call, because FixedUpdate multiplies it, and a zero
    /// vector leaves the bullet standing still until Duration runs out.
    /// </summary>
    public void StartFire()
    {
        bRun = true;
        this.bUsed = true;
        trail.enabled = true;
        
    }

	public void FixedUpdate(){
		
		if(this.bRun && twGameManager.GetGameManager().CurrentGameStatus == twGameManager.GameStatus.Playing ){
			
			this.currentDuration+=Time.fixedDeltaTime;
			
			// DisableBullet zeroes vtDirection, so the rest of this step computes a zero movement
			// and the bullet stays at its reset position.
			if(this.currentDuration>=this.Duration){
				this.currentDuration=this.Duration;
				this.DisableBullet();
			}

            // Example: scroll speed 2 plus ShotSpeed 8, direction (0,1,0) and a fixed step of 0.02
            // move the bullet 0.2 units up in this step.
            this.movement = vtDirection * (twGameManager.GetGameManager().ScrollingLevel.ScrollingSpeed + ShotSpeed) * Time.fixedDeltaTime;

            transform.Translate(movement,Space.World);
			RotateSelf();
			if(!this.flaggedForDestruction){
				if(this.transform.position.y >= Camera.main.transform.position.y+this.maxHeight ){
					this.flaggedForDestruction=true;
                    this.DisableBullet();
                }
			}
			
		}
		
	}

	private void RotateSelf(){
		// Puts this step's world movement into local space, so the angle below is how far the
		// travel direction is from the bullet's own up axis.
		Vector3 localDirection = transform.InverseTransformPoint (transform.position + movement);
		localDirection.Normalize ();
		// Atan2(x, y) measures from local +y, and the factor converts radians to degrees; a local
		// direction of (-1,1)/√2 gives 45 degrees.
		float rotateAngle = Mathf.Atan2 (localDirection.x, localDirection.y) * 57.29578f;
		rotateAngle = Mathf.Abs (rotateAngle);

		Vector3 leftDirection = new Vector3 (-1f, 0, 0);
		Vector3 rightDirection = new Vector3 (1f, 0, 0);

		float isRotateLeft = Vector3.Dot (localDirection, leftDirection);
		float isRotateRight = Vector3.Dot(localDirection, rightDirection);

		// A positive dot product with local left means the travel leans left, so the bullet turns
		// counterclockwise about z by that angle; straight up or down motion (x = 0) also takes
		// this branch.
		if (isRotateLeft >= 0) {
			transform.Rotate (0, 0, rotateAngle);
		} else if (isRotateRight >= 0) {
			transform.Rotate (0, 0, -rotateAngle);
		} else {
			Debug.LogError ("dot有问题");
		}

	}

   /// <summary>
   /// A Weakpoint passes the hit on to its Ennemy. Both paths play the effect, retire the bullet
   /// and play the same sound. A non-killable Ennemy falls through to the Weakpoint check.
   /// </summary>
   public void OnTriggerEnter2D(Collider2D col)
   {
       
       if ( col.GetComponent<Ennemy>()!=null && col.GetComponent<Ennemy>().Killable)
       {
            
            col.GetComponent<Ennemy>().EnnemyHit(false, true);
            this.PlayHitEffect(this.gameObject.transform.position);
            this.DisableBullet();
            SoundManager.GetSoundManager().PlayBowHitEnnemy();


        }else if(col.GetComponent<Weakpoint> () != null){
            col.GetComponent<Weakpoint>().Ennemy.EnnemyHit(false, true);
            this.PlayHitEffect(this.gameObject.transform.position);
            this.DisableBullet();
            SoundManager.GetSoundManager().PlayBowHitEnnemy();

        }
   }

   /// <summary>
   /// Clears every per-flight field and the local transform so that a later StartFire starts from a
   /// fresh state.
   /// </summary>
   private void DisableBullet(){
       trail.enabled = false;
       this.gameObject.SetActive(false);
        this.bUsed = false;
        this.transform.localPosition = Vector3.zero;
        this.transform.localRotation = Quaternion.identity;
        this.bRun = false;
        this.vtDirection = Vector3.zero;
        this.movement = Vector3.zero;
        this.currentDuration = 0;
        this.flaggedForDestruction = false;

    }
   


    /// <summary>
    /// The effect is a separate object that is destroyed after 2 seconds, so it keeps playing after
    /// the bullet is deactivated.
    /// </summary>
    private void PlayHitEffect(Vector3 positionEffect)
    {
        if (this.PrefabParticleSystem != null)
        {
            GameObject particle=(GameObject)GameObject.Instantiate(this.PrefabParticleSystem);
            particle.transform.position = positionEffect;

            ParticleSystem [] particles = particle.GetComponentsInChildren<ParticleSystem>();
            foreach(ParticleSystem particless in particles){
                particless.Play();
            }
            Destroy(particle,2);
        }
    }
}
