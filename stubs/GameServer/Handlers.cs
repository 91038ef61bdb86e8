// Stand-in for the game's server: the table of operation handlers, one per CustomOperationCode. A handler reads
// the request's parameters (Dictionary<byte, object>, the DataMember codes of the request class), computes its
// answer from the ServerState and returns it as an OperationResponse (ReturnCode 0 = Ok, or a CustomErrorCode).
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Operations;
using Common.Operations.DataTransferObjects;
using Common.Operations.RequestAndResponse;
using Common.Types;
using Photon;
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;

namespace GameServerStandIn
{
    public static class Handlers
    {
        public static Dictionary<CustomOperationCode, OperationHandler> Table()
        {
            var table = new Dictionary<CustomOperationCode, OperationHandler>
            {
                { CustomOperationCode.Authenticate, Authenticate },
                { CustomOperationCode.UserInfo, UserInfo },
                { CustomOperationCode.GetClientData, (p, s) => Ok(new GetClientDataResponse(s.User.ClientData)) },
                { CustomOperationCode.GetUserGymInfo, (p, s) => Ok(new GetUserGymInfoResponse(s.Gym.CurrentGymType == 0 ? (byte?)null : (byte)s.Gym.CurrentGymType)) },
                { CustomOperationCode.UpdateUserInfo, UpdateUserInfo },
                { CustomOperationCode.GetGyms, (p, s) => Ok(new GetGymsResponse(s.Gym.OwnedGymTypes.Select(t => (byte)t).ToArray())) },
                { CustomOperationCode.BuyGym, BuyGym },
                { CustomOperationCode.LoginBatch, LoginBatch },
                { CustomOperationCode.Time, (p, s) => Ok(new TimeResponse(Now() - p.ToDTO<TimeRequest>().ClientTime)) },
                { CustomOperationCode.UserFighters, (p, s) => Ok(new UserFightersResponse(s.Fighters.Select(FightHandlers.ToDTO))) }
            };
            // Each area's handlers register themselves here, one line each.
            GymHandlers.Register(table);
            QuestHandlers.Register(table);
            AccountHandlers.Register(table);
            ManagerHandlers.Register(table);
            FightHandlers.Register(table);
            TournamentHandlers.Register(table);
            TrainingHandlers.Register(table);
            HighscoreHandlers.Register(table);
            return table;
        }

        internal static OperationResponse Ok(BaseDTO response)
        {
            return new OperationResponse { Parameters = response.ToDictionary() };
        }

        internal static OperationResponse Error(CustomErrorCode code, string message)
        {
            return new OperationResponse { ReturnCode = (short)code, DebugMessage = message };
        }

        internal static int Now()
        {
            return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        // A guest's first sign-in takes the seeded user, whose device is not known yet; another device is unknown.
        private static OperationResponse Authenticate(Dictionary<byte, object> parameters, ServerState state)
        {
            var request = parameters.ToDTO<AuthenticateRequest>();
            if (string.IsNullOrEmpty(request.UserId))
            {
                return Error(CustomErrorCode.AppAuthFailedDeviceIdIsEmpty, "No user id");
            }
            if (string.IsNullOrEmpty(state.User.DeviceId) && state.AccountOf(request.UserId) == 0)
            {
                state.User.DeviceId = request.UserId;
            }
            state.SignedInId = state.AccountOf(request.UserId);
            if (state.SignedInId == 0)
            {
                return Error(CustomErrorCode.AppAuthFailedNoUser, "No user for " + request.UserId);
            }
            state.Secret = Guid.NewGuid().ToString("N");
            return Ok(new AuthenticateResponse { Secret = state.Secret, ClientTime = Now() - request.ClientTime });
        }

        private static OperationResponse UserInfo(Dictionary<byte, object> parameters, ServerState state)
        {
            if (state.Secret == null || parameters.ToDTO<UserInfoRequest>().Secret != state.Secret)
            {
                return Error(CustomErrorCode.InvalidAuthentication, "Not authenticated");
            }
            ManagerState manager = state.Managers.FirstOrDefault(m => m.Id == state.SignedInId);
            if (manager != null)
            {
                return Ok(new UserInfoResponse(manager.Id, manager.Name, 0, null, new LoginInfoDTO[0], manager.Nationality));
            }
            return Ok(new UserInfoResponse(state.User.Id, state.User.Name, state.User.AuthorizationLevel, null, new LoginInfoDTO[0], state.User.Nationality));
        }

        private static OperationResponse UpdateUserInfo(Dictionary<byte, object> parameters, ServerState state)
        {
            var request = parameters.ToDTO<UpdateUserInfoRequest>();
            if (string.IsNullOrEmpty(request.ManagerName) && string.IsNullOrEmpty(request.GymName))
            {
                return Error(CustomErrorCode.UpdateUserInfoFailed, "Nothing to update");
            }
            state.User.Name = request.ManagerName ?? state.User.Name;
            state.Gym.Name = request.GymName ?? state.Gym.Name;
            return Ok(new UpdateUserInfoResponse());
        }

        private static OperationResponse BuyGym(Dictionary<byte, object> parameters, ServerState state)
        {
            byte gymType = parameters.ToDTO<BuyGymRequest>().StorageGymTypeId;
            if (!state.Storage[(byte)StorageKeyType.GymTypes].ContainsKey(gymType))
            {
                return Error(CustomErrorCode.BuyGymFailed, "No gym type " + gymType);
            }
            if (state.Gym.OwnedGymTypes.Contains(gymType))
            {
                return Error(CustomErrorCode.GymAlreadyBought, "Gym type " + gymType + " already owned");
            }
            state.Gym.OwnedGymTypes.Add(gymType);
            state.Gym.CurrentGymType = gymType;
            return Ok(new BuyGymResponse());
        }

        private static OperationResponse LoginBatch(Dictionary<byte, object> parameters, ServerState state)
        {
            return Ok(new LoginBatchResponse(
                state.Fighters.Select(FightHandlers.ToDTO),
                state.GymItems.Select(i => new GymItemDTO(i.Id, i.StorageItemId)),
                state.Trainers.Select(t => new GymTrainerDTO(t)),
                state.Trainings.Select(t => new TrainingDTO(t.FighterId, t.StorageTrainingId, t.GymItemId, t.StorageTrainerId, t.Created)),
                state.RestingFighters.Select(f => new RestingFighterDTO(f)),
                state.Quests.Select(q => new UserQuestDTO(q.StorageQuestId, q.QuestStatus, q.Progress, q.CompletedAt)),
                state.DailyReward == null ? null : new UserDailyRewardDTO(state.DailyReward.Day, state.DailyReward.NextRewardTime, state.DailyReward.Reward.Select(r => new CountableItemDTO(r.Key, r.Value)), null)));
        }
    }
}
