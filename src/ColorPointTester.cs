/*
 * Inspector test component exposing one ColorPoint, an array of them, and vectors.
 */
using UnityEngine;

public class ColorPointTester : MonoBehaviour {
	
	public ColorPoint point;
	
	public ColorPoint[] points;
	
	public Vector3 vector;
	
	public Vector3[] vectors;
		
}
