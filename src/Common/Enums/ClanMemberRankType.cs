namespace Common.Enums
{
    // A clan member's rank.
    public enum ClanMemberRankType : byte
    {
    }
}
