/*
 * InitWithValues fills the round and time labels, picks the button text, keeps the button action
 * and starts PopulateRound. That coroutine clears the grid, then handles each group id the
 * player's score lists to show and also holds a score for. For each one it adds a
 * BreakdownGroupRow, repositions the grid and waits a frame. Each row formats both sides with
 * Score; a null opponent, as the tutorial overload passes, leaves that column empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Enums;
using UnityEngine;

// A round's or the whole fight's breakdown: per move group, each fighter's successes of attempts; its button goes on
// (next round, or back to the gym after the fight).
public class FightArenaBreakdown : MMAScreen
{
    [SerializeField] protected UITexture playerIcon;
    [SerializeField] protected UITexture opponentIcon;
    [SerializeField] private UILabel roundLabel;
    [SerializeField] private UILabel timeLabel;
    [SerializeField] private UILabel buttonLabel;
    [SerializeField] private UIGrid groupsGrid;
    [SerializeField] private BreakdownGroupRow rowPrefab;

    private Action buttonAction;

    public List<BreakdownGroupRow> Rows { get; private set; }

    public void InitWithValues(BreakdownScore player, BreakdownScore opponent, string round, string time, bool nextRound, Action onButton)
    {
        roundLabel.text = round;
        timeLabel.text = time;
        buttonLabel.text = nextRound ? "NEXT ROUND" : "CONTINUE";
        buttonAction = onButton;
        StartCoroutine(PopulateRound(player, opponent));
    }

    // The tutorial's breakdown: the player's fighter alone.
    public void InitWithValues(BreakdownScore player, string round, string time)
    {
        // With no action stored, OnButton does nothing on this screen.
        InitWithValues(player, null, round, time, false, null);
    }

    protected IEnumerator PopulateRound(BreakdownScore player, BreakdownScore opponent)
    {
        // Rows is replaced before any row exists, so while the coroutine runs it holds only the
        // rows added so far.
        Rows = new List<BreakdownGroupRow>();
        foreach (Transform row in groupsGrid.GetChildList())
        {
            // Destroy takes effect at the end of the frame, so the old rows are still children
            // when the first new row is added and positioned.
            Destroy(row.gameObject);
        }
        foreach (byte groupId in player.ShowGroupIds)
        {
            // A group listed to show but missing from the player's scores gets no row.
            if (!player.ScoreGroups.ContainsKey(groupId))
            {
                continue;
            }
            var row = NGUITools.AddChild(groupsGrid.gameObject, rowPrefab.gameObject).GetComponent<BreakdownGroupRow>();
            row.Init(((MoveGroup)groupId).ToString(), player, opponent, groupId);
            Rows.Add(row);
            groupsGrid.Reposition();
            yield return null;
        }
    }

    public void OnButton()
    {
        if (buttonAction != null)
        {
            buttonAction();
        }
    }
}

// One move group's line of the breakdown.
public class BreakdownGroupRow : MonoBehaviour
{
    [SerializeField] private UILabel nameLabel;
    [SerializeField] private UILabel playerLabel;
    [SerializeField] private UILabel opponentLabel;

    public string Text
    {
        get { return nameLabel.text + " " + playerLabel.text + " | " + opponentLabel.text; }
    }

    public void Init(string groupName, BreakdownScore player, BreakdownScore opponent, byte groupId)
    {
        nameLabel.text = groupName;
        playerLabel.text = Score(player, groupId);
        opponentLabel.text = opponent == null ? string.Empty : Score(opponent, groupId);
    }

    // "successes/attempts (percent%)"
    private static string Score(BreakdownScore score, byte groupId)
    {
        ScoreGroup group;
        if (!score.ScoreGroups.TryGetValue(groupId, out group))
        {
            return string.Empty;
        }
        // If GetSuccessPercentage gives 0.75 for 3 successes of 4 attempts, this reads 3/4 (75%);
        // the {2:0} format rounds to a whole number.
        return string.Format("{0}/{1} ({2:0}%)", group.Successes, group.Attempts, score.GetSuccessPercentage(groupId) * 100);
    }
}
