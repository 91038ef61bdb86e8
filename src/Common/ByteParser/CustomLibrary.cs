namespace Common.ByteParser
{
    /// <summary>
    /// The game's parsed data library (fight moves). Its data is not in these files: Init only marks it ready,
    /// once, before the game or a test fight reads it.
    /// </summary>
    public static class CustomLibrary
    {
        public static bool Initialized { get; private set; }

        public static void Init()
        {
            Initialized = true;
        }
    }
}
