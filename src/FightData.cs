/*
 * Holds a fight as rounds of steps, built from a server fight record or from a scripted fake
 * fight, along with the win type and total fight time.
 */
using System.Collections.Generic;
using Common.Enums;
using Common.Operations.DataTransferObjects;

public class FightData {
    private int totalFightTime;

    // Empty constructor for List
    public FightData() {
        FightRounds = new List<FightRounds>();
    }

    /// <summary>
    /// FightRounds starts empty here, and only the id, win type and source record are copied.
    /// </summary>
    public FightData(FightDTO fightData) {
        FightRounds = new List<FightRounds>();
        fightDTO = fightData;
        ID = fightData.Id;
        WinTypeId = fightData.WinTypeId;

    }

    public FightData(FakeFight fakeFight) {
        FightRounds = new List<FightRounds>();

        WinTypeId = (byte)fakeFight.WinType;
        FightRounds.Add(new FightRounds());
        int i = 0;
        // The fake fight becomes a single round. Each step's situation is the previous move's end
        // state, and the first step starts from s1_neutral.
        foreach (FakeFightMove fakeMove in fakeFight.FightMoves) {
            if (i > 0) {
                FightRounds[0].FightSteps.Add(new FightSteps(fakeMove, (byte)fakeFight.FightMoves[i - 1].endStateEnum));
            }
            else {
                FightRounds[0].FightSteps.Add(new FightSteps(fakeMove, (byte)SituationTypes.s1_neutral));
            }
            i++;
        }

    }

    public long ID { get; private set; }

    public byte WinTypeId { get; private set; }

    public string WinType { get { return ((FightResultTypesEnum)WinTypeId).ToString(); } }

    public int TotalFightTime {
        get {
            // The sum is cached after the first read. While it is zero, for example with no
            // rounds, it is recomputed on each access.
            if (totalFightTime == 0) {
                foreach (var fightRound in FightRounds) {
                    totalFightTime += fightRound.FightLengthSeconds;
                }
            }
            return totalFightTime;
        }
    }

    public List<FightRounds> FightRounds { get; private set; }

    public FightDTO fightDTO { get; private set; }
}
