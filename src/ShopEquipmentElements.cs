/*
 * Shows one row of the equipment shop list. Init looks the item up in the ItemGSI grid by id,
 * fills in the icon and name, and turns the locked overlay and highlight on or off. OnClick hands
 * the row and its locked flag back to the callback that Init stored.
 */
using System;
using Common.Models.StorageModels.GridStorageItems;
using UnityEngine;
using Zadzen.Storage;

// A gym item in the equipment shop list; items above the gym's tier are locked.
public class ShopEquipmentElements : MonoBehaviour
{
    [SerializeField] private UITexture icon;
    [SerializeField] private UILabel nameLabel;
    [SerializeField] private GameObject lockedSection;
    [SerializeField] private GameObject highlight;

    private Action<ShopEquipmentElements, bool> onClick;

    public ItemGRSI myItem { get; private set; }
    public bool isLocked { get; private set; }

    public void Init(short itemId, Action<ShopEquipmentElements, bool> onClickAction, Texture itemIcon, bool unlocked, bool highlighted, bool selected)
    {
        myItem = Storage.GetGrid<ItemGSI>().Get(itemId);
        onClick = onClickAction;
        icon.mainTexture = itemIcon;
        nameLabel.text = myItem.DisplayName;
        // Locked rows still report clicks, so the callback decides what a locked item does.
        isLocked = !unlocked;
        lockedSection.SetActive(isLocked);
        highlight.SetActive(highlighted);
    }

    public void OnClick()
    {
        // Before Init runs, no callback is set and a click does nothing.
        if (onClick != null)
        {
            onClick(this, isLocked);
        }
    }
}
