// Stand-in for the game's server: quest rewards. A completed quest's reward (the quest row's Reward column in the
// storage data) is added to the user's items once, and the quest becomes rewarded.
using System.Collections.Generic;
using System.Linq;
using Common.Enums;
using Common.Operations;
using Common.Operations.DataTransferObjects;
using Common.Operations.RequestAndResponse;
using Photon;
using Common.Types;
using Newtonsoft.Json.Linq;
using Zadzen.Operations.Types;

namespace GameServerStandIn
{
    public static class QuestHandlers
    {
        private const int RewardColumn = 6;

        public static void Register(Dictionary<CustomOperationCode, OperationHandler> table)
        {
            table[CustomOperationCode.CollectQuestReward] = CollectQuestReward;
        }

        private static OperationResponse CollectQuestReward(Dictionary<byte, object> parameters, ServerState state)
        {
            short id = parameters.ToDTO<CollectQuestRewardRequest>().StorageQuestId;
            QuestState quest = state.SignedIn.Quests.FirstOrDefault(q => q.StorageQuestId == id);
            if (quest == null || quest.QuestStatus != (byte)QuestStatus.Complete)
            {
                return Handlers.Error(CustomErrorCode.CollectQuestRewardFailed, "Quest " + id + " is not completed");
            }
            foreach (ItemIdCount reward in Reward(state, id))
            {
                state.SignedIn.User.Add(reward.ItemId, reward.Count);
            }
            quest.QuestStatus = (byte)QuestStatus.Rewarded;
            return Handlers.Ok(new CollectQuestRewardResponse(new[] { new UserQuestDTO(quest.StorageQuestId, quest.QuestStatus, quest.Progress, quest.CompletedAt) }));
        }

        private static IEnumerable<ItemIdCount> Reward(ServerState state, short id)
        {
            JArray row = state.Row(StorageKeyType.Quests, id) ?? state.Row(StorageKeyType.QuestItems, id);
            return row != null && row.Count > RewardColumn ? FightHandlers.Items(row[RewardColumn]) : new ItemIdCount[0];
        }
    }
}
