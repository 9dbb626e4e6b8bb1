/*
 * Empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class HeroShow : MonoBehaviour
{
	void Start ()
        {
 	
        }

	void Update ()
	{

	}
}
