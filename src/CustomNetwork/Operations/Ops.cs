using Common.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;
using Common.Operations.RequestAndResponse.Tournaments;

namespace CustomNetwork.Operations
{
    // One class per XOp name the game calls whose request and response classes exist; the other names join as their classes land.
    public class AdminTournamentOp : BaseOp<Common.Operations.CustomOperations.AdminTournamentOperation, AdminTournamentRequest, AdminTournamentResponse> { }
    public class BuyGymOp : BaseOp<BuyGymOperation, BuyGymRequest, BuyGymResponse> { }
    public class CampaignFightOp : BaseOp<CampaignFightOperation, CampaignFightRequest, CampaignFightResponse> { }
    public class ClaimTournamentRewardsOp : BaseOp<ClaimTournamentRewardsOperation, ClaimTournamentRewardsRequest, ClaimTournamentRewardsResponse> { }
    public class JoinTournamentOp : BaseOp<JoinTournamentOperation, JoinTournamentRequest, JoinTournamentResponse> { }
    public class LeaveTournamentOp : BaseOp<LeaveTournamentOperation, LeaveTournamentRequest, LeaveTournamentResponse> { }
    public class ListTournamentBracketsOp : BaseOp<ListTournamentBracketsOperation, ListTournamentBracketsRequest, ListTournamentBracketsResponse> { }
    public class ListTournamentRewardsOp : BaseOp<ListTournamentRewardsOperation, ListTournamentRewardsRequest, ListTournamentRewardsResponse> { }
    public class TimeOp : BaseOp<TimeOperation, TimeRequest, TimeResponse> { }
    public class UnPutGymItemOp : BaseOp<UnPutGymItemOperation, UnPutGymItemRequest, UnPutGymItemResponse> { }
    public class UpdateUserInfoOp : BaseOp<UpdateUserInfoOperation, UpdateUserInfoRequest, UpdateUserInfoResponse> { }
    public class UserFightersOp : BaseOp<UserFightersOperation, UserFightersRequest, UserFightersResponse> { }
}
