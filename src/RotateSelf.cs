using UnityEngine;

public class RotateSelf : MonoBehaviour {

	
	bool bStart = false;
	public float frotatespeed = -200; 
	
	Vector3 vtRotate = Vector3.zero;
	// Use this for initialization
	void Start () {
	
	}
	
	void OnEnable()
	{
		bStart = true;
	}
	void OnDisable()
	{
		bStart = false;
	}
	// Update is called once per frame
	void Update () {
		if(bStart)
		{
			vtRotate.z = Time.deltaTime * frotatespeed;
			transform.Rotate(vtRotate);
		}
	}
}
