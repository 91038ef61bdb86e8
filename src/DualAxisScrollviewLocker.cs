/*
 * Holds drag state for two scroll views. When a drag ends, OnDragEnd sets axisSet back to zero so
 * the next drag starts from zero.
 */
using UnityEngine;

public class DualAxisScrollviewLocker : MonoBehaviour {
    private UIScrollView horizontal;
    private UIScrollView vertical;
    [SerializeField] private UIDragScrollView dragger;
    public Vector2 movementDiff;

    public int axisSet;

    public void Init(UIScrollView h, UIScrollView v) {
    }

    private Vector3 lastPos;

    private void OnDrag() {
    }

    void OnDragEnd() {
        axisSet = 0;
    }
}
