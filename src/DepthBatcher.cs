using UnityEngine;

/// <summary>
/// Lifts a group of widgets above its neighbours (MoveUp) and puts it back (MoveDown) by shifting the depth of
/// every widget under it.
/// </summary>
public class DepthBatcher : MonoBehaviour
{
    [SerializeField] private int depthStep = 10;
    private bool movedUp;

    public void MoveUp()
    {
        if (!movedUp)
        {
            Shift(depthStep);
            movedUp = true;
        }
    }

    public void MoveDown()
    {
        if (movedUp)
        {
            Shift(-depthStep);
            movedUp = false;
        }
    }

    private void Shift(int amount)
    {
        foreach (UIWidget widget in GetComponentsInChildren<UIWidget>(true))
        {
            widget.depth += amount;
        }
    }
}
