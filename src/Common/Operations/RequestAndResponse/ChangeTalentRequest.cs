/*
 * Request to turn one talent slot of a fighter on or off. All three fields are required and have
 * private setters, so in this code only the three-argument constructor sets them, for example (7,
 * 2, true) to turn on slot 2 of fighter 7.
 */
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class ChangeTalentRequest : BaseRequest
    {
        

        public ChangeTalentRequest()
        {
        }

        public ChangeTalentRequest(long fighterId, byte slot, bool active)
        {
            FighterId = fighterId;
            Slot = slot;
            Active = active;
        }


        [DataMember(Code = (byte)90, IsOptional = false)]
        public bool Active
        {
            get;
            private set;
        }

        [DataMember(Code = (byte)142, IsOptional = false)]
        public long FighterId
        {
            get;
            private set;
        }

        [DataMember(Code = (byte)89, IsOptional = false)]
        public byte Slot
        {
            get;
            private set;
        }
    }
}
