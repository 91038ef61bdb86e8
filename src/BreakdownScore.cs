/*
 * Counts, for one fighter, how many moves of each move group they tried and how many succeeded,
 * keyed by move group id. The counts can cover a single round, a whole fight, or precomputed
 * statistics entries. GetSuccessPercentage turns a group's counts into a ratio, and ShowGroupIds
 * fixes the order in which groups are listed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Enums;
using Common.Models.StorageModels.GridStorageItems;
using Common.Operations.DataTransferObjects;
using Zadzen.Storage;

public class BreakdownScore {
    /// <summary>
    /// Display order of move group ids. ShowGroupIds and GetSGArray both hand out this same list
    /// instance, so a caller that edits the returned list also changes what the other one returns.
    /// </summary>
    private List<byte> showGroupIds = new List<byte>() { 1, 8, 3, 2, 7, 9, 4, 5, 6 };

    public BreakdownScore() {

    }

    /// <summary>
    /// Seeds an entry for every MoveGroup value so the indexer finds the group read from move
    /// storage. It then counts only this round's steps.
    /// </summary>
    public BreakdownScore(FightDTO data, long id, FightRoundDTO fightRoundDto) {
        // set the group score dictionary
        ScoreGroups = new Dictionary<byte, ScoreGroup>();
        foreach (MoveGroup item in Enum.GetValues(typeof(MoveGroup))) {
            ScoreGroups[(byte)item] = new ScoreGroup(0, 0);
        }

        foreach (var fightStepDTO in fightRoundDto.GetSteps()) {
            foreach (var fightStepStatsDTO in fightStepDTO.GetStats()) {
                // && binds tighter than ||, so a stats entry counts when it has the initiative and
                // is on the side whose id equals the given fighter id: red when RedId matches,
                // blue when BlueId matches.
                if (fightStepStatsDTO.Initiative && fightStepStatsDTO.IsRed && (data.RedId == id) || fightStepStatsDTO.Initiative && !fightStepStatsDTO.IsRed && (data.BlueId == id)) {
                    byte moveGroupId = Storage.GetGrid<MoveGSI>().Get(fightStepDTO.StorageMoveId).MoveGroupId;

                    // Success and DazedEnemy outcomes both count as successes. Every matching step
                    // adds one attempt, whatever its outcome.
                    if (fightStepDTO.MoveOutcomeTypeId == (byte)MoveOutcomeEnum.Success || fightStepDTO.MoveOutcomeTypeId == (byte)MoveOutcomeEnum.DazedEnemy) {
                        ScoreGroups[moveGroupId].Successes += 1;
                    }
                    ScoreGroups[moveGroupId].Attempts += 1;
                }
            }
        }
    }


    /// <summary>
    /// Same counting as the per-round constructor, run over every round of the fight, so each
    /// group's totals are the sums of its per-round counts.
    /// </summary>
    public BreakdownScore(FightDTO data, long id) {
        // set the group score dictionary
        ScoreGroups = new Dictionary<byte, ScoreGroup>();
        foreach (MoveGroup item in Enum.GetValues(typeof(MoveGroup))) {
            ScoreGroups[(byte)item] = new ScoreGroup(0, 0);
        }

        foreach (var fightRoundDTO in data.GetRounds()) {

            foreach (var fightStepDTO in fightRoundDTO.GetSteps()) {
                foreach (var fightStepStatsDTO in fightStepDTO.GetStats()) {

                    if (fightStepStatsDTO.Initiative && fightStepStatsDTO.IsRed && (data.RedId == id) || fightStepStatsDTO.Initiative && !fightStepStatsDTO.IsRed && (data.BlueId == id)) {
                        byte moveGroupId = Storage.GetGrid<MoveGSI>().Get(fightStepDTO.StorageMoveId).MoveGroupId;

                        if (fightStepDTO.MoveOutcomeTypeId == (byte)MoveOutcomeEnum.Success || fightStepDTO.MoveOutcomeTypeId == (byte)MoveOutcomeEnum.DazedEnemy) {
                            ScoreGroups[moveGroupId].Successes += 1;
                        }

                        ScoreGroups[moveGroupId].Attempts += 1;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only groups present in the list get an entry. Dictionary.Add throws if two entries share a
    /// MoveGroupID, and GetSuccessPercentage throws for a group id that is absent.
    /// </summary>
    public BreakdownScore(List<FighterStatisticsMoveEntryJson> entriesList) {
        ScoreGroups = new Dictionary<byte, ScoreGroup>();
        foreach (var entry in entriesList) {
            ScoreGroups.Add(entry.MoveGroupID, new ScoreGroup(entry.TotalAttempts, entry.Successes));
        }
    }

    public Dictionary<byte, ScoreGroup> ScoreGroups { get; private set; }

    public List<byte> ShowGroupIds { get { return showGroupIds; } }

    public IEnumerable<byte> GetNameArray() {
        return ScoreGroups.Select(sg => sg.Key);
    }


    public List<byte> GetSGArray() {
        return showGroupIds;
    }

    /// <summary>
    /// Replaces rather than adds to existing counts. It also creates the dictionary on first use,
    /// which the parameterless constructor leaves null.
    /// </summary>
    public void AddScoreGroup(byte nameId, int attempts, int success) {
        if (ScoreGroups == null) {
            ScoreGroups = new Dictionary<byte, ScoreGroup>();
        }

        if (!ScoreGroups.ContainsKey(nameId)) {
            ScoreGroups[nameId] = new ScoreGroup(attempts, success);
        }
        else {
            ScoreGroups[nameId].Attempts = attempts;
            ScoreGroups[nameId].Successes = success;
        }
    }

    /// <summary>
    /// Example: 3 successes out of 7 attempts gives 0.428571, rounded to four places as 0.4286.
    /// Zero attempts returns 0 instead of dividing.
    /// </summary>
    public float GetSuccessPercentage(byte nameId) {
        if (ScoreGroups[nameId].Attempts == 0) {
            return 0.0f;
        }

        var percentage = (float)ScoreGroups[nameId].Successes / ScoreGroups[nameId].Attempts;

        return (float)Math.Round(percentage, 4);
    }

}
