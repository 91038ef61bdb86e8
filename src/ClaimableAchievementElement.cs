/// <summary>
/// The quest row an AchievementPopper shows once its reward is claimed; handed to whoever asked for the claim.
/// </summary>
public class ClaimableAchievementElement : AchievementElement
{
}
