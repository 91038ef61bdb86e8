// Stand-in for the game's server: a manager's profile and gym, friend requests, and recruiting a fighter.
using System.Collections.Generic;
using System.Linq;
using Common.Enums;
using Common.Operations;
using Common.Operations.DataTransferObjects;
using Common.Operations.RequestAndResponse;
using Photon;
using Zadzen.Operations.Types;

namespace GameServerStandIn
{
    public static class ManagerHandlers
    {
        public static void Register(Dictionary<CustomOperationCode, OperationHandler> table)
        {
            table[CustomOperationCode.ManagerProfileInfo] = ManagerProfileInfo;
            table[CustomOperationCode.GymInfo] = GymInfo;
            table[CustomOperationCode.FriendsRequest] = FriendsRequest;
            table[CustomOperationCode.FighterRecruit] = FighterRecruit;
        }

        // A manager's profile: points as trophies (and the most it had), gold as cash, the gym's prestige, the members item.
        private static OperationResponse ManagerProfileInfo(Dictionary<byte, object> parameters, ServerState state)
        {
            long userId = parameters.ToDTO<ManagerProfileInfoRequest>().UserId;
            AccountData a = state.Account(userId);
            if (a == null)
            {
                return Handlers.Error(CustomErrorCode.ManagerProfileInfoFailed, "No manager " + userId);
            }
            return Handlers.Ok(new ManagerProfileInfoResponse(a.User.Name, a.Gym.Name, a.User.Item(UserInfo.PointsId), a.User.MaxTrophies,
                a.User.Item(UserInfo.GoldId), a.User.Item(UserInfo.PopularityId), a.User.Item(UserInfo.MembersId),
                a.Fighters.Count(f => f.IsRecruited), a.User.Nationality, (byte)a.Gym.CurrentGymType));
        }

        private static OperationResponse GymInfo(Dictionary<byte, object> parameters, ServerState state)
        {
            long userId = parameters.ToDTO<GymInfoRequest>().UserId;
            AccountData account = state.Account(userId);
            if (account == null)
            {
                return Handlers.Error(CustomErrorCode.GymInfoFailed, "No manager " + userId);
            }
            return Handlers.Ok(new GymInfoResponse((byte)account.Gym.CurrentGymType, account.GymItems.Select(i => new GymItemDTO(i.Id, i.StorageItemId))));
        }

        private static OperationResponse FriendsRequest(Dictionary<byte, object> parameters, ServerState state)
        {
            long userId = parameters.ToDTO<FriendsRequestRequest>().UserId;
            if (!state.Managers.Any(m => m.Id == userId) || state.Friends.Any(f => f.UserId == userId))
            {
                return Handlers.Error(CustomErrorCode.FriendsRequestFailed, "Cannot ask manager " + userId);
            }
            state.Friends.Add(new FriendState { UserId = userId, Status = (int)FriendStatusType.ReguestTo });
            return Handlers.Ok(new FriendsRequestResponse());
        }

        // A fighter of the gym not yet recruited becomes one of the gym's own.
        private static OperationResponse FighterRecruit(Dictionary<byte, object> parameters, ServerState state)
        {
            long fighterId = parameters.ToDTO<FighterRecruitRequest>().FighterId;
            FighterState fighter = state.SignedIn.Fighters.FirstOrDefault(f => f.Id == fighterId);
            if (fighter == null || fighter.IsRecruited)
            {
                return Handlers.Error(CustomErrorCode.FighterRecruitFailed, "No fighter to recruit " + fighterId);
            }
            fighter.IsRecruited = true;
            return Handlers.Ok(new FighterRecruitResponse(FightHandlers.ToDTO(fighter)));
        }
    }
}
