/*
 * Empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class StaticProgressBar : MonoBehaviour
{

	void Start ()
    {
		
	}
	
	void Update ()
    {
		
	}
}
