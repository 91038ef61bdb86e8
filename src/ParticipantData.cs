/*
 * Gathers what a fight summary shows for one fighter: profile values read live from FighterInfo, a
 * few values copied once at construction, and move-group breakdowns for each round and for the
 * whole match. Both breakdowns are counted against fighterSimpleDTO.Id, and RoundsBreakdown keeps
 * the same order as data.GetRounds().
 */
using System.Collections.Generic;
using Assets.Scripts.User;
using Zadzen.Logger;
using Common.Operations.DataTransferObjects;

public class ParticipantData {

    /// <summary>
    /// The field initializers only matter for an object not built by the constructor shown, which
    /// replaces both.
    /// </summary>
    public List<BreakdownScore> RoundsBreakdown = new List<BreakdownScore>();
    public BreakdownScore MatchBreakdown = new BreakdownScore();

    public ParticipantData(FightDTO data, FighterInfo fighterInfo) {

        FighterInfo = fighterInfo;
        MaxHp = fighterInfo.fighterSimpleDTO.MaxHealth;
        MaxEnergy = fighterInfo.fighterSimpleDTO.MaxEnergy;
        // MaxHp, MaxEnergy, Record and Decision are copied here and do not follow later changes to
        // the fighter. The name, age, size and win-count properties below are read again on every
        // access.
        Record = fighterInfo.fighterSimpleDTO.GetProfessionalRecordString();

        RoundsBreakdown = new List<BreakdownScore>();
        foreach (var fightRoundDTO in data.GetRounds()) {
            RoundsBreakdown.Add(new BreakdownScore(data, fighterInfo.fighterSimpleDTO.Id, fightRoundDTO));
        }

        Decision = FighterInfo.fighterSimpleDTO.PointsWins();
        MatchBreakdown = new BreakdownScore(data, fighterInfo.fighterSimpleDTO.Id);
    }

    public long ID { get { return FighterInfo.ID; } }
    public string FirstName { get { return FighterInfo.fighterSimpleDTO.Info.GetFighterInfo().FirstName; } }
    public string LastName { get { return FighterInfo.fighterSimpleDTO.Info.GetFighterInfo().LastName; } }
    public int Age { get { return FighterInfo.fighterSimpleDTO.Info.GetFighterInfo().Age; } }
    public int Weight { get { return FighterInfo.fighterSimpleDTO.Info.GetFighterInfo().Weight; } }
    public int Height { get { return FighterInfo.fighterSimpleDTO.Info.GetFighterInfo().Height; } }
    public int KoTko { get { return FighterInfo.fighterSimpleDTO.KoTkoWins(); } }
    public int Submission { get { return FighterInfo.fighterSimpleDTO.SubmissionWins(); } }
    public int Skillpoints { get { return FighterInfo.fighterSimpleDTO.Skills; } }
    public int Decision { get; set; }
    public string Record { get; set; }
    public int MaxEnergy { get; set; }
    public int MaxHp { get; set; }
    public FighterInfo FighterInfo { get; private set; }

    private void SetBreakDown() {

    }
}
