/*
 * Each physics step copies the source camera's field of view onto this object's camera, when a
 * source is set.
 */
using UnityEngine;

public class CopyFOV : MonoBehaviour {
	
	[SerializeField] Camera source;
	
	Camera target;

	void Start () {
		target = GetComponent<Camera> ();
	}

	void FixedUpdate () {
        if (source != null)
        {
            target.fieldOfView = source.fieldOfView;
        }
	}
	
}
