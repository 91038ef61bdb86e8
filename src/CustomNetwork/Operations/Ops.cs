/*
 * Binds each operation the game calls to its request and response types, with one empty class per
 * triple. A caller writes, say, SellGymItemOp.SendRequest(...), which runs BaseOp's static
 * SendRequest for that closed generic. On every call it asks OperationsRegistry.Instance for the
 * TOperation instance by type, then passes on the response handler, request, fail callback and
 * optional success action. The classes add nothing of their own, so all behaviour lives in BaseOp
 * and the operation classes. The compiler checks that the operation is a BaseOperation over the
 * same request and response, and that the response has a public parameterless constructor.
 */
using Common.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;
using Common.Operations.RequestAndResponse.Tournaments;

namespace CustomNetwork.Operations
{
    // One class per XOp name the game calls.
    public class AdminTournamentOp : BaseOp<Common.Operations.CustomOperations.AdminTournamentOperation, AdminTournamentRequest, AdminTournamentResponse> { }
    /// <summary>
    /// Adding an op means a line like this one; the compiler checks the three types against
    /// BaseOp's constraints, but not that the registry holds the operation.
    /// </summary>
    public class BuyGymOp : BaseOp<BuyGymOperation, BuyGymRequest, BuyGymResponse> { }
    public class CampaignFightOp : BaseOp<CampaignFightOperation, CampaignFightRequest, CampaignFightResponse> { }
    public class ClaimTournamentRewardsOp : BaseOp<ClaimTournamentRewardsOperation, ClaimTournamentRewardsRequest, ClaimTournamentRewardsResponse> { }
    public class CollectQuestRewardOp : BaseOp<CollectQuestRewardOperation, CollectQuestRewardRequest, CollectQuestRewardResponse> { }
    public class CompleteRestingOp : BaseOp<CompleteRestingOperation, CompleteRestingRequest, CompleteRestingResponse> { }
    public class CompleteTrainingOp : BaseOp<CompleteTrainingOperation, CompleteTrainingRequest, CompleteTrainingResponse> { }
    /// <summary>
    /// FightDataOp and FightOp both answer with FightResponse, so one handler type can take either
    /// result.
    /// </summary>
    public class FightDataOp : BaseOp<FightDataOperation, FightDataRequest, FightResponse> { }
    public class FightHistoryOp : BaseOp<FightHistoryOperation, FightHistoryRequest, FightHistoryResponse> { }
    public class FightOp : BaseOp<FightOperation, FightRequest, FightResponse> { }
    public class FighterRecruitOp : BaseOp<FighterRecruitOperation, FighterRecruitRequest, FighterRecruitResponse> { }
    public class FinishTrainingOp : BaseOp<FinishTrainingOperation, FinishTrainingRequest, FinishTrainingResponse> { }
    public class FriendsFightersOp : BaseOp<FriendsFightersOperation, FriendsFightersRequest, FriendsFightersResponse> { }
    public class FriendsOp : BaseOp<FriendsOperation, FriendsRequest, FriendsResponse> { }
    public class FriendsRequestOp : BaseOp<FriendsRequestOperation, FriendsRequestRequest, FriendsRequestResponse> { }
    /// <summary>
    /// SyncAccountRequest derives from GetAccountInfoRequest, so this op and SyncAccountOp send the
    /// same login fields, but through different operations and with different responses.
    /// </summary>
    public class GetAccountInfoOp : BaseOp<GetAccountInfoOperation, GetAccountInfoRequest, GetAccountInfoResponse> { }
    public class GetClientDataOp : BaseOp<GetClientDataOperation, GetClientDataRequest, GetClientDataResponse> { }
    public class GetFighterOpponentOp : BaseOp<GetFighterOpponentOperation, GetFighterOpponentRequest, GetFighterOpponentResponse> { }
    public class GetFromStashOp : BaseOp<GetFromStashOperation, GetFromStashRequest, GetFromStashResponse> { }
    public class GetGymsOp : BaseOp<GetGymsOperation, GetGymsRequest, GetGymsResponse> { }
    public class GetHighscoreRanksOp : BaseOp<GetHighscoreRanksOperation, GetHighscoreRanksRequest, GetHighscoreRanksResponse> { }
    public class GetHighscoresOp : BaseOp<GetHighscoresOperation, GetHighscoresRequest, GetHighscoresResponse> { }
    public class GetUserGymInfoOp : BaseOp<GetUserGymInfoOperation, GetUserGymInfoRequest, GetUserGymInfoResponse> { }
    public class GymInfoOp : BaseOp<GymInfoOperation, GymInfoRequest, GymInfoResponse> { }
    public class GymVsGymChallengeOp : BaseOp<GymVsGymChallengeOperation, GymVsGymChallengeRequest, GymVsGymChallengeResponse> { }
    public class JoinTournamentOp : BaseOp<JoinTournamentOperation, JoinTournamentRequest, JoinTournamentResponse> { }
    public class LeaveTournamentOp : BaseOp<LeaveTournamentOperation, LeaveTournamentRequest, LeaveTournamentResponse> { }
    public class ListTournamentBracketsOp : BaseOp<ListTournamentBracketsOperation, ListTournamentBracketsRequest, ListTournamentBracketsResponse> { }
    public class ListTournamentRewardsOp : BaseOp<ListTournamentRewardsOperation, ListTournamentRewardsRequest, ListTournamentRewardsResponse> { }
    public class ListTournamentTeamsOp : BaseOp<ListTournamentTeamsOperation, ListTournamentTeamsRequest, ListTournamentTeamsResponse> { }
    public class LoginBatchOp : BaseOp<LoginBatchOperation, LoginBatchRequest, LoginBatchResponse> { }
    public class ManagerProfileInfoOp : BaseOp<ManagerProfileInfoOperation, ManagerProfileInfoRequest, ManagerProfileInfoResponse> { }
    public class NextFighterOpponentOp : BaseOp<NextFighterOpponentOperation, NextFighterOpponentRequest, NextFighterOpponentResponse> { }
    /// <summary>
    /// PutGymItemOp and UnPutGymItemOp are separate operations, each with its own request and
    /// response types.
    /// </summary>
    public class PutGymItemOp : BaseOp<PutGymItemOperation, PutGymItemRequest, PutGymItemResponse> { }
    /// <summary>
    /// SellGymItemResponse meets the new() constraint with its public parameterless constructor;
    /// any response added here needs one too.
    /// </summary>
    public class SellGymItemOp : BaseOp<SellGymItemOperation, SellGymItemRequest, SellGymItemResponse> { }
    /// <summary>
    /// Its request has GetAccountInfoRequest's constructor shape: a LoginInfoKind and a login user
    /// id.
    /// </summary>
    public class SyncAccountOp : BaseOp<SyncAccountOperation, SyncAccountRequest, SyncAccountResponse> { }
    public class TimeOp : BaseOp<TimeOperation, TimeRequest, TimeResponse> { }
    public class UnPutGymItemOp : BaseOp<UnPutGymItemOperation, UnPutGymItemRequest, UnPutGymItemResponse> { }
    public class UpdateUserInfoOp : BaseOp<UpdateUserInfoOperation, UpdateUserInfoRequest, UpdateUserInfoResponse> { }
    public class UserFightersOp : BaseOp<UserFightersOperation, UserFightersRequest, UserFightersResponse> { }
}
