/*
 * Describes one clan member by user id, manager name, gym name, rank and tribute points. All five
 * members are required.
 */
using Common.Enums;
using Zadzen.Operations;
using Zadzen.ByteParser;
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;

namespace Common.Operations.DataTransferObjects.Clan
{
    public class ClanUserDTO : BaseDTO
    {
        public ClanUserDTO() { }

        /// <summary>
        /// The rank comes in as the ClanMemberRankType enum but is stored as its byte value, so
        /// ClanMemberRank reads as a byte. Getting the enum back means casting that byte, and any
        /// byte value casts without a check.
        /// </summary>
        public ClanUserDTO(long userId, string managerName, string gymName, ClanMemberRankType clanMemberRank, int tributePoints)
        {
            UserId = userId;
            ManagerName = managerName;
            GymName = gymName;
            ClanMemberRank = (byte)clanMemberRank;
            TributePoints = tributePoints;
        }

        [DataMember (Code = (byte) 1, IsOptional = false)]
        public long UserId { get; set; }

        [DataMember (Code = (byte) 2, IsOptional = false)]
        public string ManagerName { get; set; }

        [DataMember (Code = (byte) 3, IsOptional = false)]
        public string GymName { get; set; }

        [DataMember (Code = (byte) 7, IsOptional = false)]
        public byte ClanMemberRank { get; set; }

        [DataMember (Code = (byte) 8, IsOptional = false)]
        public int TributePoints { get; set; }
    }
}
