using System;
using UnityEngine;

// A roster row; in the tutorial it shows a scripted fighter.
public class RosterFighterInformation : FighterInformationElements
{
    public void TutorialInit(FighterSimpleDataJson fighter, Action<FighterInformationElements> onClick, Texture icon)
    {
        OnClickAction = onClick;
        portrait.mainTexture = icon;
        NameLabel.text = fighter.FighterInfo.FullName;
    }
}
