/// <summary>
/// The main screen's notification badges: the quests the player has not seen yet.
/// </summary>
public class NotificationManager : Singleton<NotificationManager>
{
    public int UnseenQuests { get; private set; }

    public void UpdateNotifications()
    {
        UnseenQuests = Singleton<AchievementManager>.Instance.GetAmountOfUnseenQuests();
    }
}
