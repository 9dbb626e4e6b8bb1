/*
 * Inspector test component holding arrays of several types beside a plain int.
 */
using UnityEngine;

public class ListTester : MonoBehaviour {
	
	public int[] integers;
	
	public Vector3[] vectors;
	
	public ColorPoint[] colorPoints;
	
	public Transform[] objects;
	
	public int notAList;
	
}
