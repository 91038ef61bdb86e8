// Stand-in for the game's server: which account a sign-in (Facebook, game service, device) belongs to, and
// joining a sign-in to the account signed in.
using System.Collections.Generic;
using Common.Operations;
using Common.Operations.RequestAndResponse;
using Photon;
using Zadzen.Operations.Types;

namespace GameServerStandIn
{
    public static class AccountHandlers
    {
        public static void Register(Dictionary<CustomOperationCode, OperationHandler> table)
        {
            table[CustomOperationCode.GetAccountInfo] = GetAccountInfo;
            table[CustomOperationCode.SyncAccount] = SyncAccount;
        }

        // A sign-in that no account has yet joins the account that asks about it.
        private static OperationResponse GetAccountInfo(Dictionary<byte, object> parameters, ServerState state)
        {
            var request = parameters.ToDTO<GetAccountInfoRequest>();
            if (state.SignedInId == 0 || string.IsNullOrEmpty(request.LoginUserId))
            {
                return Handlers.Error(CustomErrorCode.GetAccountInfoFailed, "No sign-in to look up");
            }
            long accountId = state.AccountOf(request.LoginUserId);
            if (accountId == 0)
            {
                accountId = state.SignedInId;
                state.Link(request.LoginUserId, accountId);
            }
            AccountData account = state.Account(accountId);
            return Handlers.Ok(new GetAccountInfoResponse(account.User.Id, account.User.Name, account.Gym.Name));
        }

        private static OperationResponse SyncAccount(Dictionary<byte, object> parameters, ServerState state)
        {
            var request = parameters.ToDTO<SyncAccountRequest>();
            if (state.SignedInId == 0 || string.IsNullOrEmpty(request.LoginUserId))
            {
                return Handlers.Error(CustomErrorCode.SyncAccountFailed, "No sign-in to join");
            }
            state.Link(request.LoginUserId, state.SignedInId);
            return Handlers.Ok(new SyncAccountResponse());
        }
    }
}
