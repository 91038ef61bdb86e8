/// <summary>
/// Guest coaches visiting the gym; enabled by GameManager once the game has loaded.
/// </summary>
public class GuestCoachManager : Singleton<GuestCoachManager>
{
}
