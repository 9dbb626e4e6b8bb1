using UnityEngine;
using UnityEngine.Sprites;

public class twScarfMainmenuShow : MonoBehaviour {
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
