/*
 * Looks up an account by a sign-in kind and that sign-in's user id string.
 */
using Common.Types;
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class GetAccountInfoRequest : BaseRequest
    {
        public GetAccountInfoRequest()
        {
        }

        /// <summary>
        /// The enum is stored as its byte value; the string id shares code 225 with the long UserId
        /// fields of other messages.
        /// </summary>
        public GetAccountInfoRequest(LoginInfoKind loginInfoKind, string loginUserId)
        {
            LoginInfoKind = (byte)loginInfoKind;
            LoginUserId = loginUserId;
        }

        [DataMember(Code = 199)]
        public byte LoginInfoKind { get; private set; }

        [DataMember(Code = 225)]
        public string LoginUserId { get; private set; }
    }
}
