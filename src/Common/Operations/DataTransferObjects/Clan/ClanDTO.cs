/*
 * Describes a clan by its id and name, and its leader by both name and id. All four members are
 * required, and because there is only a parameterless constructor they are set through the public
 * setters.
 */
using Zadzen.Operations;
using Zadzen.ByteParser;
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;

namespace Common.Operations.DataTransferObjects.Clan
{
    public class ClanDTO : BaseDTO
    {
        public ClanDTO() { }

        [DataMember(Code = (byte)4, IsOptional = false)]
        public long ClanId { get; set; }

        [DataMember(Code = (byte)5, IsOptional = false)]
        public string ClanName { get; set; }

        [DataMember(Code = (byte)12, IsOptional = false)]
        public string ClanLeader { get; set; }

        [DataMember(Code = (byte)13, IsOptional = false)]
        public long ClanLeaderId { get; set; }
    }
}
