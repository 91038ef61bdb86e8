/*
 * Couples a friend's user data with a friendship status. The constructor stores the friend as a
 * byte-keyed dictionary through ToDictionary, and GetFriendInfo converts it back to a
 * UserSimpleDTO on each call.
 */
using System.Collections.Generic;
using Common.Enums;
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;

namespace Common.Operations.DataTransferObjects
{
    public class FriendRelationDTO : BaseDTO
    {
        public FriendRelationDTO() { }

        public FriendRelationDTO(UserSimpleDTO friend, FriendStatusType status)
        {
            Friend = friend.ToDictionary();
            Status = status;
        }

        [DataMember(Code = (byte)8, IsOptional = true)]
        public Dictionary<byte, object> Friend { get; private set; }

        [DataMember(Code = (byte)120)]
        public FriendStatusType Status { get; private set; }

        public UserSimpleDTO GetFriendInfo()
        {
            return Friend.ToDTO<UserSimpleDTO>();
        }
    }
}
