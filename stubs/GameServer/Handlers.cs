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
                { CustomOperationCode.GetClientData, (p, s) => Ok(new GetClientDataResponse(s.SignedIn.User.ClientData)) },
                { CustomOperationCode.GetUserGymInfo, (p, s) => Ok(new GetUserGymInfoResponse(s.SignedIn.Gym.CurrentGymType == 0 ? (byte?)null : (byte)s.SignedIn.Gym.CurrentGymType)) },
                { CustomOperationCode.UpdateUserInfo, UpdateUserInfo },
                { CustomOperationCode.GetGyms, (p, s) => Ok(new GetGymsResponse(s.SignedIn.Gym.OwnedGymTypes.Select(t => (byte)t).ToArray())) },
                { CustomOperationCode.BuyGym, BuyGym },
                { CustomOperationCode.LoginBatch, LoginBatch },
                { CustomOperationCode.Time, (p, s) => Ok(new TimeResponse(Now() - p.ToDTO<TimeRequest>().ClientTime)) },
                { CustomOperationCode.UserFighters, (p, s) => Ok(new UserFightersResponse(s.SignedIn.Fighters.Select(FightHandlers.ToDTO))) }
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
            UserState user = state.SignedIn.User;
            return Ok(new UserInfoResponse(user.Id, user.Name, user.AuthorizationLevel, null, new LoginInfoDTO[0], user.Nationality));
        }

        private static OperationResponse UpdateUserInfo(Dictionary<byte, object> parameters, ServerState state)
        {
            var request = parameters.ToDTO<UpdateUserInfoRequest>();
            if (string.IsNullOrEmpty(request.ManagerName) && string.IsNullOrEmpty(request.GymName))
            {
                return Error(CustomErrorCode.UpdateUserInfoFailed, "Nothing to update");
            }
            AccountData account = state.SignedIn;
            account.User.Name = request.ManagerName ?? account.User.Name;
            account.Gym.Name = request.GymName ?? account.Gym.Name;
            return Ok(new UpdateUserInfoResponse());
        }

        private static OperationResponse BuyGym(Dictionary<byte, object> parameters, ServerState state)
        {
            byte gymType = parameters.ToDTO<BuyGymRequest>().StorageGymTypeId;
            if (!state.Storage[(byte)StorageKeyType.GymTypes].ContainsKey(gymType))
            {
                return Error(CustomErrorCode.BuyGymFailed, "No gym type " + gymType);
            }
            GymState gym = state.SignedIn.Gym;
            if (gym.OwnedGymTypes.Contains(gymType))
            {
                return Error(CustomErrorCode.GymAlreadyBought, "Gym type " + gymType + " already owned");
            }
            gym.OwnedGymTypes.Add(gymType);
            gym.CurrentGymType = gymType;
            return Ok(new BuyGymResponse());
        }

        private static OperationResponse LoginBatch(Dictionary<byte, object> parameters, ServerState state)
        {
            AccountData account = state.SignedIn;
            return Ok(new LoginBatchResponse(
                account.Fighters.Select(FightHandlers.ToDTO),
                account.GymItems.Select(i => new GymItemDTO(i.Id, i.StorageItemId)),
                account.Trainers.Select(t => new GymTrainerDTO(t)),
                account.Trainings.Select(t => new TrainingDTO(t.FighterId, t.StorageTrainingId, t.GymItemId, t.StorageTrainerId, t.Created)),
                account.RestingFighters.Select(f => new RestingFighterDTO(f)),
                account.Quests.Select(q => new UserQuestDTO(q.StorageQuestId, q.QuestStatus, q.Progress, q.CompletedAt)),
                account.DailyReward == null ? null : new UserDailyRewardDTO(account.DailyReward.Day, account.DailyReward.NextRewardTime, account.DailyReward.Reward.Select(r => new CountableItemDTO(r.Key, r.Value)), null)));
        }
    }
}
