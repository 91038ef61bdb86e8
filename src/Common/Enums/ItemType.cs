namespace Common.Enums
{
    // Countable item ids of the rewards a quest row shows (UserInfo's gold, points and popularity items).
    public enum ItemType : short
    {
        PVPCredit = 1000,
        Money = 1002,
        Prestige = 1003
    }
}
