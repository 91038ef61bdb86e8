using Common.Types;

namespace Common.Operations.RequestAndResponse
{
    // Sent with the same fields as GetAccountInfoRequest: the sign-in whose account joins this one.
    public class SyncAccountRequest : GetAccountInfoRequest
    {
        public SyncAccountRequest()
        {
        }

        public SyncAccountRequest(LoginInfoKind loginInfoKind, string loginUserId) : base(loginInfoKind, loginUserId)
        {
        }
    }
}
