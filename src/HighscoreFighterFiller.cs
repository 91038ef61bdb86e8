using Common.Operations.DataTransferObjects;
using UnityEngine;

/// <summary>
/// A row of the fighter highscore list; restrictedWeight is on while the list is restricted to a weight class.
/// </summary>
public class HighscoreFighterFiller : LoopBaseItem
{
    public static bool restrictedWeight;

    [SerializeField]
    private UILabel rankLabel;

    public override void UpdateData(object updateData)
    {
        rankLabel.text = ((HighscoreDTO)updateData).Rank.ToString();
    }
}
