// A fighter's attempts and successes with one move group (the tutorial's breakdown data).
public class FighterStatisticsMoveEntryJson
{
    public byte MoveGroupID;
    public int TotalAttempts;
    public int Successes;
}
