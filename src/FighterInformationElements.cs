/*
 * Init keeps the fighter and the click and tick callbacks and sets the portrait from the given
 * texture. It then calls the virtual UpdateInformation, which writes the name and hands the
 * fighter to the status widget.
 */
using System;
using Assets.Scripts.Graphics.Other;
using Assets.Scripts.User;
using Common.Operations.DataTransferObjects;
using UnityEngine;

// A fighter's row in a fighters list: portrait, name and status; a tap selects it.
public class FighterInformationElements : MonoBehaviour
{
    [SerializeField] protected UITexture portrait;
    [SerializeField] protected UILabel NameLabel;
    [SerializeField] protected UISprite flag;
    [SerializeField] protected FighterStatusUpdateWidget statusUpdateWidget;
    [SerializeField] protected UILabel WeightClassLabel;

    public bool isSelectable = true;
    public bool isSelected;

    protected Action<FighterInformationElements> OnClickAction;
    protected Action<FighterInformationElements, bool> OnTickAction;

    public FighterInfo FighterBase { get; private set; }

    public void Init(FighterInfo fighter, Action<FighterInformationElements> onClick, Action<FighterInformationElements, bool> onTick, Texture icon)
    {
        FighterBase = fighter;
        OnClickAction = onClick;
        OnTickAction = onTick;
        portrait.mainTexture = icon;
        UpdateInformation(fighter);
    }

    /// <summary>
    /// Overrides that still want the name and status shown must call this base version.
    /// </summary>
    protected virtual void UpdateInformation(FighterInfo fighter)
    {
        NameLabel.text = fighter.fighterSimpleDTO.Info.GetFighterInfo().GetFullname();
        statusUpdateWidget.Init(fighter);
    }

    // The row's button.
    public void OnClick()
    {
        if (OnClickAction != null)
        {
            // The handler gets the row itself, so it reads the fighter from FighterBase.
            OnClickAction(this);
        }
    }
}
