/*
 * Serializable pairing of a color with a position, editable in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class ColorPoint {
	
	public Color color;
	public Vector3 position;
	
}
