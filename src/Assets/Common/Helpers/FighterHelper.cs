namespace Assets.Common.Helpers
{
    /// <summary>
    /// Fighter display helpers of the client.
    /// </summary>
    public class FighterHelper : Singleton<FighterHelper>
    {
        /// <summary>The atlas sprite of a nationality's flag.</summary>
        public string GetFlagSpriteName(byte nationalityId)
        {
            return "flag_" + nationalityId;
        }
    }
}
