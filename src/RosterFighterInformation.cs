using System;
using UnityEngine;

// A roster row; in the tutorial it shows a scripted fighter.
public class RosterFighterInformation : FighterInformationElements
{
    public FighterSimpleDataJson TutorialFighter { get; private set; }

    public void TutorialInit(FighterSimpleDataJson fighter, Action<FighterInformationElements> onClick, Texture icon)
    {
        TutorialFighter = fighter;
        OnClickAction = onClick;
        portrait.mainTexture = icon;
        NameLabel.text = fighter.FighterInfo.FullName;
    }
}
