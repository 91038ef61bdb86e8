using System.Collections.Generic;
using Common.Enums;
using Common.Operations.DataTransferObjects;
using Common.Types;
using UnityEngine;
using Zadzen.Common;

/// <summary>
/// A row of a fighter's fight history: the opponent, the result for the fighter, how it was won and the date.
/// </summary>
public class FightHistoryElement : LoopBaseItem
{
    [SerializeField]
    private UILabel opponentLabel;
    [SerializeField]
    private UILabel resultLabel;
    [SerializeField]
    private UILabel winTypeLabel;
    [SerializeField]
    private UILabel dateLabel;

    // The fight and the fighter whose history it is.
    public override void UpdateData(object updateData)
    {
        var row = (KeyValuePair<FightHistoryDTO, long>)updateData;
        FightHistoryDTO fight = row.Key;
        bool red = fight.RedId == row.Value;
        opponentLabel.text = red ? fight.BlueName : fight.RedName;
        resultLabel.text = fight.FightResult == (byte)FightResult.Tie ? "DRAW" : (fight.FightResult == (byte)FightResult.RedWinner) == red ? "WIN" : "LOSS";
        winTypeLabel.text = ((FightResultTypesEnum)fight.WinTypeId).ToString();
        dateLabel.text = CustomDate.DateTimeFromSeconds(fight.Date).ToShortDateString();
    }
}
