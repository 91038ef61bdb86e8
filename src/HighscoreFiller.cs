using Common.Operations.DataTransferObjects;
using UnityEngine;

/// <summary>
/// A row of a highscore list: the rank, the fighter's, manager's or gym's name and the score it is ranked by.
/// </summary>
public class HighscoreFiller : LoopBaseItem
{
    [SerializeField]
    private UILabel rankLabel;
    [SerializeField]
    private UILabel nameLabel;
    [SerializeField]
    private UILabel scoreLabel;

    public override void UpdateData(object updateData)
    {
        HighscoreDTO row = (HighscoreDTO)updateData;
        rankLabel.text = row.Rank.ToString();
        nameLabel.text = row.Name;
        scoreLabel.text = row.Score.ToString();
    }
}
