/*
 * Moves a ball inside the camera view and bounces it off the view edges, the hero and other balls.
 * It kills the killable enemies and weakpoints it passes through without changing course.
 */
using UnityEngine;

public class ReboundCollider : MonoBehaviour {

	public float BallSpeed = 2;
	public int RemainingBounce = 5;
	private float radiusCollider = 1;

	private float speedX;
	private float speedY;
	private Camera cam;
	private twScrollingLevel scrollingLevel;

	private ReboundBall item;

	public ReboundBall Item{
		get{ return item;}
		set{ item = value;}
	}

	public void Start(){
		scrollingLevel = twGameManager.GetGameManager ().ScrollingLevel;

		// The launch angle is 45 or 135 degrees with equal odds, plus or minus up to 15 degrees.
		float rotAdjust = UnityEngine.Random.Range (-15f, 15f);
		float rot = 45 + rotAdjust;


		if (UnityEngine.Random.Range (0f, 1f) > 0.5f) {
			rot = 90 + 45 + rotAdjust;
		}
		speedX = Mathf.Cos (rot * Mathf.Deg2Rad) * BallSpeed;
		// Vertical speed adds twice the absolute scrolling speed. With BallSpeed 2 at 45 degrees,
		// speedX is about 1.41 and speedY is about 1.41 plus that term.
		speedY = Mathf.Sin (rot * Mathf.Deg2Rad) * BallSpeed + Mathf.Abs (scrollingLevel.ScrollingSpeed*2f);
		cam = Camera.main;
		radiusCollider = GetComponent<CircleCollider2D> ().radius;
	}


	public void FixedUpdate(){
		if (twGameManager.GetGameManager ().CurrentGameStatus == twGameManager.GameStatus.Playing) {
			// speed X and Y managment
			float height = (float)(cam.orthographicSize);
			// Half-height is orthographicSize and half-width scales it by the screen aspect, so
			// size 5 on a 1920 by 1080 screen gives about 8.89.
			float width = (float)(height * Screen.width / Screen.height);

			// Horizontal bounds are taken around x = 0 and vertical ones around the camera's y.
			// The ball is pushed back inside so the next step does not find it outside again.
			if (transform.position.x + radiusCollider > width) {
				speedX = -speedX;
				transform.position = new Vector3 (width - radiusCollider, transform.position.y, 0);
				SoundManager.GetSoundManager ().PlayBouncingBall ();
			} else if (transform.position.x - radiusCollider < -width) {
				speedX = -speedX;
				transform.position = new Vector3 (-width + radiusCollider, transform.position.y, 0);
				SoundManager.GetSoundManager ().PlayBouncingBall ();
			}
			if (transform.position.y + radiusCollider > height+cam.transform.position.y) {
				// Vertical bounces set a fixed speed rather than negating it, and only they
				// decrement RemainingBounce; the floor bounce also adds the scrolling speed.
				speedY = -BallSpeed;
				RemainingBounce--;
				transform.position = new Vector3 (transform.position.x, height - radiusCollider + cam.transform.position.y-0.1f, 0);
				SoundManager.GetSoundManager ().PlayBouncingBall ();
			} else if (transform.position.y - radiusCollider < -height+cam.transform.position.y) {
				speedY = BallSpeed+twGameManager.GetGameManager().ScrollingLevel.scrollingSpeed;
				RemainingBounce--;
				transform.position = new Vector3 (transform.position.x, -height + radiusCollider + cam.transform.position.y+0.1f, 0);
				SoundManager.GetSoundManager ().PlayBouncingBall ();
			}
			// Movement is applied after the bounds checks, and z is always reset to 0.
			transform.position = new Vector3 (transform.position.x + (speedX * Time.fixedDeltaTime), transform.position.y + (speedY * Time.fixedDeltaTime), 0);
		}
	}

	/*
	 * Behavior while the ball is actually in touch of an enemy
	 * 
	 */
	public void OnTriggerEnter2D(Collider2D col){
		if (col.GetComponent<Ennemy> () != null && col.GetComponent<Ennemy>().Killable) {
			PoolObject po = PoolManager.GetPoolManager ().FeedbackHitNoPJ.CallObject (col.transform.position);
			po.PlayAnimation ("Feedback Hit - NoPJ");
			PoolManager.GetPoolManager ().FeedbackHitNoPJ.ReCallObjectDelayed (po, 1f);
			SoundManager.GetSoundManager ().PlayEnnemyDeath ();
			col.GetComponent<Ennemy> ().EnnemyHit (true, true);
		}else if(col.GetComponent<Weakpoint>()!=null) {
			PoolObject po = PoolManager.GetPoolManager ().FeedbackHitNoPJ.CallObject (col.transform.position);
			po.PlayAnimation ("Feedback Hit - NoPJ");
			PoolManager.GetPoolManager ().FeedbackHitNoPJ.ReCallObjectDelayed (po, 1f);
			col.GetComponent<Weakpoint> ().Ennemy.EnnemyHit (true, true);
			SoundManager.GetSoundManager ().PlayEnnemyDeath ();
		}else if(col.GetComponent<twHero>()!=null || col.GetComponent<ReboundCollider>()!=null){
			// Against the hero or another ball, x reverses and the vertical direction flips, using
			// the same fixed speeds as at the edges.
			speedX = -speedX;
			if (speedY > 0){
				speedY = -BallSpeed;
			}else{
				speedY = BallSpeed + twGameManager.GetGameManager ().ScrollingLevel.scrollingSpeed;
			}
			SoundManager.GetSoundManager ().PlayBouncingBall ();
		}
	}
}
