/*
 * Start and Update are empty, so this behaviour does nothing.
 */
using UnityEngine;

public class ScarfSkinedMeshControl : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
