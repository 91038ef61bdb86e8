// The UI's one-shot sounds.
public enum UIOneShots
{
    COMMIT,
    NOTIFICATION,
    POPULARITY,
    SWIPE
}

// The notification badges of the index tiles.
public enum NotificationTypes
{
    NONE,
    ACHIEVEMENTS,
    CHAT,
    FRIENDS,
    NEWS
}

// The kinds of quick fight opponents (less one, the server's QuickFightType).
public enum FightOpponentType
{
    friendly,
    openWeight,
    restrictedWeight
}

// What the success popup tells.
public enum SuccessPopupActions
{
    BUY,
    RECRUIT
}
