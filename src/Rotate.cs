using UnityEngine;

// Turns its object each frame by the given angles (degrees per frame), in world or local space.
public class Rotate : MonoBehaviour
{
    private Vector3 angles;
    private bool worldSpace;

    public void Init(Vector3 anglesPerFrame, bool inWorldSpace)
    {
        angles = anglesPerFrame;
        worldSpace = inWorldSpace;
    }

    private void Update()
    {
        if (worldSpace) transform.eulerAngles += angles;
        else transform.localEulerAngles += angles;
    }
}
