using System;
using System.Collections.Generic;
using UnityEngine;

// The gym's inventory panel: its items, stacked by kind.
public class Inventory : MonoBehaviour
{
}

// One stack of the inventory: the bought items of one kind.
public class InventoryItem : MonoBehaviour
{
    [SerializeField] private UITexture icon;
    [SerializeField] private UILabel countLabel;

    private Action<InventoryItem> onPress;

    public void Init(Inventory inventory, List<long> items, Action<InventoryItem> onPressAction, Texture2D itemIcon)
    {
        onPress = onPressAction;
        icon.mainTexture = itemIcon;
        countLabel.text = items.Count.ToString();
    }

    public void OnPress()
    {
        if (onPress != null)
        {
            onPress(this);
        }
    }
}
