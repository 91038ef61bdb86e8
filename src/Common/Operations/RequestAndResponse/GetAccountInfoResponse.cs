/*
 * Returns a user id with manager and gym names; only the id is required, and the names under codes
 * 69 and 83 are marked optional.
 */
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    // The account a sign-in belongs to.
    public class GetAccountInfoResponse : BaseResponse
    {
        public GetAccountInfoResponse()
        {
        }

        /// <summary>
        /// Stores the names as given, null included; ManagerProfileInfoResponse uses the same two
        /// codes without the optional flag.
        /// </summary>
        public GetAccountInfoResponse(long userId, string managerName, string gymName)
        {
            UserId = userId;
            ManagerName = managerName;
            GymName = gymName;
        }

        [DataMember(Code = 225)]
        public long UserId { get; private set; }

        [DataMember(Code = 69, IsOptional = true)]
        public string ManagerName { get; private set; }

        [DataMember(Code = 83, IsOptional = true)]
        public string GymName { get; private set; }
    }
}
