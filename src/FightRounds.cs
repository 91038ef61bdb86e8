/*
 * Turns one round record into a list of step objects and a length in whole seconds capped at the
 * configured maximum round time. It also holds optional score groups keyed by name.
 */
using System.Collections.Generic;
using Common.Models.StorageModels.GridStorageItems;
using Common.Operations.DataTransferObjects;
using Zadzen.Logger;
using Zadzen.Storage;
using Common.Enums;
using Assets.Scripts.User;

public class FightRounds
{
    public int FightLengthSeconds = 0;

    public FightRounds() {
        FightSteps = new List<FightSteps>();
    }

    public FightRounds(FightRoundDTO fightRoundDTO, FightDTO fightData, long challengerId, long opponentId) {
        FightSteps = new List<FightSteps>();
        foreach (var fightStepDTO in fightRoundDTO.GetSteps()) {
            var fightStep = new FightSteps(fightStepDTO, fightData, challengerId, opponentId);
            FightSteps.Add(fightStep);
        }
        // Adding 0.5 before the int cast rounds to the nearest second: 87.6 becomes 88 and 87.4
        // becomes 87.
        FightLengthSeconds = (int)(fightRoundDTO.Time + 0.5f);

        // The configured maximum is rounded the same way. A longer round is logged with its raw
        // time and clamped to that maximum.
        if (FightLengthSeconds > (int)(Storage.GetGrid<ConfigGSI>().Get(ConfigTypes.round_max_time).Value + 0.5f))
        {
            Log.w("[Fight rounds] the round time {0} is bigger then the max round time", fightRoundDTO.Time);
            FightLengthSeconds = (int)(Storage.GetGrid<ConfigGSI>().Get(ConfigTypes.round_max_time).Value + 0.5f);
        }

    }

    public List<FightSteps> FightSteps { get; private set; }
    /// <summary>
    /// Stays null until AddScoreGroup creates it.
    /// </summary>
    public Dictionary<string, ScoreGroup> ScoreGroups { get; private set; }

    /// <summary>
    /// Overwrites the counts of an existing name instead of adding to them.
    /// </summary>
    public void AddScoreGroup(string name, int attempts, int success) {
        if (ScoreGroups == null) {
            ScoreGroups = new Dictionary<string, ScoreGroup>();
        }

        if (!ScoreGroups.ContainsKey(name)) {
            ScoreGroups[name] = new ScoreGroup(attempts, success);
        }
        else {
            ScoreGroups[name].Attempts = attempts;
            ScoreGroups[name].Successes = success;
        }
    }
}
