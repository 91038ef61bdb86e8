/*
 * Asks to sell one gym item, named only by its id under member code 68.
 */
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class SellGymItemRequest : BaseRequest
    {
        /// <summary>
        /// Leaves GymItemId at zero.
        /// </summary>
        public SellGymItemRequest()
        {
        }

        public SellGymItemRequest(long gymItemId)
        {
            GymItemId = gymItemId;
        }

        [DataMember(Code = 68)]
        public long GymItemId { get; private set; }
    }
}
