/*
 * Spins the image about z continuously while enabled, by fRotateSpeed degrees per second.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class twUIImageRotate : MonoBehaviour {

	private bool bStart = false;
	public float fRotateSpeed = -100f;
	
	private Vector3 eularRotatebg = Vector3.zero;	
	private Image _img;
	void Awake () {
		_img = GetComponent<Image>();
	}
	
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
		if (bStart)
		{
			// This is the angle for one frame only: at -100 and a 0.02 second frame the image
			// turns -2 degrees.
			eularRotatebg.z = Time.deltaTime * fRotateSpeed;
			if (eularRotatebg.z >= 360f)
			{
				eularRotatebg.z = 0f;
			}
			_img.transform.Rotate(eularRotatebg);
		}
	}
}
