/*
 * Integer codes that name the parameters of clan operations, numbered from 0 to 17.
 */
namespace Common.Operations
{
    public enum CustomClanParameterCode
    {
        OperationState = 0,
        UserId = 1,
        ManagerName = 2,
        GymName = 3,

        /// <summary>
        /// The clan-specific codes follow the shared state, user, manager and gym fields at 0 to 3.
        /// </summary>
        ClanId = 4,
        ClanName = 5,
        ClanApplication = 6,
        ClanRank = 7,
        ClanTributePoints = 8,
        ClanList = 9,
        ClanMemberList = 10,
        /// <summary>
        /// Restriction codes 11 and 14 to 17 describe who restricted a member, when, until when and
        /// why.
        /// </summary>
        ClanMemberRestrictionList = 11,
        ClanLeader = 12,
        ClanLeaderId = 13,
        ClanRestricterId = 14,
        ClanRestrictionTime = 15,
        ClanRestrictionReleaseTime = 16,
        ClanRestrictionReason = 17
    }
}
