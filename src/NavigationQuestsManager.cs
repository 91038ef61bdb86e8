using Common.Enums;

/// <summary>
/// The quest the player chose to go and do (a quest row's navigate button): where to go, the quest's action and
/// the items to highlight there (null = any). The navigation id is the screen type gone to: when that screen opens,
/// it is handed the navigation, until it hides its navigations.
/// </summary>
public class NavigationQuestsManager : Singleton<NavigationQuestsManager>
{
    public short NavigationId { get; private set; }
    public QuestAction Action { get; private set; }
    public short[] NavigationValues { get; private set; }

    private void Awake()
    {
        Singleton<ScreensManager>.Instance.OnScreenOpened += ScreenOpened;
    }

    private void ScreenOpened(MMAScreen screen)
    {
        InfiniteGridScreen navigated = screen as InfiniteGridScreen;
        if (NavigationId != 0 && navigated != null && (short)screen.ScreenType == NavigationId)
        {
            navigated.ShowNavigation(screen.ScreenType, Action, NavigationValues);
        }
    }

    public void ActivateQuestNavigation(short navigationId, QuestAction action, short[] navigationValues)
    {
        NavigationId = navigationId;
        Action = action;
        NavigationValues = navigationValues;
    }
}
