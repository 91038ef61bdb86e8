/// <summary>
/// The main screen's notification badges: the quests the player has not seen yet.
/// </summary>
public class NotificationManager : Singleton<NotificationManager>
{
    public void UpdateNotifications()
    {
    }
}
