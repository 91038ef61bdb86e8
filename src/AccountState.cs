/// <summary>
/// The signed-in user and the game server room the client joins.
/// </summary>
public static class AccountState
{
    public static string RoomName = "MMAGameRoom";

    public static UserInfo User { get; set; }
}
