/*
 * Makes groups of finger joints copy, every frame, the local rotation of one master finger's first
 * and second joints.
 */
using UnityEngine;

public class FingerRotator : MonoBehaviour {

	[SerializeField]
	private Transform masterFingersFirstJoint;

	[SerializeField]
	private Transform masterFingersSecondJoint;

    [SerializeField]
    private Transform[] slaveFingersFirstJoints;

    [SerializeField]
    private Transform[] slaveFingersSecondJoints;

    /// <summary>
    /// LateUpdate runs after animation is applied, so the copied angles replace the pose the
    /// animator gave the slave joints.
    /// </summary>
    void LateUpdate () {

        foreach(Transform joint in slaveFingersFirstJoints)
		joint.localEulerAngles = masterFingersFirstJoint.localEulerAngles;

        foreach(Transform joint in slaveFingersSecondJoints)
		joint.localEulerAngles = masterFingersSecondJoint.localEulerAngles;
	}
}
