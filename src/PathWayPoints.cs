/*
 * Moves navigators along a polyline of waypoints. Nodes holds offsets in this object's local
 * frame. updatedNodes holds the same points rotated, mirrored on x when a parent Pattern has
 * negative x scale, and moved to this object's position; it is rebuilt in Start, on each edit-mode
 * Update and on each FixedUpdate. Awake fills nodeLengths and totalLength, which each placement
 * uses to turn a progress from 0 to 1 into a distance and then a segment. The first play-mode
 * FixedUpdate fixes the mirroring and lays pooled hint markers, and OnDestroy recalls them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[ExecuteInEditMode]
public class PathWayPoints : APathPart
{
	[SerializeField]
	public List<Vector2> Nodes = new List<Vector2>() {Vector2.zero, Vector2.zero};


	/// <summary>
	/// World-space node positions in the same order as Nodes; the node indexes in the placement
	/// methods refer to this list.
	/// </summary>
	private List<Vector2> updatedNodes = new List<Vector2>();

	public List<Vector2> UpdatedNodes
	{
		get{
			return updatedNodes;
		}
	}

	[Range (0.1f, 1000f)]
	public float BaseDuration = 2f;
	public bool useTutoPathHint;

	[Range (0, 20)]
	public int PathHintDensity = 2;

	/// <summary>
	/// Holds -1 until ComputeTotalLength runs. nodeLengths[i] is the distance from node i to node
	/// i+1.
	/// </summary>
	private float totalLength = -1;
	private List<float> nodeLengths = new List<float>();

	// Use this for initialization
	void Awake()
	{
		// These points are offset by position only, without rotation or mirroring. That is enough
		// for the lengths, because rotating, mirroring and moving keep distances.
		// ComputeTotalLength runs once per node, and only the call after the last node sees the
		// full list.
		updatedNodes.Clear();
		foreach(Vector2 v in Nodes){
			updatedNodes.Add( new Vector2( v.x + gameObject.transform.position.x,
			                              v.y + gameObject.transform.position.y));
			ComputeTotalLength();
		}

		// Update and FixedUpdate read tr, so they depend on this assignment.
		tr = transform;
	}

	void Start(){
		updatedNodes.Clear();
		foreach(Vector2 v in Nodes){
			Vector2 localPoint = transform.rotation * new Vector3(v.x, v.y);

			updatedNodes.Add( localPoint + new Vector2( transform.position.x,
			                                            transform.position.y));
		}
	}

	/// <summary>
	/// Set only in play mode, during the first FixedUpdate. After that, FixedUpdate no longer
	/// checks the parent Pattern or generates hints.
	/// </summary>
	bool scaleFactorSet = false;
	private float scaleFactor = 1f;

	protected Transform tr;

	// Update is called once per frame
	void Update()
	{
		if( !Application.isPlaying )
		{
			if( scaleFactorSet == false ){
				if( GetComponentInParent<Pattern>() != null ){
					// A parent Pattern flipped on x sets scaleFactor to -1, which mirrors each
					// node's x offset before rotation. In edit mode this check repeats every
					// frame, because scaleFactorSet stays false there.
					if( GetComponentInParent<Pattern>().transform.localScale.x < 0){
						scaleFactor = -1f;

						updatedNodes.Clear();
						foreach(Vector2 v in Nodes){
							Vector2 localPoint = tr.rotation * new Vector3(v.x*scaleFactor, v.y);
							updatedNodes.Add( localPoint + new Vector2( tr.position.x,
							                                           tr.position.y));
						}
					}
				}
			}

			updatedNodes.Clear();
			foreach(Vector2 v in Nodes){
				Vector2 localPoint = tr.rotation * new Vector3(v.x*scaleFactor, v.y);
				
				updatedNodes.Add( localPoint + new Vector2( tr.position.x,
				                                           tr.position.y));
			}
		}
	}

	public void FixedUpdate()
	{

		if( scaleFactorSet == false ){

			if( GetComponentInParent<Pattern>() != null ){
				if( GetComponentInParent<Pattern>().transform.localScale.x < 0){
					scaleFactor = -1f;
				}
			}
		

			updatedNodes.Clear();
			foreach(Vector2 v in Nodes){
				Vector2 localPoint = tr.rotation * new Vector3(v.x*scaleFactor, v.y);
				updatedNodes.Add( localPoint + new Vector2( tr.position.x,
				                                           tr.position.y));
			}

			if( Application.isPlaying ){
				scaleFactorSet = true;
				GeneratePathHint();
			}

		}
		// Rebuilt on every fixed step so the nodes follow this object when it moves or turns.
		updatedNodes.Clear();
		foreach(Vector2 v in Nodes){
			Vector2 localPoint = tr.rotation * new Vector3(v.x*scaleFactor, v.y);
			
			updatedNodes.Add( localPoint + new Vector2( tr.position.x,
			                                           tr.position.y));
		}
			
	}

	void GeneratePathHint(){
		if( PathHintDensity > 0 ){
			ObjectPool poolToUse = null;
			if( useTutoPathHint)
				poolToUse = PoolManager.GetPoolManager().PathHintBlanc;
			else
				poolToUse = PoolManager.GetPoolManager().PathHint;
			
			// Places one marker on each node at 1.25 times its scale. It also places
			// PathHintDensity markers between each pair of neighbouring nodes at 0.75 times their
			// scale; with density 2, these fall at 1/3 and 2/3 of the segment.
			for(int i = 0; i < updatedNodes.Count; ++i){
				PoolObject newObject1 = poolToUse.CallObject(new Vector3(updatedNodes[i].x, 
				    updatedNodes[i].y,
				    1.0f));
				
				newObject1.transform.SetParent(gameObject.transform);
				newObject1.transform.localScale = newObject1.transform.localScale*1.25f;

				if( i < updatedNodes.Count - 1){
					// we need to generate path hint between nodes
					
					for(int j=0; j < PathHintDensity; ++j){
						
						Vector3 newPos = Vector3.Lerp( new Vector3(updatedNodes[i].x, updatedNodes[i].y, 1.0f), 
						                              new Vector3(updatedNodes[i+1].x, updatedNodes[i+1].y, 1.0f), 
						                              (j+1.0f)/(PathHintDensity + 1.0f));
						
						newObject1 = poolToUse.CallObject(new Vector3(newPos.x, 
						                                                 newPos.y,
						                                                 1.0f));
						
						newObject1.transform.SetParent(tr);
						newObject1.transform.localScale = newObject1.transform.localScale*0.75f;
					}


				}
				
			}
		}
	}
	
	public override void AddNavigatorToPath(Navigator nav)
	{
		// Forward example: progress 0.5 on segment lengths 3 and 4 gives a distance of 3.5. The
		// running sum first passes it at 7, so nextNodeIndex is 2, and distToNextNode is 4 - (7 -
		// 3.5) = 0.5, the distance already covered past node 1. With fewer than two nodes, or any
		// other direction, the navigator goes to (0, 0).
		int nextNodeIndex = 0;
		
		Vector2 newPosition = Vector2.zero;
		
		if( nav.CurrentNavigatorDirection == Navigator.NavigatorDirection.Forward
		   && Nodes.Count > 1){
			float currentTotalLength = 0f;
			
			float normalizedProgress = nav.CurrentProgress * totalLength;
			
			for( int i=0; i < nodeLengths.Count; ++i ){
				
				currentTotalLength +=  nodeLengths[i];
				
				if( currentTotalLength >= normalizedProgress ){
					
					nextNodeIndex = i + 1;
					
					break;
				}
				
			}
			
			float distToNextNode = nodeLengths[nextNodeIndex-1] - (currentTotalLength - normalizedProgress);
			
			newPosition = Vector2.MoveTowards(updatedNodes[nextNodeIndex-1],
			                                  updatedNodes[nextNodeIndex],
			                                  distToNextNode);
			
			
		}
		else if( nav.CurrentNavigatorDirection == Navigator.NavigatorDirection.Backward
		        && Nodes.Count > 1)
		{
			float currentTotalLength = 0f;
			
			// Backward placement counts from the last node. Progress 0.25 on lengths 3 and 4 gives
			// 5.25, and the sum from the end reaches 7 at the first segment, so nextNodeIndex is
			// 0. The navigator then moves 1.25 from node 1 toward node 0, which is 1.75 from the
			// start, the same point forward placement would pick.
			float normalizedProgress = (1f - nav.CurrentProgress) * totalLength;
			
			for( int i=nodeLengths.Count; i >0; i-- ){
				
				currentTotalLength +=  nodeLengths[i-1];
				
				if( currentTotalLength >= normalizedProgress ){
					
					nextNodeIndex = i - 1;
					
					break;
				}
				
			}
			
			float distToNextNode = nodeLengths[nextNodeIndex] - (currentTotalLength - normalizedProgress);
			
			newPosition = Vector2.MoveTowards(updatedNodes[nextNodeIndex+1],
			                                  updatedNodes[nextNodeIndex],
			                                  distToNextNode);
			
			
		}
		
		nav.gameObject.transform.localPosition = new Vector3(newPosition.x, newPosition.y, 0f);
	}
	
	public override void AddNavigatorToPath (Navigator nav, float progress)
	{
		// Placement works as in the single-argument overload but uses the given progress and
		// leaves CurrentProgress unchanged. A PausingNavigator set to pause at waypoints has its
		// timer reset first.
		if( nav is PausingNavigator && ((PausingNavigator)nav).PauseAtWayPoint){
			((PausingNavigator)nav).ResetTimer();
		}

		int nextNodeIndex = 0;
		
		Vector2 newPosition = Vector2.zero;
		
		if( nav.CurrentNavigatorDirection == Navigator.NavigatorDirection.Forward
		   && Nodes.Count > 1){
				float currentTotalLength = 0f;
				
				float normalizedProgress = progress * totalLength;
				
				for( int i=0; i < nodeLengths.Count; ++i ){
					
					currentTotalLength +=  nodeLengths[i];
					
					if( currentTotalLength >= normalizedProgress ){
						
						nextNodeIndex = i + 1;
						
						break;
					}
					
				}
				
				float distToNextNode = nodeLengths[nextNodeIndex-1] - (currentTotalLength - normalizedProgress);
				
				newPosition = Vector2.MoveTowards(updatedNodes[nextNodeIndex-1],
				                                  updatedNodes[nextNodeIndex],
				                                  distToNextNode);
				
				
		}
		else if( nav.CurrentNavigatorDirection == Navigator.NavigatorDirection.Backward
		        && Nodes.Count > 1)
		{
			float currentTotalLength = 0f;
			
			float normalizedProgress = (1f - progress) * totalLength;
			
			for( int i=nodeLengths.Count; i >0; i-- ){
				
				currentTotalLength +=  nodeLengths[i-1];
				
				if( currentTotalLength >= normalizedProgress ){
					
					nextNodeIndex = i - 1;
					
					break;
				}
				
			}
			
			float distToNextNode = nodeLengths[nextNodeIndex] - (currentTotalLength - normalizedProgress);
			
			newPosition = Vector2.MoveTowards(updatedNodes[nextNodeIndex+1],
			                                  updatedNodes[nextNodeIndex],
			                                  distToNextNode);
			
			
		}
		
		nav.transform.localPosition = new Vector3(newPosition.x, newPosition.y, 0f);
	}
	
	public override void RemoveNavigatorToPath(Navigator nav)
	{
		
	}
	
	
	public override Vector3 UpdateNavigatorPosition(Navigator nav)
	{
		int nextNodeIndex = 0;
		bool reachEnd =false;
		
		Vector2 newPosition = Vector2.zero;
		
		if( nav.CurrentNavigatorDirection == Navigator.NavigatorDirection.Forward
		   && Nodes.Count > 1){
			// Progress advances by fixedDeltaTime * MoveSpeed / BaseDuration and is clamped at 1.
			// The segment lookup below works as in AddNavigatorToPath.
			nav.CurrentProgress += Time.fixedDeltaTime * nav.MoveSpeed / BaseDuration;
			
			if( nav.CurrentProgress > 1f ){
				nav.CurrentProgress = 1f;
				
				reachEnd = true;
			}
			
		

			float currentTotalLength = 0f;
			
			float normalizedProgress = nav.CurrentProgress * totalLength;
			
			for( int i=1; i < updatedNodes.Count; ++i ){
				
				currentTotalLength +=  nodeLengths[i-1];
				
				if( currentTotalLength >= normalizedProgress ){
					
					nextNodeIndex = i;
					
					break;
				}
				
			}
			
			float distToNextNode = nodeLengths[nextNodeIndex-1] - (currentTotalLength - normalizedProgress);
			
			// Within 0.1 past the segment's start node, a PausingNavigator that pauses at
			// waypoints is paused; anywhere else on the segment, its timer is reset.
			if( nav is PausingNavigator && ((PausingNavigator)nav).PauseAtWayPoint && distToNextNode < 0.1f){
				((PausingNavigator)nav).PauseNavigator(false);
			}else if( nav is PausingNavigator && ((PausingNavigator)nav).PauseAtWayPoint ){
				((PausingNavigator)nav).ResetTimer();
			}
			
			newPosition = Vector2.MoveTowards(updatedNodes[nextNodeIndex-1],
			                                  updatedNodes[nextNodeIndex],
			                                  distToNextNode);
			
			
		}
		else if( nav.CurrentNavigatorDirection == Navigator.NavigatorDirection.Backward
		        && Nodes.Count > 1)
		{
			nav.CurrentProgress -= Time.fixedDeltaTime * nav.MoveSpeed / BaseDuration;
			
			if( nav.CurrentProgress < 0f ){
				nav.CurrentProgress = 0f;
				
				reachEnd = true;
			}
			
			float currentTotalLength = 0f;
			
			// Going backward, progress still counts from the first node, so this lookup matches
			// the forward one.
			float normalizedProgress = nav.CurrentProgress * totalLength;
			
			for( int i=0; i < nodeLengths.Count; ++i ){
				
				currentTotalLength +=  nodeLengths[i];
				
				if( currentTotalLength >= normalizedProgress ){
					
					nextNodeIndex = i + 1;
					
					break;
				}
				
			}
			
			float distToNextNode = nodeLengths[nextNodeIndex-1] - (currentTotalLength - normalizedProgress);
			
			// This test uses the distance left to the segment's end node, which is the node just
			// passed when moving backward.
			if( nav is PausingNavigator && ((PausingNavigator)nav).PauseAtWayPoint && (currentTotalLength - normalizedProgress) < 0.1f){
				((PausingNavigator)nav).PauseNavigator(false);
			}else if( nav is PausingNavigator && ((PausingNavigator)nav).PauseAtWayPoint ){
				((PausingNavigator)nav).ResetTimer();
			}

			newPosition = Vector2.MoveTowards(updatedNodes[nextNodeIndex-1],
			                                  updatedNodes[nextNodeIndex],
			                                  distToNextNode);
			
			
		}
		
		// At either end, a pausing navigator is paused before EndOfPathReached is called.
		if( reachEnd ){
			if( nav is PausingNavigator && ((PausingNavigator)nav).PauseAtWayPoint){
					((PausingNavigator)nav).PauseNavigator(false);
			}

			nav.EndOfPathReached();
		}
		
		return new Vector3(newPosition.x, newPosition.y, 0f);

	}
	
	public void ComputeTotalLength()
	{
		// Lengths are read from updatedNodes, so that list must already be filled. One node or
		// none gives a total of 0.
		float totalLength = 0.0f;
		
		nodeLengths.Clear();
		
		for(int i = 0; i < updatedNodes.Count - 1; ++i){
			nodeLengths.Add(Vector2.Distance(updatedNodes[i], updatedNodes[i+1]));
			
			totalLength += Vector2.Distance(updatedNodes[i], updatedNodes[i+1]);
		}
		
		this.totalLength = totalLength;
	}

	public void OnDestroy(){
		// Passing true includes inactive children, so every PoolObject beneath this object, hint
		// markers included, has RecallSelf called.
		foreach(PoolObject o in GetComponentsInChildren<PoolObject>(true))
		{
			o.RecallSelf();
		}
	}
}
