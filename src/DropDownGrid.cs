/*
 * Builds an NGUI drop-down from a byte-to-string dictionary. Init spawns one item per entry under
 * the grid, selects the first entry and reports it through onChanged with false. ToggleOpen
 * alternates between Expand and Collapse unless the list is locked, in which case only the locked
 * callback runs. Items call back into ValueSelected, which stores the choice, reports it with true
 * and closes the grid. selectedValue, disabledOptions and isUp are the state these methods share.
 */
using System.Linq;
using System.Collections.Generic;

using UnityEngine;
using System;

public class DropDownGrid : MonoBehaviour
{
    // Template based list
    [SerializeField] private UIGrid theGrid;
    [SerializeField] private int padding;
    [SerializeField] private int extraOffset;
    [SerializeField] private GameObject elementPrefab;
    [SerializeField] private GameObject buttonObject;
    private List<DropdownGridItem> gridElements;

    private Action<KeyValuePair<byte, string>, bool> onChanged;
    private Action lockedAction;

    private KeyValuePair<byte,string> selectedValue;
    private List<byte> disabledOptions;

    private int offset;

    public bool isUp;
    private bool isLocked;

    /// <summary>
    /// /Dynamically generate a list
    /// </summary>
    public void Init(Dictionary<byte, string> _values, Action<KeyValuePair<byte, string>, bool> _onChanged, Action _lockedAction = null)
    {
        lockedAction = _lockedAction;
        onChanged = _onChanged;

        //Set grid
        if (GetComponent<UISprite>() != null)
        {
            // Lifts the grid by half the sprite height plus extraOffset; e.g. height 40 and
            // extraOffset 6 give an offset of 26.
            offset = GetComponent<UISprite>().height / 2;
        }
        offset += extraOffset;

        //Create grid elements
        DropdownGridItem template = elementPrefab.GetComponent<DropdownGridItem>();
        theGrid.transform.localPosition = new Vector3(0, theGrid.transform.localPosition.y + offset, 0);
        // Each row is as tall as the template plus padding, so Reposition spaces the spawned items
        // evenly.
        theGrid.cellHeight = template.GetHeight() + padding;

        gridElements = new List<DropdownGridItem>();
        disabledOptions = new List<byte>();
        foreach (KeyValuePair<byte, string> value in _values)
        {
            GameObject go = NGUITools.AddChild(theGrid.gameObject, template.GetGameObject());
            DropdownGridItem item = go.GetComponent<DropdownGridItem>();

            item.SetValue(value.Key, value.Value);
            item.SetCallback(ValueSelected);
            gridElements.Add(item);
        }

        // With no entries, selectedValue keeps its default and ValueInit still reports it.
        if (gridElements.Count > 0) {
            selectedValue = gridElements[0].GetValue();
        }
        ValueInit(selectedValue);
        theGrid.Reposition();
    }

    /// <summary>
    /// Expand elements
    /// </summary>
    public void ToggleOpen()
    {
        if (isLocked)
        {
            if (lockedAction != null)
                lockedAction();
            return;
        }

        if (isUp)
            Collapse();
        else
            Expand();

        // isUp records what the last toggle did; a locked list returns earlier and leaves it
        // unchanged.
        isUp = !isUp;
    }

    /// <summary>
    /// Collapse Grid
    /// </summary>
    private void Collapse()
    {
        if (theGrid.GetComponent<MultiTweener>() != null) {
            theGrid.GetComponent<MultiTweener>().TweenAllReverse();
        } else {
            // Without a MultiTweener, the grid is hidden by flattening its vertical scale to zero.
            theGrid.transform.localScale = new Vector3(1, 0, 1);
        }
    }

    /// <summary>
    /// Expand Grid
    /// </summary>
    private void Expand()
    {
        foreach (DropdownGridItem item in gridElements) {
            // Hides disabled options and the current selection, so the open list shows only the
            // other choices; Reposition then closes the gaps.
            item.GetGameObject().SetActive(!disabledOptions.Contains(item.GetValue().Key) && !(item.GetValue().Key == selectedValue.Key));
        }

        theGrid.Reposition();
        if (theGrid.GetComponent<MultiTweener>() != null) {
            theGrid.GetComponent<MultiTweener>().TweenAll();
        } else {
            theGrid.transform.localScale = Vector3.one;
        }
    }

    private void ValueInit(KeyValuePair<byte, string> value)
    {
        selectedValue = value;
        if (onChanged != null)
            onChanged(selectedValue, false);
    }

    //Called by DropdownGridItem
    private void ValueSelected(KeyValuePair<byte, string> value, bool invisible = false)
    {
        selectedValue = value;
        if (onChanged != null)
            onChanged(selectedValue, true);
        // Callers passing invisible change the value without opening or closing the grid.
        if (!invisible)
            ToggleOpen();
    }

    /// <summary>
    /// Externally set the value
    /// </summary>
    public void ExternalSelection(KeyValuePair<byte, string> value)
    {
        // Only stores the value: onChanged is not raised, and the grid's visible items change only
        // at the next Expand.
        selectedValue = value;
    }
    public void ExternalSelection(byte value)
    {
        selectedValue = gridElements.Find(o => o.GetValue().Key == value).GetValue();
    }

    /// <summary>
    /// Deactive disabled options
    /// </summary>
    public void ToggleOption(byte key, bool active)
    {
        // Either branch takes effect at the next Expand, which reads disabledOptions.
        if (active)
        {
            disabledOptions.Remove(key);
            return;
        }

        // Guarded so each key is stored at most once and a single Remove enables it again.
        if (!disabledOptions.Contains(key))
            disabledOptions.Add(key);
    }

    public KeyValuePair<byte, string> GetSelectedValue()
    {
        return selectedValue;
    }

    // Sets the locked state of the dd
    public void ToggleLocked(bool locked, bool setToDefault = true)
    {
        isLocked = locked;
        if (buttonObject != null)
            buttonObject.SetActive(!isLocked);

        // Locking snaps back to the first entry and reports it with false; unlocking keeps the
        // current value.
        if (locked)
        {
            if (gridElements.Count > 0)
            {
                selectedValue = gridElements[0].GetValue();
            }
            ValueInit(selectedValue);
        }
    }
}
