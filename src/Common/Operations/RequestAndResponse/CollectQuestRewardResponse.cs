/*
 * Sends quests back as a list of byte-keyed dictionaries built from UserQuestDTO objects, under
 * the same code 163 that LoginBatchResponse uses for its quests.
 */
using System.Collections.Generic;
using Common.Operations.DataTransferObjects;
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class CollectQuestRewardResponse : BaseResponse
    {
        public CollectQuestRewardResponse()
        {
        }

        /// <summary>
        /// Converts at construction, so the response keeps only the dictionary form and not the
        /// DTOs.
        /// </summary>
        public CollectQuestRewardResponse(IEnumerable<UserQuestDTO> userQuests)
        {
            UserQuests = userQuests.ToDictionaryList();
        }

        // The quests the reward changed (the claimed one, now rewarded).
        [DataMember(Code = 163)]
        public List<Dictionary<byte, object>> UserQuests { get; private set; }
    }
}
