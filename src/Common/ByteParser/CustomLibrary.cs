namespace Common.ByteParser
{
    /// <summary>
    /// The game's parsed data library (fight moves). Its data is not in these files: Init has nothing to load.
    /// </summary>
    public static class CustomLibrary
    {
        public static void Init()
        {
        }
    }
}
