/*
 * One move in a fight: its name, outcome, duration and damage, the ids of the attacker and
 * defender, and a stats entry per fighter. It is built from a server step record, a bare move, or
 * a scripted fake move. Names and durations come from the move and outcome storage grids.
 */
using System.Collections.Generic;
using Common.Models.StorageModels.GridStorageItems;
using Common.Operations.DataTransferObjects;
using Zadzen.Storage;

public class FightSteps
{
    /// <summary>
    /// Ensures only the first stats entry of the step decides AttackerId and DefenderId.
    /// </summary>
    private bool setAttackerId = true;

    public FightSteps() {
        FightStepStats = new List<FightStepStats>();
    }

    public FightSteps(FightStepDTO fightStepDTO, FightDTO fightData, long challengerId, long opponentId) {
        // ID holds the fight's id, so every step of a fight shares it.
        ID = fightData.Id;
        // A step with no damage value stores -1, which sets it apart from a real 0.
        Damage = fightStepDTO.Damage??-1;
        MoveOutcome = Storage.GetGrid<MoveOutcomeTypeGSI>().Get(fightStepDTO.MoveOutcomeTypeId).NameEN;
        MoveName = Storage.GetGrid<MoveGSI>().Get(fightStepDTO.StorageMoveId).NameEN;
        MoveDuration = Storage.GetGrid<MoveGSI>().Get(fightStepDTO.StorageMoveId).MoveDuration;
        
        FightStepStats = new List<FightStepStats>();

        foreach (var fightStepStatsDTO in fightStepDTO.GetStats()) {
            FightStepStats.Add(new FightStepStats(
            fightStepStatsDTO,
            fightStepStatsDTO.IsRed? challengerId :opponentId,
            fightStepDTO.Damage,
            fightStepStatsDTO.Initiative
            ));

            if (setAttackerId) {
                setAttackerId = false;
                // Red with initiative means the challenger attacks, and red without it means the
                // opponent attacks. Blue with initiative means the opponent attacks, and blue
                // without it means the challenger attacks.
                if (fightStepStatsDTO.IsRed) {
                    if (fightStepStatsDTO.Initiative) {
                        AttackerId = challengerId;
                        DefenderId = opponentId;
                    }
                    else {
                        AttackerId = opponentId;
                        DefenderId = challengerId;
                    }
                }
                else {
                    if (fightStepStatsDTO.Initiative) {
                        AttackerId = opponentId;
                        DefenderId = challengerId;
                    }
                    else {
                        AttackerId = challengerId;
                        DefenderId = opponentId;
                    }
                }
            }
        }
    }

    public FightSteps(Move move) : this() {
        MoveName = move.ToString();
    }

    public FightSteps(FakeFightMove fakeMove, byte situationID)
        : this() {


        MoveOutcome = fakeMove.outcomeStateEnum.ToString();
        MoveName = fakeMove.moveStateEnum.ToString();
        MoveDuration = Storage.GetGrid<MoveGSI>().Get((byte)fakeMove.moveStateEnum).MoveDuration;


        // Copies the move's damage into both stats entries, changing the fake move's own objects,
        // before building the step stats. The fake move needs at least two stats entries.
        // AttackerId and DefenderId stay 0 for scripted steps.
        fakeMove.moveStats[0].Damage = fakeMove.moveStats[1].Damage = fakeMove.Damage;
        FightStepStats.Add(new FightStepStats(fakeMove.moveStats[0], situationID));
        FightStepStats.Add(new FightStepStats(fakeMove.moveStats[1], situationID));
    }

    public long ID { get; set; }
    public long AttackerId { get; set; }
    public long DefenderId { get; set; }
    public string MoveName { get; set; }
    public string MoveOutcome { get; set; }
    public float MoveDuration { get; set; }
    public float Damage { get; set; }

    public List<FightStepStats> FightStepStats { get; private set; }
}
