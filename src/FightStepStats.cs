/*
 * One fighter's state at a fight step: side, situation, submission, energy, health, initiative,
 * daze and damage. It is built from a server stats record or from a scripted fake move's stats.
 */
using Common.Models.StorageModels.GridStorageItems;
using Common.Operations.DataTransferObjects;
using Zadzen.Storage;

public class FightStepStats {

    public FightStepStats() {

    }

    public FightStepStats(FightStepStatsDTO fightStepStats, long fighterId, int? damage, bool isAttacker) {
        FighterID = fighterId;
        IsAttacker = isAttacker;
        fightStepStatsDTO = fightStepStats;
        IsRed = fightStepStats.IsRed;
        SituationId = fightStepStats.SituationId;

        Submission = fightStepStats.Submission;
        SubmissionLevel = fightStepStats.SubmissionLevel;
        Energy = fightStepStats.Energy;
        Health = fightStepStats.Health;
        Initiative = fightStepStats.Initiative;
        InDaze = fightStepStats.InDaze;
        // A null, zero or negative damage value is stored as 0.
        this.damage = (damage != null && damage > 0) ? damage.Value : 0;
    }


    /// <summary>
    /// The FighterID and fightStepStatsDTO properties stay at their defaults here.
    /// </summary>
    public FightStepStats(FakeMoveStats fakeStats, byte situationId) {
        IsRed = fakeStats.IsRed;
        // The chained assignment also writes the situation id back into the source fakeStats
        // object, not just into this instance.
        SituationId = fakeStats.SituationId = situationId;

        Submission = fakeStats.Submission;
        SubmissionLevel = fakeStats.SubmissionLevel;
        Energy = fakeStats.Energy;
        Health = fakeStats.Health;
        Initiative = fakeStats.Initiative;
        // A scripted move has no separate attacker flag, so whoever holds the initiative counts as
        // the attacker.
        IsAttacker = fakeStats.Initiative;
        InDaze = fakeStats.InDaze;
        damage = fakeStats.Damage;
    }

    public long FighterID { get; private set; }
    public FightStepStatsDTO fightStepStatsDTO { get; private set; }
    public float damage { get; private set; }
    public bool IsAttacker { get; private set; }
    public bool IsRed { get; private set; }
    public byte SituationId { get; private set; }
    public bool Submission { get; private set; }
    public byte SubmissionLevel { get; private set; }
    public int Energy { get; private set; }
    public float Health { get; private set; }
    public bool Initiative { get; private set; }
    public bool InDaze { get; private set; }
}
