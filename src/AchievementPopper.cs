using System;
using Common.Operations.DataTransferObjects;
using Common.Operations.RequestAndResponse;
using UnityEngine;
using Zadzen.Operations.Types;

/// <summary>
/// Claims a completed quest's reward: asks the server for it, takes the quests the server changed and shows the
/// claimed quest; a refused claim shows the server's error.
/// </summary>
public class AchievementPopper : MonoBehaviour
{
    [SerializeField]
    private ClaimableAchievementElement claimedElement;

    public void PopAchievement(UserQuestDTO questData, Action<ClaimableAchievementElement> onClaimed)
    {
        CustomNetwork.Operations.CollectQuestRewardOp.SendRequest(
            response =>
            {
                Singleton<AchievementManager>.Instance.UpdateQuests(response.UserQuests.ToDTOEnumerable<UserQuestDTO>());
                claimedElement.UpdateData(questData);
                if (onClaimed != null) onClaimed(claimedElement);
            },
            new CollectQuestRewardRequest(questData.StorageQuestId),
            errorCode =>
            {
                OperationErrorHandler.SimpleMessageShowPopup(errorCode);
                Destroy(gameObject);
            });
    }
}
