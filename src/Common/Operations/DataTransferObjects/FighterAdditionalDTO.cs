using System.Collections.Generic;
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;

namespace Common.Operations.DataTransferObjects
{
    // What the client loads of a fighter before a fight: its tactics (discipline id -> value).
    public class FighterAdditionalDTO : BaseDTO
    {
        public FighterAdditionalDTO() { }

        public FighterAdditionalDTO(long fighterId, Dictionary<byte, object> tactics)
        {
            FighterId = fighterId;
            Tactics = tactics;
        }

        [DataMember(Code = (byte)142)]
        public long FighterId { get; private set; }

        [DataMember(Code = (byte)81)]
        public Dictionary<byte, object> Tactics { get; private set; }

        // The fighter's skills (FighterSkillDTO rows).
        [DataMember(Code = (byte)143, IsOptional = true)]
        public List<Dictionary<byte, object>> Skills { get; set; }
    }
}
