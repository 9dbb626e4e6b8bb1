/*
 * Moves one pooled homing arrow on each physics step and hands it back to the pool when its time
 * runs out, it leaves the view or it hits an enemy. StartShoot activates the arrow with a target
 * from EnemyDetect. FixedUpdate then steers toward that target, keeps its last heading while the
 * target is 30 units or more away, or flies straight up when there is no target. DisableArrow
 * hides the object and resets its state so the same instance can be shot again.
 */
using UnityEngine;

public class twTrackyArrowCollider : MonoBehaviour {

    public float ShotSpeed = 5.0f;
    public float Duration = 3.0f;

    /// <summary>
    /// Seconds alive; this grows only while the game is Playing, so pauses do not shorten the
    /// flight.
    /// </summary>
    private float currentDuration;

    private float maxHeight = 15.0f;

    public GameObject PrefabParticleSystem;

    private bool flaggedForDestruction = false;

    public Transform shootobject = null;
    
	private TrailRenderer trail;
    /// <summary>
    /// Together with the active state this marks pool use: the bow only hands out arrows that are
    /// unused and inactive.
    /// </summary>
    public bool bUsed = false;
    private Transform m_trans;
    private Vector3 forward = Vector3.zero;
    private Vector3 vtObjectDirection = Vector3.zero;
    /// <summary>
    /// Zero on a new arrow until its first homing step, so a new arrow that starts 30 units or more
    /// from its target does not move.
    /// </summary>
    private Vector3 vtLastDiretion = Vector3.zero;
    private Vector3 moveDirection = Vector3.zero;
    private Vector3 movement = Vector3.zero;

    public float fAttackRotateSpeed = 90.0f;
    private Vector3 eluarVetor = Vector3.zero;

    void Awake()
    {
        m_trans = this.transform;
        trail = GetComponent<TrailRenderer>();
       
    }

    public void Start () {


        //Set sortting Layer
        this.GetComponentInChildren<TrailRenderer>().sortingLayerName = "Avatar";
        this.GetComponentInChildren<TrailRenderer>().sortingOrder = 1;
    }

    public void StartShoot()
    {
        bUsed = true;
        // A null result leaves shootobject null, and FixedUpdate then flies the arrow straight up.
        Collider2D m_target = EnemyDetect.Instance.GetNewTarget();
        if (m_target != null)
        {
            this.shootobject =  m_target.transform;
        }
        else
        {
            this.shootobject = null;
        }
        flaggedForDestruction = false;
        trail.enabled = true;
    }

    public void FixedUpdate () {
        if (twGameManager.GetGameManager().CurrentGameStatus == twGameManager.GameStatus.Playing)
        {
            currentDuration += Time.fixedDeltaTime;

            if (currentDuration >= Duration)
            {
                currentDuration = Duration;
                DisableArrow();
            }
            
            if (shootobject != null )
            {
                //基于归一化的向量转向，
                this.vtObjectDirection = shootobject.position - m_trans.position;
                
                if (this.vtObjectDirection.magnitude < 30.0f)
                {

                    this.moveDirection = vtObjectDirection.normalized;
                    // Speed is scroll speed plus ShotSpeed per second, so the arrow keeps pace
                    // with the level; a scroll speed of 3 and a ShotSpeed of 5 move it 8 units per
                    // second.
                    this.movement = moveDirection * (twGameManager.GetGameManager().ScrollingLevel.ScrollingSpeed + this.ShotSpeed) * Time.fixedDeltaTime;
                    m_trans.Translate(movement, Space.World);
                    vtLastDiretion = moveDirection;

                    this.RotateSelf();
                }
                else
                {
                    this.movement = vtLastDiretion * (twGameManager.GetGameManager().ScrollingLevel.ScrollingSpeed + this.ShotSpeed) * Time.fixedDeltaTime;
                    m_trans.Translate(movement, Space.World);
                }
            }
            else
            {
                this.transform.position += new Vector3(0, (twGameManager.GetGameManager().ScrollingLevel.ScrollingSpeed + this.ShotSpeed) * Time.fixedDeltaTime, 0);

            }

            if (!flaggedForDestruction)
            {
                // More than 15 units above the camera the arrow is recycled. The flag stops this
                // from repeating within one flight, and StartShoot clears it.
                if ((transform.position.y >= Camera.main.transform.position.y + maxHeight))
                {
                    flaggedForDestruction = true;
                    DisableArrow();   
                }
            }
        }
    }

    /// <summary>
    /// Turns the arrow in one step so its local up axis points at the target. Atan2(x, y) gives the
    /// angle away from local up: a target at local (1, 1) gives 45 degrees and, because it lies to
    /// the right, a turn of -45 degrees. Targets on the left turn by +angle.
    /// </summary>
    private void RotateSelf()
    {

        Vector3 target2Go = this.transform.InverseTransformPoint(shootobject.position);//目标相对于本身的朝向，
        target2Go.Normalize();
        float angle = Mathf.Atan2(target2Go.x,target2Go.y) * 180 / Mathf.PI;
        angle = Mathf.Abs(angle);
        Vector3 normalDirctionLeft = new Vector3(-1, 0, 0);
        Vector3 normalDirctionRight = new Vector3(1, 0, 0);
        float dotLeft = Vector3.Dot(target2Go, normalDirctionLeft);
        float dotRight = Vector3.Dot(target2Go,normalDirctionRight);
        if (dotLeft >= 0)
        {
            this.transform.Rotate(0, 0, angle);
        }
        else if(dotRight >= 0)
        {
            this.transform.Rotate(0, 0, -angle);
        }
        else
        {
            Debug.LogError("dot有问题");
        }
    }

    public void OnTriggerEnter2D(Collider2D col)
    {
     
        // Killable enemies and weak points are hit. A non-killable enemy is passed through and the
        // arrow keeps flying.
        if (col.GetComponent<Ennemy>() && col.GetComponent<Ennemy>().Killable)
        {
            col.GetComponent<Ennemy>().EnnemyHit(false, true);
            PlayHitEffect(transform.position);
            DisableArrow();
            SoundManager.GetSoundManager().PlayBowHitEnnemy();
        }
        else if (col.GetComponent<Weakpoint>() != null)
        {
            col.GetComponent<Weakpoint>().Ennemy.EnnemyHit(false, true);
            PlayHitEffect(transform.position);
            DisableArrow();
            SoundManager.GetSoundManager().PlayBowHitEnnemy();
        }
    }

    /// <summary>
    /// Clears the lifetime, movement and transform so the next StartShoot starts from zero.
    /// </summary>
    private void DisableArrow()
    {
        trail.enabled = false;
        gameObject.SetActive(false);
        bUsed = false;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        movement = Vector3.zero;
        currentDuration = 0f;
    }

    private void PlayHitEffect(Vector3 positionEffect )
    {
        if (PrefabParticleSystem != null)
        {
            GameObject hitParticles = Instantiate(PrefabParticleSystem) as GameObject;
            hitParticles.transform.position = positionEffect;
            ParticleSystem[] systems = hitParticles.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem ps in systems)
            {
                ps.Play();
            }
            Destroy(hitParticles, 2.0f);
        }
    }
}
