using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scrolling list of an InfiniteGridScreen: a cell from the item prefab for each data row, in the grid of the
/// scroll view; when the view stops moving with its last row in sight, it asks for more.
/// </summary>
public class LoopScrollViewManager : MonoBehaviour
{
    public UIScrollView mScrollView;
    public UIGrid mGrid;
    public LoopBaseItem itemPrefab;

    public List<object> itemDatas = new List<object>();
    public List<UIWidget> mChildren = new List<UIWidget>();

    public Action<GameObject> onCellCreated;
    public Action onScrolledToEnd;

    private void Awake()
    {
        itemPrefab.gameObject.SetActive(false);
        mScrollView.onStoppedMoving += CheckScrolledToEnd;
    }

    public void Clear()
    {
        foreach (UIWidget child in mChildren)
        {
            Destroy(child.gameObject);
        }
        mChildren.Clear();
        itemDatas.Clear();
    }

    public void AddData(List<object> data)
    {
        foreach (object row in data)
        {
            GameObject cell = NGUITools.AddChild(mGrid.gameObject, itemPrefab.gameObject);
            cell.SetActive(true);
            itemDatas.Add(row);
            mChildren.Add(cell.GetComponent<UIWidget>());
            if (onCellCreated != null) onCellCreated(cell);
            foreach (LoopBaseItem item in cell.GetComponentsInChildren<LoopBaseItem>())
            {
                item.UpdateData(row);
            }
        }
        mGrid.Reposition();
    }

    private void CheckScrolledToEnd()
    {
        float shownTo = mScrollView.transform.localPosition.y + mScrollView.panel.baseClipRegion.w;
        if (shownTo >= (itemDatas.Count - 1) * mGrid.cellHeight && onScrolledToEnd != null)
        {
            onScrolledToEnd();
        }
    }
}
