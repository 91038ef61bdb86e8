/*
 * Stores one option's byte key and text and shows the text on its label. On a tap it hands that
 * pair to the callback set by SetCallback, with false as the second argument.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An option of a DropDownGrid: its key and text; a tap selects it.
/// </summary>
public class DropdownGridItem : MonoBehaviour
{
    [SerializeField]
    private UILabel label;

    private KeyValuePair<byte, string> value;
    private Action<KeyValuePair<byte, string>, bool> callback;

    public GameObject GetGameObject()
    {
        return gameObject;
    }

    public int GetHeight()
    {
        // Needs a UIWidget on the same object; without one, GetComponent returns null and this
        // throws.
        return GetComponent<UIWidget>().height;
    }

    public KeyValuePair<byte, string> GetValue()
    {
        return value;
    }

    public void SetValue(byte key, string text)
    {
        value = new KeyValuePair<byte, string>(key, text);
        label.text = text;
    }

    public void SetCallback(Action<KeyValuePair<byte, string>, bool> _callback)
    {
        callback = _callback;
    }

    public void OnClick()
    {
        if (callback != null)
        {
            callback(value, false);
        }
    }
}
