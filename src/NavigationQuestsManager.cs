using Common.Enums;

/// <summary>
/// The quest the player chose to go and do (a quest row's navigate button): where to go, the quest's action and
/// the items to highlight there (null = any).
/// </summary>
public class NavigationQuestsManager : Singleton<NavigationQuestsManager>
{
    public short NavigationId { get; private set; }
    public QuestAction Action { get; private set; }
    public short[] NavigationValues { get; private set; }

    public void ActivateQuestNavigation(short navigationId, QuestAction action, short[] navigationValues)
    {
        NavigationId = navigationId;
        Action = action;
        NavigationValues = navigationValues;
    }
}
