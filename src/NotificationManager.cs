using UnityEngine;

/// <summary>
/// The notification badges of the index tiles: the quests the player has not seen yet.
/// </summary>
public class NotificationManager : Singleton<NotificationManager>
{
    public void UpdateNotifications()
    {
        foreach (GIBigSelect tile in Object.FindObjectsOfType<GIBigSelect>())
        {
            tile.UpdateNotification();
        }
    }

    public int GetCount(NotificationTypes type)
    {
        return type == NotificationTypes.ACHIEVEMENTS ? Singleton<AchievementManager>.Instance.GetAmountOfUnseenQuests() : 0;
    }
}
