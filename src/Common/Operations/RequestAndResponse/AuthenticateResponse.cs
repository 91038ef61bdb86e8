/*
 * Reply to an authentication request, carrying an auth state byte, a client time value under code
 * 10, a queue position and a secret under code 221, the same codes the request uses for those two
 * fields.
 */
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class AuthenticateResponse : BaseResponse
    {
        public AuthenticateResponse()
        {
        }



        [DataMember(Code = (byte)196, IsOptional = true)]
        public byte AuthState
        {
            get;
            set;
        }

        [DataMember(Code = (byte)10, IsOptional = true)]
        public int ClientTime
        {
            get;
            set;
        }

        /// <summary>
        /// The only member not marked optional.
        /// </summary>
        [DataMember(Code = (byte)223)]
        public int QueuePosition
        {
            get;
            set;
        }

        [DataMember(Code = (byte)221, IsOptional = true)]
        public string Secret
        {
            get;
            set;
        }
    }
}
