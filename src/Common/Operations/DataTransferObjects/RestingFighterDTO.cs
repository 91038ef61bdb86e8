/*
 * Names one resting fighter by id only. The id is set through the constructor and is 0 otherwise.
 */
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;

namespace Common.Operations.DataTransferObjects
{
    public class RestingFighterDTO : BaseDTO
    {
        public RestingFighterDTO()
        {
        }

        public RestingFighterDTO(long fighterId)
        {
            FighterId = fighterId;
        }

        [DataMember(Code = (byte)142)]
        public long FighterId { get; private set; }
    }
}
