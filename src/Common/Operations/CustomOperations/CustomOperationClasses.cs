/*
 * Declares one operation class per named CustomOperationCode member. Each class is a one-line
 * subclass whose parameterless constructor casts its enum member to byte and passes it to
 * BaseOperation. Classes built on BaseOperation<TRequest, TResponse> also set the request and
 * response types for that code, while those on plain BaseOperation set only the code. Class, code
 * and payload names match: for example, ClanKickOperation uses CustomOperationCode.ClanKick with
 * ClanKickRequest and ClanKickResponse. The one exception is FightDataOperation, which pairs
 * FightDataRequest with FightResponse.
 */
using Common.Operations.RequestAndResponse;
using Common.Operations.RequestAndResponse.Clans;
using Common.Operations.RequestAndResponse.Tournaments;
using Zadzen.Operations.CustomOperations;

namespace Common.Operations.CustomOperations
{
    /// <summary>
    /// A new operation needs a CustomOperationCode member and a class of this shape. Its value must
    /// lie within 0–255 to reach BaseOperation unchanged, since the cast wraps: 300 would arrive as
    /// 44.
    /// </summary>
    public class AuthenticateOperation : BaseOperation<AuthenticateRequest, AuthenticateResponse> { public AuthenticateOperation() : base((byte)CustomOperationCode.Authenticate) { } }
    /// <summary>
    /// Built on plain BaseOperation, so this class sets no request or response type. Any payload
    /// for this code is defined outside these declarations, and the same holds for every other
    /// non-generic class in this file.
    /// </summary>
    public class SyncStorageOperation : BaseOperation { public SyncStorageOperation() : base((byte)CustomOperationCode.SyncStorage) { } }
    public class GetClientDataOperation : BaseOperation<GetClientDataRequest, GetClientDataResponse> { public GetClientDataOperation() : base((byte)CustomOperationCode.GetClientData) { } }
    /// <summary>
    /// GetClientData has typed request and response classes while SetClientData has none here. A
    /// change to the client-data shape therefore touches only the Get types in this file.
    /// </summary>
    public class SetClientDataOperation : BaseOperation { public SetClientDataOperation() : base((byte)CustomOperationCode.SetClientData) { } }
    public class UserCountableItemsOperation : BaseOperation<UserCountableItemsRequest, UserCountableItemsResponse> { public UserCountableItemsOperation() : base((byte)CustomOperationCode.UserCountableItems) { } }
    public class UserInfoOperation : BaseOperation<UserInfoRequest, UserInfoResponse> { public UserInfoOperation() : base((byte)CustomOperationCode.UserInfo) { } }
    public class RegenerateItemsOperation : BaseOperation { public RegenerateItemsOperation() : base((byte)CustomOperationCode.RegenerateItems) { } }
    public class FighterRecruitOperation : BaseOperation<FighterRecruitRequest, FighterRecruitResponse> { public FighterRecruitOperation() : base((byte)CustomOperationCode.FighterRecruit) { } }
    /// <summary>
    /// The gym trainer listing and hiring operations are both non-generic, unlike FighterRecruit
    /// above, which has its own request and response classes.
    /// </summary>
    public class GymTrainersOperation : BaseOperation { public GymTrainersOperation() : base((byte)CustomOperationCode.GymTrainers) { } }
    public class HireGymTrainerOperation : BaseOperation { public HireGymTrainerOperation() : base((byte)CustomOperationCode.HireGymTrainer) { } }
    public class GetUserGymInfoOperation : BaseOperation<GetUserGymInfoRequest, GetUserGymInfoResponse> { public GetUserGymInfoOperation() : base((byte)CustomOperationCode.GetUserGymInfo) { } }
    public class UserFightersOperation : BaseOperation<UserFightersRequest, UserFightersResponse> { public UserFightersOperation() : base((byte)CustomOperationCode.UserFighters) { } }
    public class FighterAdditionalOperation : BaseOperation<FighterAdditionalRequest, FighterAdditionalResponse> { public FighterAdditionalOperation() : base((byte)CustomOperationCode.FighterAdditional) { } }
    /// <summary>
    /// GetGymItems and GetGymMembers set no payload types. The buy, sell, put and unput gym item
    /// operations below each have a dedicated request/response pair.
    /// </summary>
    public class GetGymItemsOperation : BaseOperation { public GetGymItemsOperation() : base((byte)CustomOperationCode.GetGymItems) { } }
    public class GetGymMembersOperation : BaseOperation { public GetGymMembersOperation() : base((byte)CustomOperationCode.GetGymMembers) { } }
    public class FighterRemoveOperation : BaseOperation { public FighterRemoveOperation() : base((byte)CustomOperationCode.FighterRemove) { } }
    public class BuyGymOperation : BaseOperation<BuyGymRequest, BuyGymResponse> { public BuyGymOperation() : base((byte)CustomOperationCode.BuyGym) { } }
    public class ChangeGymOperation : BaseOperation<ChangeGymRequest, ChangeGymResponse> { public ChangeGymOperation() : base((byte)CustomOperationCode.ChangeGym) { } }
    public class GetGymsOperation : BaseOperation<GetGymsRequest, GetGymsResponse> { public GetGymsOperation() : base((byte)CustomOperationCode.GetGyms) { } }
    public class BuyGymItemOperation : BaseOperation<BuyGymItemRequest, BuyGymItemResponse> { public BuyGymItemOperation() : base((byte)CustomOperationCode.BuyGymItem) { } }
    public class SellGymItemOperation : BaseOperation<SellGymItemRequest, SellGymItemResponse> { public SellGymItemOperation() : base((byte)CustomOperationCode.SellGymItem) { } }
    public class PutGymItemOperation : BaseOperation<PutGymItemRequest, PutGymItemResponse> { public PutGymItemOperation() : base((byte)CustomOperationCode.PutGymItem) { } }
    public class UnPutGymItemOperation : BaseOperation<UnPutGymItemRequest, UnPutGymItemResponse> { public UnPutGymItemOperation() : base((byte)CustomOperationCode.UnPutGymItem) { } }
    /// <summary>
    /// FightResponse is also the response type of FightDataOperation further down, so changing
    /// FightResponse alters the result shape of both the Fight and FightData codes.
    /// </summary>
    public class FightOperation : BaseOperation<FightRequest, FightResponse> { public FightOperation() : base((byte)CustomOperationCode.Fight) { } }
    public class GetFighterOpponentOperation : BaseOperation<GetFighterOpponentRequest, GetFighterOpponentResponse> { public GetFighterOpponentOperation() : base((byte)CustomOperationCode.GetFighterOpponent) { } }
    /// <summary>
    /// Of the training codes, Trainings, FinishTraining, CompleteTraining and CancelTraining have
    /// typed pairs, while StartTraining has none. Check this split before assuming that a training
    /// operation carries a typed request.
    /// </summary>
    public class TrainingsOperation : BaseOperation<TrainingsRequest, TrainingsResponse> { public TrainingsOperation() : base((byte)CustomOperationCode.Trainings) { } }
    public class StartTrainingOperation : BaseOperation { public StartTrainingOperation() : base((byte)CustomOperationCode.StartTraining) { } }
    public class FinishTrainingOperation : BaseOperation<FinishTrainingRequest, FinishTrainingResponse> { public FinishTrainingOperation() : base((byte)CustomOperationCode.FinishTraining) { } }
    public class UpdateFighterTacticOperation : BaseOperation<UpdateFighterTacticRequest, UpdateFighterTacticResponse> { public UpdateFighterTacticOperation() : base((byte)CustomOperationCode.UpdateFighterTactic) { } }
    /// <summary>
    /// The GymVsGymMatching, GetGymVsGymOpponent, StartGymVsGymChallenge and StartGymVsGymFight
    /// operations are non-generic. Only GymVsGymChallenge has typed request and response classes.
    /// </summary>
    public class GymVsGymMatchingOperation : BaseOperation { public GymVsGymMatchingOperation() : base((byte)CustomOperationCode.GymVsGymMatching) { } }
    public class GetGymVsGymOpponentOperation : BaseOperation { public GetGymVsGymOpponentOperation() : base((byte)CustomOperationCode.GetGymVsGymOpponent) { } }
    public class StartGymVsGymChallengeOperation : BaseOperation { public StartGymVsGymChallengeOperation() : base((byte)CustomOperationCode.StartGymVsGymChallenge) { } }
    public class StartGymVsGymFightOperation : BaseOperation { public StartGymVsGymFightOperation() : base((byte)CustomOperationCode.StartGymVsGymFight) { } }
    public class GymVsGymChallengeOperation : BaseOperation<GymVsGymChallengeRequest, GymVsGymChallengeResponse> { public GymVsGymChallengeOperation() : base((byte)CustomOperationCode.GymVsGymChallenge) { } }
    public class GymItemGenerateOperation : BaseOperation { public GymItemGenerateOperation() : base((byte)CustomOperationCode.GymItemGenerate) { } }
    public class ChangeTalentOperation : BaseOperation<ChangeTalentRequest, ChangeTalentResponse> { public ChangeTalentOperation() : base((byte)CustomOperationCode.ChangeTalent) { } }
    public class CompleteTrainingOperation : BaseOperation<CompleteTrainingRequest, CompleteTrainingResponse> { public CompleteTrainingOperation() : base((byte)CustomOperationCode.CompleteTraining) { } }
    public class CompleteRestingOperation : BaseOperation<CompleteRestingRequest, CompleteRestingResponse> { public CompleteRestingOperation() : base((byte)CustomOperationCode.CompleteResting) { } }
    public class RestingFightersOperation : BaseOperation<RestingFightersRequest, RestingFightersResponse> { public RestingFightersOperation() : base((byte)CustomOperationCode.RestingFighters) { } }
    public class NextFighterOpponentOperation : BaseOperation<NextFighterOpponentRequest, NextFighterOpponentResponse> { public NextFighterOpponentOperation() : base((byte)CustomOperationCode.NextFighterOpponent) { } }
    /// <summary>
    /// Guest coach listing and hiring are non-generic, as the gym trainer pair above is.
    /// </summary>
    public class FighterGuestCoachesOperation : BaseOperation { public FighterGuestCoachesOperation() : base((byte)CustomOperationCode.FighterGuestCoaches) { } }
    public class HireGuestCoachOperation : BaseOperation { public HireGuestCoachOperation() : base((byte)CustomOperationCode.HireGuestCoach) { } }
    public class GetFromStashOperation : BaseOperation<GetFromStashRequest, GetFromStashResponse> { public GetFromStashOperation() : base((byte)CustomOperationCode.GetFromStash) { } }
    /// <summary>
    /// GetCampaignFighters sets no payload types, while CampaignFight, the class after it, is
    /// typed.
    /// </summary>
    public class GetCampaignFightersOperation : BaseOperation { public GetCampaignFightersOperation() : base((byte)CustomOperationCode.GetCampaignFighters) { } }
    public class CampaignFightOperation : BaseOperation<CampaignFightRequest, CampaignFightResponse> { public CampaignFightOperation() : base((byte)CustomOperationCode.CampaignFight) { } }
    public class GetHighscoresOperation : BaseOperation<GetHighscoresRequest, GetHighscoresResponse> { public GetHighscoresOperation() : base((byte)CustomOperationCode.GetHighscores) { } }
    public class UpdateUserInfoOperation : BaseOperation<UpdateUserInfoRequest, UpdateUserInfoResponse> { public UpdateUserInfoOperation() : base((byte)CustomOperationCode.UpdateUserInfo) { } }
    /// <summary>
    /// LinkDevice and LinkToDevice are two separate codes, and neither has payload classes here.
    /// </summary>
    public class LinkDeviceOperation : BaseOperation { public LinkDeviceOperation() : base((byte)CustomOperationCode.LinkDevice) { } }
    public class LinkToDeviceOperation : BaseOperation { public LinkToDeviceOperation() : base((byte)CustomOperationCode.LinkToDevice) { } }
    public class UpdateAppearanceOperation : BaseOperation<UpdateAppearanceRequest, UpdateAppearanceResponse> { public UpdateAppearanceOperation() : base((byte)CustomOperationCode.UpdateAppearance) { } }
    public class FighterSimpleOperation : BaseOperation { public FighterSimpleOperation() : base((byte)CustomOperationCode.FighterSimple) { } }
    /// <summary>
    /// Purchase is non-generic while BuyBankItem is typed; they are separate codes.
    /// </summary>
    public class PurchaseOperation : BaseOperation { public PurchaseOperation() : base((byte)CustomOperationCode.Purchase) { } }
    public class BuyBankItemOperation : BaseOperation<BuyBankItemRequest, BuyBankItemResponse> { public BuyBankItemOperation() : base((byte)CustomOperationCode.BuyBankItem) { } }
    public class CancelTrainingOperation : BaseOperation<CancelTrainingRequest, CancelTrainingResponse> { public CancelTrainingOperation() : base((byte)CustomOperationCode.CancelTraining) { } }
    /// <summary>
    /// GenerateAuthKey and RestoreAccount have no typed request or response in this file.
    /// </summary>
    public class GenerateAuthKeyOperation : BaseOperation { public GenerateAuthKeyOperation() : base((byte)CustomOperationCode.GenerateAuthKey) { } }
    public class RestoreAccountOperation : BaseOperation { public RestoreAccountOperation() : base((byte)CustomOperationCode.RestoreAccount) { } }
    /// <summary>
    /// Among the friends codes, Friends, FriendsRequest and FriendsFighters are typed here, while
    /// FriendsFind, FriendsAccept, FriendsDecline, FriendsRemove and FriendsFindBySocial are not.
    /// </summary>
    public class FriendsFindOperation : BaseOperation { public FriendsFindOperation() : base((byte)CustomOperationCode.FriendsFind) { } }
    /// <summary>
    /// FriendsRequest is the request class of the Friends code, not the FriendsRequest operation.
    /// That operation, declared next, uses FriendsRequestRequest and FriendsRequestResponse.
    /// </summary>
    public class FriendsOperation : BaseOperation<FriendsRequest, FriendsResponse> { public FriendsOperation() : base((byte)CustomOperationCode.Friends) { } }
    public class FriendsRequestOperation : BaseOperation<FriendsRequestRequest, FriendsRequestResponse> { public FriendsRequestOperation() : base((byte)CustomOperationCode.FriendsRequest) { } }
    public class FriendsAcceptOperation : BaseOperation { public FriendsAcceptOperation() : base((byte)CustomOperationCode.FriendsAccept) { } }
    public class FriendsDeclineOperation : BaseOperation { public FriendsDeclineOperation() : base((byte)CustomOperationCode.FriendsDecline) { } }
    public class FriendsRemoveOperation : BaseOperation { public FriendsRemoveOperation() : base((byte)CustomOperationCode.FriendsRemove) { } }
    public class FriendsFindBySocialOperation : BaseOperation { public FriendsFindBySocialOperation() : base((byte)CustomOperationCode.FriendsFindBySocial) { } }
    public class FightHistoryOperation : BaseOperation<FightHistoryRequest, FightHistoryResponse> { public FightHistoryOperation() : base((byte)CustomOperationCode.FightHistory) { } }
    public class ChatHistoryOperation : BaseOperation<ChatHistoryRequest, ChatHistoryResponse> { public ChatHistoryOperation() : base((byte)CustomOperationCode.ChatHistory) { } }
    public class ChatSendOperation : BaseOperation<ChatSendRequest, ChatSendResponse> { public ChatSendOperation() : base((byte)CustomOperationCode.ChatSend) { } }
    public class FriendsFightersOperation : BaseOperation<FriendsFightersRequest, FriendsFightersResponse> { public FriendsFightersOperation() : base((byte)CustomOperationCode.FriendsFighters) { } }
    public class UpdateFriendsFromSocialOperation : BaseOperation<UpdateFriendsFromSocialRequest, UpdateFriendsFromSocialResponse> { public UpdateFriendsFromSocialOperation() : base((byte)CustomOperationCode.UpdateFriendsFromSocial) { } }
    public class CollectQuestRewardOperation : BaseOperation<CollectQuestRewardRequest, CollectQuestRewardResponse> { public CollectQuestRewardOperation() : base((byte)CustomOperationCode.CollectQuestReward) { } }
    /// <summary>
    /// GetUserQuests and FighterRecruitManually are non-generic, while CollectQuestReward and
    /// FighterRecruit have typed pairs.
    /// </summary>
    public class GetUserQuestsOperation : BaseOperation { public GetUserQuestsOperation() : base((byte)CustomOperationCode.GetUserQuests) { } }
    public class FighterRecruitManuallyOperation : BaseOperation { public FighterRecruitManuallyOperation() : base((byte)CustomOperationCode.FighterRecruitManually) { } }
    public class GetHighscoreRanksOperation : BaseOperation<GetHighscoreRanksRequest, GetHighscoreRanksResponse> { public GetHighscoreRanksOperation() : base((byte)CustomOperationCode.GetHighscoreRanks) { } }
    /// <summary>
    /// LoginBatch, ManagerProfileInfo and Time are typed. FighterProfileInfo, among them, is
    /// non-generic, unlike its manager counterpart.
    /// </summary>
    public class LoginBatchOperation : BaseOperation<LoginBatchRequest, LoginBatchResponse> { public LoginBatchOperation() : base((byte)CustomOperationCode.LoginBatch) { } }
    public class ManagerProfileInfoOperation : BaseOperation<ManagerProfileInfoRequest, ManagerProfileInfoResponse> { public ManagerProfileInfoOperation() : base((byte)CustomOperationCode.ManagerProfileInfo) { } }
    public class FighterProfileInfoOperation : BaseOperation { public FighterProfileInfoOperation() : base((byte)CustomOperationCode.FighterProfileInfo) { } }
    public class TimeOperation : BaseOperation<TimeRequest, TimeResponse> { public TimeOperation() : base((byte)CustomOperationCode.Time) { } }
    public class RefreshRecruitsOperation : BaseOperation { public RefreshRecruitsOperation() : base((byte)CustomOperationCode.RefreshRecruits) { } }
    /// <summary>
    /// The clan codes split. ClanInvitation, ClanCreation, ClanDisband and ClanKick are typed.
    /// Leave, member restriction, request, rank update, leadership pass and all three clan list
    /// codes are non-generic.
    /// </summary>
    public class ClanInvitationOperation : BaseOperation<ClanInvitationRequest, ClanInvitationResponse> { public ClanInvitationOperation() : base((byte)CustomOperationCode.ClanInvitation) { } }
    public class ClanCreationOperation : BaseOperation<ClanCreationRequest, ClanCreationResponse> { public ClanCreationOperation() : base((byte)CustomOperationCode.ClanCreation) { } }
    public class ClanLeaveOperation : BaseOperation { public ClanLeaveOperation() : base((byte)CustomOperationCode.ClanLeave) { } }
    public class ClanDisbandOperation : BaseOperation<ClanDisbandRequest, ClanDisbandResponse> { public ClanDisbandOperation() : base((byte)CustomOperationCode.ClanDisband) { } }
    public class ClanKickOperation : BaseOperation<ClanKickRequest, ClanKickResponse> { public ClanKickOperation() : base((byte)CustomOperationCode.ClanKick) { } }
    public class ClanMemberRestrictionOperation : BaseOperation { public ClanMemberRestrictionOperation() : base((byte)CustomOperationCode.ClanMemberRestriction) { } }
    public class ClanRequestOperation : BaseOperation { public ClanRequestOperation() : base((byte)CustomOperationCode.ClanRequest) { } }
    public class ClanMemberRankUpdateOperation : BaseOperation { public ClanMemberRankUpdateOperation() : base((byte)CustomOperationCode.ClanMemberRankUpdate) { } }
    public class ClanLeadershipPassOperation : BaseOperation { public ClanLeadershipPassOperation() : base((byte)CustomOperationCode.ClanLeadershipPass) { } }
    public class ClanMemberListOperation : BaseOperation { public ClanMemberListOperation() : base((byte)CustomOperationCode.ClanMemberList) { } }
    public class ClanMemberRestrictionListOperation : BaseOperation { public ClanMemberRestrictionListOperation() : base((byte)CustomOperationCode.ClanMemberRestrictionList) { } }
    public class ClanListOperation : BaseOperation { public ClanListOperation() : base((byte)CustomOperationCode.ClanList) { } }
    /// <summary>
    /// GetAccountInfo and SyncAccount are typed. SyncAccount is a different code from the
    /// non-generic SyncStorage near the top.
    /// </summary>
    public class GetAccountInfoOperation : BaseOperation<GetAccountInfoRequest, GetAccountInfoResponse> { public GetAccountInfoOperation() : base((byte)CustomOperationCode.GetAccountInfo) { } }
    public class SyncAccountOperation : BaseOperation<SyncAccountRequest, SyncAccountResponse> { public SyncAccountOperation() : base((byte)CustomOperationCode.SyncAccount) { } }
    /// <summary>
    /// The only class whose response name differs from its code: it reuses FightResponse, so
    /// FightData results share the Fight result's shape.
    /// </summary>
    public class FightDataOperation : BaseOperation<FightDataRequest, FightResponse> { public FightDataOperation() : base((byte)CustomOperationCode.FightData) { } }
    public class GymInfoOperation : BaseOperation<GymInfoRequest, GymInfoResponse> { public GymInfoOperation() : base((byte)CustomOperationCode.GymInfo) { } }
    /// <summary>
    /// All seven tournament codes, from AdminTournament to ClaimTournamentRewards, have typed
    /// request/response pairs.
    /// </summary>
    public class AdminTournamentOperation : BaseOperation<AdminTournamentRequest, AdminTournamentResponse> { public AdminTournamentOperation() : base((byte)CustomOperationCode.AdminTournament) { } }
    public class JoinTournamentOperation : BaseOperation<JoinTournamentRequest, JoinTournamentResponse> { public JoinTournamentOperation() : base((byte)CustomOperationCode.JoinTournament) { } }
    public class LeaveTournamentOperation : BaseOperation<LeaveTournamentRequest, LeaveTournamentResponse> { public LeaveTournamentOperation() : base((byte)CustomOperationCode.LeaveTournament) { } }
    public class ListTournamentTeamsOperation : BaseOperation<ListTournamentTeamsRequest, ListTournamentTeamsResponse> { public ListTournamentTeamsOperation() : base((byte)CustomOperationCode.ListTournamentTeams) { } }
    public class ListTournamentBracketsOperation : BaseOperation<ListTournamentBracketsRequest, ListTournamentBracketsResponse> { public ListTournamentBracketsOperation() : base((byte)CustomOperationCode.ListTournamentBrackets) { } }
    public class ListTournamentRewardsOperation : BaseOperation<ListTournamentRewardsRequest, ListTournamentRewardsResponse> { public ListTournamentRewardsOperation() : base((byte)CustomOperationCode.ListTournamentRewards) { } }
    public class ClaimTournamentRewardsOperation : BaseOperation<ClaimTournamentRewardsRequest, ClaimTournamentRewardsResponse> { public ClaimTournamentRewardsOperation() : base((byte)CustomOperationCode.ClaimTournamentRewards) { } }
    /// <summary>
    /// Non-generic like SyncStorage, so no request or response type is set for this code here.
    /// </summary>
    public class DisconnectPreviouslyLinkedPeerOperation : BaseOperation { public DisconnectPreviouslyLinkedPeerOperation() : base((byte)CustomOperationCode.DisconnectPreviouslyLinkedPeer) { } }
}
