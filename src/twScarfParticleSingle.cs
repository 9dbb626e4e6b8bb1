using UnityEngine;
public class twScarfParticleSingle : twScarfParticleBase {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
