using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;

namespace Common.Operations.DataTransferObjects
{
    // One bought gym item to place on the gym floor (the server needs to know which).
    public class PutGymItemDTO : BaseDTO
    {
        public PutGymItemDTO()
        {
        }

        public PutGymItemDTO(long gymItemId)
        {
            GymItemId = gymItemId;
        }

        [DataMember(Code = 68, IsOptional = false)]
        public long GymItemId { get; private set; }
    }
}
