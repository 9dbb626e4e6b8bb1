/*
 * The camera of a run. twScrollingLevel adds it to Camera.main, moves the camera up itself and
 * calls SizeChangedIncrement whenever its ScrollingSpeed changes: the orthographic size then eases
 * toward MinSize + CoeffRecoil * (speed - 1), kept within MinSize and MaxSize (1 is the lowest speed
 * the game allows), at RecoilSpeed units per second. ChangeRecoilSpeed gives another easing speed
 * to the change under way only (the faster recoil after a hit). ViewPortParam is the world
 * rectangle the camera sees now, which the finger-drag code keeps the hero in.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class GameCamera : MonoBehaviour {

	public struct viewPortStru
	{
		public float leftborder;
		public float rightborder;
		public float bottomborder;
		public float topborder;
		public float width;
		public float height;
	}

	public twScrollingLevel ScrollingLevel;
	public float MinSize = 15f;
	public float MaxSize = 20f;
	public float CoeffRecoil = 1f;
	public float RecoilSpeed = 2f;

	private Camera mainCamera;
	private float sizeObjective;
	private bool objectiveChanged;
	private float hitRecoilSpeed;
	private viewPortStru viewport = new viewPortStru();

	public viewPortStru ViewPortParam
	{
		get
		{
			GetScreenViewPort();
			return viewport;
		}
	}

	void Awake()
	{
		mainCamera = GetComponent<Camera>();
	}

	// Projects viewport corner (1,1) at the camera's depth to get the top-right world point, then
	// mirrors it about the camera position for left and bottom.
	void GetScreenViewPort()
	{
		Vector3 vtPos = new Vector3(1f, 1f, Mathf.Abs(transform.position.z));
		Vector3 cornerPos = mainCamera.ViewportToWorldPoint(vtPos);

		viewport.leftborder = transform.position.x - (cornerPos.x - transform.position.x);
		viewport.rightborder = cornerPos.x;
		viewport.topborder = cornerPos.y;
		viewport.bottomborder = transform.position.y - (cornerPos.y - transform.position.y);
		viewport.width = viewport.rightborder - viewport.leftborder;
		viewport.height = viewport.topborder - viewport.bottomborder;
	}

	public void SizeChangedIncrement()
	{
		sizeObjective = Mathf.Clamp(MinSize + CoeffRecoil * (ScrollingLevel.ScrollingSpeed - 1f), MinSize, MaxSize);
		objectiveChanged = true;
	}

	public void ChangeRecoilSpeed(float recoilSpeed)
	{
		hitRecoilSpeed = recoilSpeed;
	}

	void Update()
	{
		if (objectiveChanged)
		{
			float speed = hitRecoilSpeed > 0f ? hitRecoilSpeed : RecoilSpeed;
			mainCamera.orthographicSize = Mathf.MoveTowards(mainCamera.orthographicSize, sizeObjective, speed * Time.deltaTime);
			if (mainCamera.orthographicSize == sizeObjective)
			{
				objectiveChanged = false;
				hitRecoilSpeed = 0f;
			}
		}
	}
}
