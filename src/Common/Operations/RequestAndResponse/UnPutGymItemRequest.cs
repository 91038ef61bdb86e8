/*
 * Asks to take one or more gym items back off the gym, always sent as an id array.
 */
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class UnPutGymItemRequest : BaseRequest
    {
        public UnPutGymItemRequest()
        {
        }

        /// <summary>
        /// Wraps a single id in a one-element array so the wire field has the same shape either
        /// way.
        /// </summary>
        public UnPutGymItemRequest(long gymItemId)
        {
            GymItemIds = new[] { gymItemId };
        }

        /// <summary>
        /// Stores the given array reference as is; it is not copied.
        /// </summary>
        public UnPutGymItemRequest(long[] gymItemIds)
        {
            GymItemIds = gymItemIds;
        }

        [DataMember(Code = 68, IsOptional = false)]
        public long[] GymItemIds { get; private set; }
    }
}
