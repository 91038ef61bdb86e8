using UnityEngine;

/// <summary>
/// The frame that shows the player which widget to tap: it covers the widget, its size less the offsets
/// (the callers give negative offsets to grow it), above it.
/// </summary>
public class TutorialHighlight : MonoBehaviour
{
    public void Init(UIWidget target, int offsetX, int offsetY, int depth)
    {
        // Takes the target's world position, whatever the frame's parent is.
        transform.position = target.transform.position;
        UIWidget frame = GetComponent<UIWidget>();
        // For example, a 200x80 widget with offsets -20 and -10 gives a 220x90 frame.
        frame.width = target.width - offsetX;
        frame.height = target.height - offsetY;
        frame.depth = target.depth + depth;
        gameObject.SetActive(true);
    }
}
