/*
 * Sends a list of social ids from one login provider so the server can update the user's friends.
 */
using Common.Types;
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class UpdateFriendsFromSocialRequest : BaseRequest
    {
        /// <summary>
        /// The LoginInfoKind enum is cast to byte for transport; the id array is kept by reference.
        /// </summary>
        public UpdateFriendsFromSocialRequest(LoginInfoKind loginInfoKind, string[] socialIds)
        {
            LoginInfoKind = (byte) loginInfoKind;
            SocialIds = socialIds;
        }

        [DataMember(Code = 199, IsOptional = false)]
        public byte LoginInfoKind { get; private set; }

        [DataMember(Code = 151, IsOptional = false)]
        public string[] SocialIds { get; private set; }
    }
}
