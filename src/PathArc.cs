/*
 * Moves navigators along a circular arc of Radius around Center, which is given in this object's
 * local space and cached in world space. A progress from 0 to 1 maps to the angle StartAngle +
 * Angle * progress in degrees, and each position is that point on the circle with z set to 0.
 * Start caches the center and, in play mode, lays pooled hint markers along the arc. Update keeps
 * the center current in the editor, and UpdateNavigatorPosition refreshes it on each step.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
public class PathArc : APathPart
{
	[Range (0.1f, 100f)]
	public float Radius = 3f;
	public Vector3 Center;
	/// <summary>
	/// World-space copy of Center, read through TransformCenter. It is only as fresh as the last
	/// Start, edit-mode Update or UpdateNavigatorPosition call.
	/// </summary>
	private Vector3 transformedCenter;

	[Range (0.1f, 1000f)]
	public float BaseDuration = 1f;

	[Range (0, 360f)]
	public float StartAngle;
	[Range (0, 360f)]
	public float Angle = 180f;

	[Range (0, 20)]
	public int PathHintDensity = 4;
	public bool useTutoPathHint;
	
	protected Transform tr;

	public Vector3 TransformCenter 
	{
		get{
			return transformedCenter;
		}
	}

	// Use this for initialization
	private void Start()
	{
		transformedCenter = transform.TransformPoint(Center);

		tr = transform;

		if( Application.isPlaying && PathHintDensity != 0 )
			GeneratePathHint();
	}
	
	// Update is called once per frame
	private void Update()
	{
		if( !Application.isPlaying )
		{
			transformedCenter = tr.TransformPoint(Center);
		}
	}

	void GeneratePathHint(){
		if( PathHintDensity  != 0){
			ObjectPool poolToUse = null;
			if( useTutoPathHint)
				poolToUse = PoolManager.GetPoolManager().PathHintBlanc;
			else
				poolToUse = PoolManager.GetPoolManager().PathHint;

			for(int i = 0; i < PathHintDensity; ++i){
				// Markers sit at fractions i/PathHintDensity of the sweep, so the end point is
				// left out. Density 4 over 180 degrees from 0 gives 0, 45, 90 and 135 degrees.
				// Markers are placed at z 1 and parented with their world position kept.
				float angleRad = (StartAngle + Angle* i / PathHintDensity)  * Mathf.Deg2Rad;
				PoolObject newObject = poolToUse.CallObject(new Vector3(transformedCenter.x + Mathf.Cos(angleRad) * Radius, 
				                                                             transformedCenter.y + Mathf.Sin(angleRad) * Radius,
				                                                             1.0f));
				newObject.transform.SetParent(tr, true);
			}
		}else{
			Debug.LogWarning("PathArc.GeneratePathHint - No Path Hint prefab defined");
		}
	}

	

	public override Vector3 UpdateNavigatorPosition(Navigator nav)
	{
		// Recomputed here so a navigator keeps to the arc if this object moves at runtime.
		transformedCenter = tr.TransformPoint(Center);

		if( nav.CurrentNavigatorDirection == Navigator.NavigatorDirection.Forward ){
			// Progress grows by fixedDeltaTime * MoveSpeed / BaseDuration, so at MoveSpeed 1 and
			// BaseDuration 2 the arc takes two seconds of fixed steps. Past 1 it is clamped, and
			// EndOfPathReached is called only after the end position has been computed.
			nav.CurrentProgress += Time.fixedDeltaTime * nav.MoveSpeed / BaseDuration;

			bool reachEnd = false;
			
			if( nav.CurrentProgress > 1f ){
				nav.CurrentProgress = 1f;
				reachEnd = true;
			}

			// Example: with StartAngle 0 and Angle 180, progress 0.5 gives 90 degrees, the point
			// Radius above the center.
			float angleRad = (StartAngle + Angle* nav.CurrentProgress) * Mathf.Deg2Rad;
			Vector3 pos = new Vector3( TransformCenter.x + Mathf.Cos(angleRad) * Radius, 
			                           TransformCenter.y + Mathf.Sin(angleRad) * Radius,
			                           0.0f);

			if( reachEnd ){
				nav.EndOfPathReached();
			}

			return pos;


		}else if( nav.CurrentNavigatorDirection == Navigator.NavigatorDirection.Backward ){
			// Backward travel lowers progress at the same rate and clamps it at 0, so a given
			// progress means the same angle in both directions.
			nav.CurrentProgress -= Time.fixedDeltaTime * nav.MoveSpeed / BaseDuration;

			bool reachEnd = false;
			
			if( nav.CurrentProgress < 0f ){
				nav.CurrentProgress = 0f;
				reachEnd = true;
			}
			
			float angleRad = (StartAngle + Angle* nav.CurrentProgress)  * Mathf.Deg2Rad;
			Vector3 pos = new Vector3(TransformCenter.x + Mathf.Cos(angleRad) * Radius, 
			                          TransformCenter.y + Mathf.Sin(angleRad) * Radius,
			                          0.0f);
			
			if( reachEnd ){
				nav.EndOfPathReached();
			}
			
			return pos;
			
		}

		// Reached when the direction is neither Forward nor Backward; the caller then gets the
		// world origin.
		Debug.LogWarning("PathArc.UpdateNavigatorPosition - No nav found !");
		return Vector3.zero;
	}

	public override void AddNavigatorToPath(Navigator nav)
	{
		// Snaps the navigator to the arc's start when it is going forward, or to its end when it
		// is going backward. CurrentProgress is left unchanged.
		if( nav.CurrentNavigatorDirection == Navigator.NavigatorDirection.Forward ){
			nav.gameObject.transform.position = new Vector3( TransformCenter.x + Mathf.Cos(StartAngle * Mathf.Deg2Rad) * Radius, 
			                                                  TransformCenter.y + Mathf.Sin(StartAngle * Mathf.Deg2Rad) * Radius,
			                                                  0.0f);
		}else if( nav.CurrentNavigatorDirection == Navigator.NavigatorDirection.Backward ){
			nav.gameObject.transform.position = new Vector3( TransformCenter.x + Mathf.Cos((StartAngle + Angle) * Mathf.Deg2Rad) * Radius, 
			                                                  TransformCenter.y + Mathf.Sin((StartAngle + Angle) * Mathf.Deg2Rad) * Radius,
			                                                  0.0f);
		}
	}

	public override void AddNavigatorToPath (Navigator nav, float progress)
	{
		// Both branches place the navigator at the clamped progress measured from StartAngle.
		// Direction only decides whether the navigator is placed at all.
		if( nav.CurrentNavigatorDirection == Navigator.NavigatorDirection.Forward ){
			nav.gameObject.transform.position = new Vector3( TransformCenter.x + Mathf.Cos((StartAngle+ Angle * Mathf.Clamp(progress, 0f, 1f)) * Mathf.Deg2Rad) * Radius, 
			                                                 TransformCenter.y + Mathf.Sin((StartAngle + Angle * Mathf.Clamp(progress, 0f, 1f)) * Mathf.Deg2Rad) * Radius,
			                                                 0.0f);
		}else if( nav.CurrentNavigatorDirection == Navigator.NavigatorDirection.Backward ){
			nav.gameObject.transform.position = new Vector3( TransformCenter.x + Mathf.Cos((StartAngle + Angle * Mathf.Clamp(progress, 0f, 1f)) * Mathf.Deg2Rad) * Radius, 
			                                                 TransformCenter.y + Mathf.Sin((StartAngle + Angle * Mathf.Clamp(progress, 0f, 1f)) * Mathf.Deg2Rad) * Radius,
			                                                 0.0f);
		}
	}

	public override void RemoveNavigatorToPath(Navigator nav)
	{
		
	}
}
