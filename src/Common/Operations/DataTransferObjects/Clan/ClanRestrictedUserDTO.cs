/*
 * Records a restriction placed on a clan user: the restricted user's id, the id of whoever applied
 * it, an int restriction time and an optional text reason.
 */
using Zadzen.Operations;
using Zadzen.ByteParser;
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;

namespace Common.Operations.DataTransferObjects.Clan
{
    public class ClanRestrictedUserDTO : BaseDTO
    {
        public ClanRestrictedUserDTO() { }

        /// <summary>
        /// The reason defaults to null, which matches its optional code 17, while the other three
        /// values are required and always set here.
        /// </summary>
        public ClanRestrictedUserDTO(long userId, long restricterId, int restrictionTime, string restrictionReason = null)
        {
            UserId = userId;
            RestricterId = restricterId;
            RestrictionReason = restrictionReason;
            RestrictionTime = restrictionTime;
        }

        [DataMember (Code = (byte) 1, IsOptional = false)]
        public long UserId { get; set; }

        [DataMember (Code = (byte) 14, IsOptional = false)]
        public long RestricterId { get; set; }

        [DataMember (Code = (byte) 17, IsOptional = true)]
        public string RestrictionReason { get; set; }

        [DataMember (Code = (byte) 15, IsOptional = false)]
        public int RestrictionTime { get; set; }
    }
}
