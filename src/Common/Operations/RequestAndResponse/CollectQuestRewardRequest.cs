/*
 * Carries one stored quest id, the only field, as a short tagged with code 164.
 */
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class CollectQuestRewardRequest : BaseRequest
    {
        public CollectQuestRewardRequest()
        {
        }

        public CollectQuestRewardRequest(short storageQuestId)
        {
            StorageQuestId = storageQuestId;
        }

        /// <summary>
        /// Marked not optional, unlike most fields in these requests; as a short, the id ranges
        /// from -32768 to 32767.
        /// </summary>
        [DataMember(Code = 164, IsOptional = false)]
        public short StorageQuestId { get; private set; }
    }
}
