/*
 * Both Init overloads reduce their items to id/count pairs; Show then replaces the grid's rows
 * with one clone of the hidden template label per pair, named by item id and showing the count,
 * and lays the grid out again.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Operations.DataTransferObjects;
using Common.Types;
using UnityEngine;

/// <summary>
/// A list of items with their counts (a cost, a reward): one label per item under its grid.
/// </summary>
public class MultiCurrencyDisplay : MonoBehaviour
{
    [SerializeField]
    private UIGrid grid;

    [SerializeField]
    private UILabel itemLabel;

    public void Init(ItemIdCount[] items)
    {
        Show(items.Select(item => new KeyValuePair<short, int>(item.ItemId, item.Count)));
    }

    public void Init(IEnumerable<CountableItemDTO> items)
    {
        Show(items.Select(item => new KeyValuePair<short, int>(item.BaseItemId, item.Count)));
    }

    private void Show(IEnumerable<KeyValuePair<short, int>> counts)
    {
        foreach (Transform child in grid.transform)
        {
            Destroy(child.gameObject);
        }
        // Destroy waits for the frame's end, so detaching keeps the old rows out of the Reposition
        // below.
        grid.transform.DetachChildren();
        itemLabel.gameObject.SetActive(false);
        foreach (KeyValuePair<short, int> count in counts)
        {
            // Each clone starts inactive like the template, so it is switched on once named.
            GameObject row = NGUITools.AddChild(grid.gameObject, itemLabel.gameObject);
            row.name = count.Key.ToString();
            row.SetActive(true);
            row.GetComponent<UILabel>().text = count.Value.ToString();
        }
        grid.Reposition();
    }
}
