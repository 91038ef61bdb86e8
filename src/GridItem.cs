using System;
using UnityEngine;
using Zadzen.DataModels;

/// <summary>
/// An item of a screen's grid: its size in the grid, its state and the action a tap on it runs.
/// </summary>
public class GridItem : MonoBehaviour
{
    public float ItemWidth = 100f;
    public float ItemHeight = 100f;
    public float Pading = 10f;

    private Action<GridItem> clickAction;

    public void SetClickAction(Action<GridItem> action)
    {
        clickAction = action;
    }

    protected void OnClickAction(GridItem item)
    {
        if (clickAction != null)
        {
            clickAction(item);
        }
    }

    public virtual void OnGridElementClicked()
    {
        OnClickAction(this);
    }

    public virtual void SetState(State theState)
    {
    }
}
