/*
 * Moves a ball in straight lines inside the camera view. It reflects off the side edges, gets a
 * fixed vertical speed at the top and bottom edges, and kills any killable enemy or weak point it
 * touches. Start picks the launch velocity. FixedUpdate bounces and moves the ball only while the
 * game is playing. The trigger handler also bounces it off the hero and off other balls.
 */
using UnityEngine;

public class twReboundCollider : MonoBehaviour {
	
	float speedX;
	float speedY;
	Camera cam;
	twScrollingLevel scrollingLevel;
	twReboundBall item;
	float radiusCollider = 1f;
	
	public float BallSpeed = 2f;
	public int RemainingBounce = 5;
	
	public twReboundBall Item {
		get {
			return item;
		}
		
		set {
			item = value;
		}
	}

	// Use this for initialization
	public void Start () {
		scrollingLevel = twGameManager.GetGameManager().ScrollingLevel;

		// The launch aims up-right (45° ± 15) or up-left (135° ± 15). At 45° with BallSpeed 2,
		// speedX ≈ 1.41 and speedY ≈ 1.41 plus twice the scroll speed magnitude, so the ball
		// climbs faster than the level scrolls.
		float randAngle = Random.Range(-15f, 15f);
		float angleBase = 45 + randAngle;
		if (Random.Range (0f ,1f) > 0.5f) {
			angleBase = 135 + randAngle; }
		speedX = Mathf.Cos (angleBase * Mathf.Deg2Rad) * BallSpeed;
		speedY = Mathf.Sin (angleBase * Mathf.Deg2Rad) * BallSpeed + Mathf.Abs(scrollingLevel.ScrollingSpeed * 2);
		cam = Camera.main;
		radiusCollider = GetComponent<CircleCollider2D>().radius;
	}
	

	public void FixedUpdate () {
		if( twGameManager.GetGameManager().CurrentGameStatus == twGameManager.GameStatus.Playing) {
			float height = cam.orthographicSize;
			// The half-width comes from the orthographic size times the aspect ratio. The side
			// bounds are centred on world x 0, while the top and bottom bounds follow the camera
			// y.
			float width = (cam.orthographicSize * Screen.width) / Screen.height;
			// direction + move
			if (transform.position.x + radiusCollider > width) {
				speedX = -speedX;
				// Snapping the ball back inside the edge stops the next step from flipping its
				// direction again.
				transform.position = new Vector3(width - radiusCollider, transform.position.y, 0);
				SoundManager.GetSoundManager().PlayDarts();
			} else if (transform.position.x - radiusCollider < - width) {
				speedX = -speedX;
				transform.position = new Vector3( - width + radiusCollider, transform.position.y, 0);
				SoundManager.GetSoundManager().PlayDarts();
			}

			if (transform.position.y + radiusCollider > height + cam.transform.position.y) {
				
				// Vertical bounces set a fixed speed rather than mirroring it: downward at
				// BallSpeed, upward at BallSpeed plus scrollingSpeed. Each one counts down
				// RemainingBounce, and the extra 0.1 offset places the ball just inside the edge.
				speedY = -BallSpeed ;
				RemainingBounce --;
				transform.position = new Vector3(transform.position.x, height - radiusCollider + cam.transform.position.y - 0.1f, 0);
				SoundManager.GetSoundManager().PlayDarts();
			} else if (transform.position.y - radiusCollider < - height + cam.transform.position.y) {
				
				speedY = BallSpeed + twGameManager.GetGameManager().ScrollingLevel.scrollingSpeed;
				RemainingBounce --;
				transform.position = new Vector3(transform.position.x, - height + radiusCollider + cam.transform.position.y + 0.1f, 0);
				SoundManager.GetSoundManager().PlayDarts();
			}
			
			transform.position = new Vector3(transform.position.x + speedX * Time.fixedDeltaTime,
			                                 transform.position.y + speedY * Time.fixedDeltaTime,
			                                 0);
		}
	}
	
	public void OnTriggerEnter2D(Collider2D col){
		
		
		if (col.GetComponent<Ennemy>() != null && col.GetComponent<Ennemy>().Killable) {
			
			PoolObject feedback = PoolManager.GetPoolManager().FeedbackHitNoPJ.CallObject(col.transform.position);
			feedback.PlayAnimation("Feedback Hit - NoPJ");
			PoolManager.GetPoolManager().FeedbackHitNoPJ.ReCallObjectDelayed(feedback, 1f);
			
			
			SoundManager.GetSoundManager().PlayEnnemyDeath();

			col.GetComponent<Ennemy>().EnnemyHit(true, true);
			
		} else if (col.GetComponent<Weakpoint>() != null) {
			PoolObject feedback = PoolManager.GetPoolManager().FeedbackHitNoPJ.CallObject(col.transform.position);
			feedback.PlayAnimation("Feedback Hit - NoPJ");
			PoolManager.GetPoolManager().FeedbackHitNoPJ.ReCallObjectDelayed(feedback, 1f);
			
			col.GetComponent<Weakpoint>().Ennemy.EnnemyHit(true, true);
			SoundManager.GetSoundManager().PlayEnnemyDeath();
			
		} else if (col.GetComponent<twHero>() != null || col.GetComponent<twReboundCollider>() != null) {// rebond sur hero et ball
			// On the hero or another ball, the horizontal direction reverses and the ball goes the
			// opposite vertical way, at the same speeds as the edge bounces.
			speedX = - speedX;
			if (speedY > 0) {
				speedY = -BallSpeed ; }
			else {
				speedY = BallSpeed + twGameManager.GetGameManager().ScrollingLevel.scrollingSpeed; }
			SoundManager.GetSoundManager().PlayDarts();
		}
	}
}
