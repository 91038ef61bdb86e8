namespace Common.Constants
{
    /// <summary>
    /// The client's version: a change of Version clears the local storage on the next start.
    /// </summary>
    public static class VersionConstants
    {
        public const string Version = "1.0.0";

        public static string DisplayVersion
        {
            get { return "v" + Version; }
        }
    }
}
