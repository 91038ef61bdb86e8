// Fight numbers as text.
public static class FighterParser
{
    // 75 -> "01:15"
    public static string IntToMMSS(int seconds)
    {
        return string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
    }
}
