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
            QuestState quest = state.Quests.FirstOrDefault(q => q.StorageQuestId == id);
            if (quest == null || quest.QuestStatus != (byte)QuestStatus.Complete)
            {
                return Handlers.Error(CustomErrorCode.CollectQuestRewardFailed, "Quest " + id + " is not completed");
            }
            foreach (ItemIdCount reward in Reward(state, id))
            {
                state.User.Items[reward.ItemId] = state.User.Item(reward.ItemId) + reward.Count;
            }
            quest.QuestStatus = (byte)QuestStatus.Rewarded;
            return Handlers.Ok(new CollectQuestRewardResponse(new[] { new UserQuestDTO(quest.StorageQuestId, quest.QuestStatus, quest.Progress, quest.CompletedAt) }));
        }

        private static ItemIdCount[] Reward(ServerState state, short id)
        {
            Dictionary<long, JArray> grid;
            JArray row;
            foreach (byte key in new[] { (byte)StorageKeyType.Quests, (byte)StorageKeyType.QuestItems })
            {
                if (state.Storage.TryGetValue(key, out grid) && grid.TryGetValue(id, out row) && row.Count > RewardColumn)
                {
                    return ((string)row[RewardColumn]).Split(';').Select(reward => new ItemIdCount(reward)).ToArray();
                }
            }
            return new ItemIdCount[0];
        }
    }
}
