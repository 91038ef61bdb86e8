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

    public Inventory Owner { get; private set; }
    public List<long> Items { get; private set; }

    public void Init(Inventory inventory, List<long> items, Action<InventoryItem> onPressAction, Texture2D itemIcon)
    {
        Owner = inventory;
        Items = items;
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
