/*
 * Widget with no behaviour yet; both Unity callbacks are empty.
 */
using UnityEngine;

public class twUIWidgtsTaskItem : twUIWidgtsBase 
{
    #region Framework Functions

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    #endregion
}
