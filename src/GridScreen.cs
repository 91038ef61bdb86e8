using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A screen of tiles in a grid (the index screens); with sequenced on, the tiles show one after the other.
/// </summary>
public class GridScreen : MMAScreen
{
    [SerializeField]
    protected UIGrid grid;

    [SerializeField]
    protected GridItem gridItemPrefab;

    [SerializeField]
    protected UIAtlas _screenAtlas;

    public bool sequenced;

    private const float SequenceDelay = 0.05f;

    protected GameObject CreateNewGridItem()
    {
        GameObject item = NGUITools.AddChild(grid.gameObject, gridItemPrefab.gameObject);
        item.SetActive(true);
        return item;
    }

    public override void Open(bool shouldAnimate = true)
    {
        gridItemPrefab.gameObject.SetActive(false);
        grid.Reposition();
        base.Open(shouldAnimate);
    }

    protected IEnumerator PlaySequence(List<GridItem> items)
    {
        items.ForEach(item => item.gameObject.SetActive(false));
        foreach (GridItem item in items)
        {
            yield return new WaitForSeconds(SequenceDelay);
            item.gameObject.SetActive(true);
        }
    }

    // The tiles' grid under the name the index screens use.
    protected UIGrid Grid
    {
        get { return grid; }
    }
}
