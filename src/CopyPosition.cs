/*
 * Every frame moves the target to the source's position on each enabled axis and keeps the
 * target's own coordinate on disabled axes. With useOffset, the gap between target and source is
 * measured once, on the first frame the flag is on, and kept after that.
 */
using UnityEngine;

public class CopyPosition : MonoBehaviour {
    
    [SerializeField] Transform source;
    [SerializeField] Transform target;
    
    public bool useOffset = false;
    public bool copyX = true;
    public bool copyY = true;
    public bool copyZ = true;
    
    Vector3 offset = Vector3.zero;
    /// <summary>
    /// Cleared once the offset is captured. Measuring it every frame would make source plus offset
    /// equal the target's current position, so the target would never move.
    /// </summary>
    bool latch = true;

    void Update () {
        if (useOffset && latch)
        {
            offset = target.position - source.position;
            latch = false;
        }

        target.position = new Vector3(
            copyX == false ? target.position.x : source.position.x + offset.x,
            copyY == false ? target.position.y : source.position.y + offset.y,
            copyZ == false ? target.position.z : source.position.z + offset.z
        );
	}

}
