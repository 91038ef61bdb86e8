using UnityEngine;

/// <summary>
/// A cell of a looping scroll list (InfiniteGridScreen): it shows the data row it is given.
/// </summary>
public class LoopBaseItem : MonoBehaviour
{
    public virtual void UpdateData(object updateData)
    {
    }
}
