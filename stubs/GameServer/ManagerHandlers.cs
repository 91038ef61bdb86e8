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

        // The user's own profile: points as trophies, gold as cash, the gym's prestige, the members item (no best trophies kept).
        private static OperationResponse ManagerProfileInfo(Dictionary<byte, object> parameters, ServerState state)
        {
            long userId = parameters.ToDTO<ManagerProfileInfoRequest>().UserId;
            if (userId == state.User.Id)
            {
                return Handlers.Ok(new ManagerProfileInfoResponse(state.User.Name, state.Gym.Name, state.User.Item(UserInfo.PointsId), 0,
                    state.User.Item(UserInfo.GoldId), state.Gym.Prestige, state.User.Item(UserInfo.MembersId),
                    state.Fighters.Count(f => f.IsRecruited), state.User.Nationality, (byte)state.Gym.CurrentGymType));
            }
            ManagerState m = state.Managers.FirstOrDefault(x => x.Id == userId);
            if (m == null)
            {
                return Handlers.Error(CustomErrorCode.ManagerProfileInfoFailed, "No manager " + userId);
            }
            return Handlers.Ok(new ManagerProfileInfoResponse(m.Name, m.GymName, m.Trophies, m.MaxTrophies, m.Cash, m.Prestige, m.Members, m.Fighters.Count, m.Nationality, m.GymType));
        }

        private static OperationResponse GymInfo(Dictionary<byte, object> parameters, ServerState state)
        {
            long userId = parameters.ToDTO<GymInfoRequest>().UserId;
            if (userId == state.User.Id)
            {
                return Handlers.Ok(new GymInfoResponse((byte)state.Gym.CurrentGymType, state.GymItems.Select(i => new GymItemDTO(i.Id, i.StorageItemId))));
            }
            ManagerState manager = state.Managers.FirstOrDefault(m => m.Id == userId);
            if (manager == null)
            {
                return Handlers.Error(CustomErrorCode.GymInfoFailed, "No manager " + userId);
            }
            return Handlers.Ok(new GymInfoResponse(manager.GymType, manager.GymItems.Select(i => new GymItemDTO(i.Id, i.StorageItemId))));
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
            FighterState fighter = state.Fighters.FirstOrDefault(f => f.Id == fighterId);
            if (fighter == null || fighter.IsRecruited)
            {
                return Handlers.Error(CustomErrorCode.FighterRecruitFailed, "No fighter to recruit " + fighterId);
            }
            fighter.IsRecruited = true;
            return Handlers.Ok(new FighterRecruitResponse(FightHandlers.ToDTO(fighter)));
        }
    }
}
