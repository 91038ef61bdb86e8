/*
 * Parameter codes 0 to 15 for reward operations; like the clan codes, they begin with
 * OperationState at 0.
 */
namespace Common.Operations
{
    public enum CustomRewardParameterCode
    {
        OperationState = 0,
        /// <summary>
        /// Codes 1 to 10 name single reward fields, and later codes carry whole rewards and lists.
        /// </summary>
        RewardId = 1,
        RewardSubjectId = 2,
        RewardType = 3,
        RewardTier = 4,
        RewardProgress = 5,
        RewardRequired = 6,
        RewardQuantity = 7,
        RewardUpdated = 8,
        RewardCreated = 9,
        RewardCompleted = 10,
        Reward = 11,
        RewardList = 12,
        RewardHistoryList = 13,
        RewardProgressDay = 14,
        RewardNextCollectTime = 15
    }
}
