using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Common.Operations.DataTransferObjects.Tournament
{
    /// <summary>
    /// Builds a tournament's bracket tree: the final at the root, and under each bracket the two brackets of the stage
    /// before it whose winners meet in it (the upper one first), down to stage 1. A bracket the list lacks stays empty.
    /// </summary>
    public class TournamentBuilder : Singleton<TournamentBuilder>
    {
        public void Init(List<TournamentBracketDTO> brackets, short totalStages, Action<Tournament_ModuleData> onBuilt)
        {
            Dictionary<short, List<TournamentBracketDTO>> byStage = brackets
                .GroupBy(bracket => bracket.TournamentStage)
                .ToDictionary(stage => stage.Key, stage => stage.OrderBy(bracket => bracket.Seed).ToList());
            onBuilt(Build(byStage, totalStages, 0));
        }

        private static Tournament_ModuleData Build(Dictionary<short, List<TournamentBracketDTO>> byStage, short stage, int index)
        {
            List<TournamentBracketDTO> stageBrackets;
            TournamentBracketDTO bracket = byStage.TryGetValue(stage, out stageBrackets) && index < stageBrackets.Count ? stageBrackets[index] : null;
            Tournament_ModuleData first = stage > 1 ? Build(byStage, (short)(stage - 1), index * 2) : null;
            Tournament_ModuleData second = stage > 1 ? Build(byStage, (short)(stage - 1), index * 2 + 1) : null;
            var data = new Tournament_ModuleData(bracket, first, second, index);
            data.userInvolved = bracket != null && (bracket.FirstManagerId == AccountState.User.Id || bracket.SecondManagerId == AccountState.User.Id);
            return data;
        }
    }
}
