/*
 * Plain data for a scripted fight: the win type, both fighter ids, and an ordered list of moves.
 * Each move holds its move, outcome, end situation, damage and a list of stat records.
 */
using System.Collections.Generic;
using Common.Enums;

// A scripted fight (the tutorial's), played without the server.
public class FakeFight
{
    public FightResultTypesEnum WinType;
    /// <summary>
    /// Both lists start empty, not null, so items can be added at once.
    /// </summary>
    public List<FakeFightMove> FightMoves = new List<FakeFightMove>();
    public long leftFighterID;
    public long rightFighterID;
}

public class FakeFightMove
{
    // 0: the player's fighter attacks, 1: the opponent.
    public int Agressor;
    public Move moveStateEnum;
    public MoveOutcomeEnum outcomeStateEnum;
    public Situation endStateEnum;
    public float Damage;
    public List<FakeMoveStats> moveStats = new List<FakeMoveStats>();
}

public class FakeMoveStats
{
    public bool IsRed;
    public byte SituationId;
    public float Health;
    public int Energy;
    public bool Initiative;
    public bool Submission;
    public byte SubmissionLevel;
    public bool InDaze;
    public float Damage;
}
