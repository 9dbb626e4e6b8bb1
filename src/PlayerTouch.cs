/*
 * Moves a hero object from touch input and draws a scarf trail behind its lagging "Avatar" child.
 * Start must run first: it finds the object named "Hero", sizes this sprite to the screen, and
 * seeds the trail and line renderer. Each Update then eases the avatar and rebuilds the scarf,
 * scrolls the hero along y while no drag is active, and handles touches. A moving or stationary
 * touch shifts the hero by a damped world-space delta between touch positions, clamped to the
 * level viewport.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


[RequireComponent(typeof(SpriteRenderer))]
public class PlayerTouch : MonoBehaviour {
	
	/// <summary>
	/// The sprite scale is screen size over the design size, times scalelevel; a 1200x2048 screen
	/// gives 2 x 2.6 = 5.2 on both axes.
	/// </summary>
	private const float scalelevel = 2.6f;
	private const int idesignwidth = 600;
	private const int idesignheight = 1024;
	
	const float PERIOD = 1.0f;
	
	
	//just a reference to our character hanging around...
	private Hero m_hero = null;
	
	private GameObject goHero = null;
	private Transform transHero =null;
	/// <summary>
	/// The "Avatar" child eases toward transHero, so the visible hero lags behind the real
	/// position. The scarf attaches to this child.
	/// </summary>
	private Transform transGraphical = null;
	
	public enum DragState{
		none =0,
		Dragged,
	}
	
	/// <summary>
	/// While none, Update auto-moves the hero; a touch that starts or moves off the UI switches it
	/// to Dragged.
	/// </summary>
	public DragState CurrentDragState;
	
	Vector3 vtLastTransPosition = Vector3.zero;
	
	
	LineRenderer scafrenderer = null;
	private float startingTime;
	Vector3 vtscale = Vector3.zero;
	
	[Range(2,100)]
	public int TailLength = 20;
	
	Vector3 vtScafSmooth = Vector3.zero;
	/// <summary>
	/// Newest-first scarf points, capped at TailLength; each holds the avatar position plus
	/// ScarfOffset.
	/// </summary>
	List<Vector3> LastDragPoints = new List<Vector3>();
	public float DistanceLastDragPoint = 0.1f;

	public Vector3 ScarfOffset = Vector3.zero;
	
	
	[Range(0.1f, 100)]
	public float PlayFieldWidth = 10;
	public float MinTouchDistance = 5;
	
	[Range(1,100)]
	public float DragDelayCoeff = 100f;
	
	
	/// <summary>
	/// Above this distance, touch and dash steps use 0.25 interpolation instead of 0.5.
	/// </summary>
	public float RangeLongDash = 50.0f;
	Vector2 vtLastTouchPosition = Vector2.zero;
	
	
	[Range(0,10)]
	public float fSpeedScale = 0.1f;
	
	public float FingerReleaseStopDelay = 0.2f;
	float fingerDraggedStopTime = -1;
	
	Vector3 vtNewPos = Vector3.zero;
	
	//singleton
	private static PlayerTouch m_instance = null;
	public static PlayerTouch GetInstance()
	{
		return m_instance;
	}
	
	public Hero character
	{
		get{ return m_hero; }
		// value must not be null, because its gameObject and transform are read at once.
		set{ 
			m_hero = value;
			goHero = m_hero.gameObject;
			transHero = m_hero.transform;
			transGraphical = transHero.FindChild("Avatar");
		}
	}
	
	void Awake()
	{
		m_instance = this;
	}
	
	//init the position to "reset"
	void Start()
	{
		character = GameObject.Find("Hero").GetComponent<Hero>();
		twFingerDrag fd = goHero.GetComponent<twFingerDrag>();
		scafrenderer = goHero.GetComponentInChildren<LineRenderer>();
		if(fd != null)
			fd.enabled = false;

		int iScreenWidth = Screen.width;
		int iScreenHeight = Screen.height;
		int iimagewidth = (int)gameObject.GetComponent<SpriteRenderer>().sprite.rect.width;
		int iimagehegiht = (int)gameObject.GetComponent<SpriteRenderer>().sprite.rect.height;
		float fscalex = (float)iScreenWidth / (float)idesignwidth;
		float fscaley = (float)iScreenHeight / (float)idesignheight;
		vtscale.x = fscalex * scalelevel;
		vtscale.y = fscaley * scalelevel;
		vtscale.z = 1.0f;
		this.gameObject.transform.localScale = vtscale;

		// One vertex is for the attach point plus one for each trail point, so indices stay in
		// range while TailLength is not changed after Start. The seeded point lets SetScaf read
		// index 0 before ResetScarf pads the list.
		scafrenderer.SetVertexCount(TailLength + 1);
		LastDragPoints.Add (this.gameObject.transform.position);
		
		scafrenderer.sortingLayerName = "Avatar";
		scafrenderer.sortingOrder = 15;
		ResetScarf();
	}
	void OnEnable()
	{
		
	}
	void OnDisable()
	{
		
	}
	
	/// <summary>
	/// Raycasts every event-system raycaster at the touch position; any hit counts as UI, and no
	/// EventSystem counts as no hit.
	/// </summary>
	bool bIsTouchUILayer(Touch t)
	{
		var eventsystem = UnityEngine.EventSystems.EventSystem.current; 
		if(eventsystem == null)
		{
			return false;
		}
		else
		{
			UnityEngine.EventSystems.PointerEventData pointData = new UnityEngine.EventSystems.PointerEventData(eventsystem);
			pointData.pressPosition = t.position;
			pointData.position = t.position;
			
			List<UnityEngine.EventSystems.RaycastResult> listresult = new List<UnityEngine.EventSystems.RaycastResult>();
			eventsystem.RaycastAll(pointData, listresult);
			
			return listresult.Count > 0;
		}
	}
	
	void Update()
	{

		// This runs before the hero moves, so the scarf follows the previous frame's position.
		SetScaf();
		
		//auto scroll if no player drag
		if(CurrentDragState == DragState.none)
		{
			autoMoveHero( Time.deltaTime );
		}
		
		// A touch over UI in any phase clears dragging and returns from Update, which skips any
		// remaining touches this frame.
		foreach(Touch t in InputHelper.GetTouches())
		{
			//continously check your moves
			if(t.phase == TouchPhase.Began)
			{
				// ------- touch began --------
				if(bIsTouchUILayer(t))
				{
					CurrentDragState = DragState.none;
					return;
				}
				
				CurrentDragState = DragState.Dragged;
				
				vtLastTouchPosition = t.position;
			}
			//add move by drag
			else if(t.phase == TouchPhase.Moved ||
			        t.phase == TouchPhase.Stationary)
			{
				// ------- touch moved --------
				if(bIsTouchUILayer(t))
				{
					CurrentDragState = DragState.none;
					return;
				}
				
				if(CurrentDragState == DragState.none)
				{
					CurrentDragState = DragState.Dragged;
				}
				moveTowardsByTouch(t.position,  t.phase == TouchPhase.Moved);
				vtLastTouchPosition = t.position;
			}
			else if(t.phase == TouchPhase.Canceled ||
					t.phase == TouchPhase.Ended)
			{
				if(bIsTouchUILayer(t))
				{
					CurrentDragState = DragState.none;
					return;
				}
				// Zero acts as a cleared last position until the next Began phase sets it.
				vtLastTouchPosition = Vector2.zero;
				if(CurrentDragState == DragState.Dragged)
				{
					CurrentDragState = DragState.none;
				}
			}
		}
		
	}
	//used for debug/pc as a controller, doesn't obey camera bounds
	public void moveTowardsSingle(Vector2 screenPosition, bool fingerMoved){
		// Example: hero at (0,0), touch at world (4,0), RangeLongDash 50; the distance 4 is at
		// most 50, so the hero jumps halfway to (2,0).
		Vector3 screenPointi =Camera.main.ScreenToWorldPoint(screenPosition);
		
		//bound within playfield, using only the fingerpos
		Vector2 vtTouchPos = Vector2.zero;
		vtTouchPos.x = Mathf.Clamp(screenPointi.x, (-PlayFieldWidth/2), (PlayFieldWidth/2 ) );
		vtTouchPos.y = screenPointi.y;
		
		Vector2 vtHeroPos = Vector2.zero;
		vtHeroPos.x = transHero.position.x;
		vtHeroPos.y = transHero.position.y;
		
		Vector2 vtCurGraPos = Vector2.zero;
		vtCurGraPos.x = transGraphical.position.x;
		vtCurGraPos.y = transGraphical.position.y;
		
		Vector3 newPos;
		if( Vector2.Distance( vtHeroPos, vtTouchPos) > RangeLongDash)
		{
			newPos = Vector2.Lerp(vtHeroPos, vtTouchPos, 0.25f);
		}
		else
		{
			newPos = Vector2.Lerp(vtHeroPos, vtTouchPos, 0.50f);
		}
		Vector3 newGraphicalPos = Vector2.Lerp(vtCurGraPos, newPos, 1/DragDelayCoeff);
		
		newPos.z = 0;
		transHero.position = newPos;
		vtLastTransPosition = transHero.position;
		newGraphicalPos.z = 0;
		transGraphical.position = newGraphicalPos;
	}
	
	//main method called on update
	public void moveTowardsByTouch(Vector2 screenPosition, bool fingerMoved){
		// An unchanged screen position does nothing, so a stationary finger leaves the hero where
		// it is.
		if(screenPosition == vtLastTouchPosition )
		{
			return;
		}
		Vector3 vtLastTouchWoldPoint = Vector3.zero;
		Vector3 vtCurTouchWoldPoint = Vector3.zero;
		

		Vector3 newGraphicalPos = Vector3.zero;

		Vector2 vtTouchPoint = Vector2.zero;
		// The target is pulled back toward the last touch. Example: last (100,100), current
		// (200,100); the distance 100 exceeds 50, so the point is (175,100), a 75 px step. Within
		// range it is the midpoint.
		if( Vector2.Distance( screenPosition, vtLastTouchPosition) > RangeLongDash)
		{
			vtTouchPoint = Vector2.Lerp(screenPosition, vtLastTouchPosition, 0.25f);
		}
		else
		{
			vtTouchPoint = Vector2.Lerp(screenPosition, vtLastTouchPosition, 0.50f);
		}
		// The last touch goes through the same ScreenToWorldPoint at z 0 as the current point, so
		// the difference is a world-space delta.
		vtLastTouchWoldPoint.x = vtLastTouchPosition.x;
		vtLastTouchWoldPoint.y = vtLastTouchPosition.y;
		vtLastTouchWoldPoint.z = 0;
		vtCurTouchWoldPoint =Camera.main.ScreenToWorldPoint(vtTouchPoint);
		Vector3 v3Distance = vtCurTouchWoldPoint - Camera.main.ScreenToWorldPoint( vtLastTouchWoldPoint );
		// Zeroing z keeps the hero's depth unchanged when the delta is added.
		v3Distance.z = 0;
		
		Vector3 newPos = v3Distance + transHero.position;
		LevelCamera.viewPortStru vp = LevelManager.GetInstance().GetViewPort();
		newPos.x = Mathf.Clamp(newPos.x, vp.leftborder, vp.rightborder);
		newPos.y = Mathf.Clamp(newPos.y, vp.bottomborder, vp.topborder);
		
		newGraphicalPos = Vector3.Lerp(transGraphical.position, newPos, 1/DragDelayCoeff);
		
		transHero.position = newPos;
		vtLastTransPosition = transHero.position;
		newGraphicalPos.z = 0;
		transGraphical.position = newGraphicalPos;
	}
	
	/// <summary>
	/// Each frame the avatar eases toward the hero. A new front point is pushed once the attach
	/// point moves more than DistanceLastDragPoint in xy, and the oldest is dropped past
	/// TailLength. The last point is pulled halfway to its neighbour, which draws the tail end in
	/// while the hero is still.
	/// </summary>
	private void SetScaf()
	{
			Vector3 vNewSmoothPos = Vector3.Lerp(transGraphical.position, transHero.position, 1/DragDelayCoeff);
			
			transGraphical.position = vNewSmoothPos;
		
			Vector2 screenpoint = Vector2.zero;
			screenpoint.x = transGraphical.position.x + ScarfOffset.x;
			screenpoint.y = transGraphical.position.y + ScarfOffset.y;
			Vector2 screenpoint2 = Vector2.zero;
			screenpoint2.x = LastDragPoints[0].x;
			screenpoint2.y = LastDragPoints[0].y;
			
			if( Vector2.Distance(screenpoint, screenpoint2) > DistanceLastDragPoint)
			{
				LastDragPoints.Insert( 0, transGraphical.position + ScarfOffset);
				if( LastDragPoints.Count > TailLength )
				{
					LastDragPoints.RemoveAt(LastDragPoints.Count-1 );
				}
			}
			if(LastDragPoints.Count>1)
			{
				LastDragPoints[LastDragPoints.Count-1] = Vector3.Lerp(LastDragPoints[LastDragPoints.Count-1], LastDragPoints[LastDragPoints.Count-2], 0.5f);
			}
			scafrenderer.SetPosition(0, transGraphical.position + ScarfOffset);
			for( int i = 0 ; i != LastDragPoints.Count ; i++)
			{
				scafrenderer.SetPosition(i+1, LastDragPoints[i]);
			}
	}
	public void ResetScarf()
	{
		Vector3 v3 = Vector3.zero;
		// Pads the list to TailLength, then lays the points in a vertical line below the avatar.
		// With TailLength 20, point 0 sits 20 units down and point 19 sits 1 unit down.
		for (int i = LastDragPoints.Count ; i < TailLength ; i++ )
		{
			v3.x = 0; 
			v3.y = - (TailLength - 1);
			v3.z = 0; 
			LastDragPoints.Add(transGraphical.position + v3);
		}
		for (int i = 0 ; i != LastDragPoints.Count ; i++ )
		{
			v3.x = 0; 
			v3.y = - (TailLength - i);
			v3.z = 0; 
			LastDragPoints[i] = transGraphical.position + v3;
		}
	}
	
	/// <summary>
	/// 自动移动
	/// </summary>
	/// <param name="dtime">Delta time.</param>
	public void autoMoveHero( float dtime)
	{
		// startingTime is stamped on the first call only, while it is still zero.
		if(startingTime == 0f)
		{
			startingTime = Time.time;
		}
		vtNewPos = transHero.position;
		
		// The hero advances along y by the level's scrolling speed times the frame time.
		vtNewPos.y += LevelManager.GetInstance().GetScrollingSpeed() * dtime;
		transHero.position = vtNewPos;
	}
}
