namespace Common.Debug
{
    /// <summary>
    /// The framework's debug class, which the files name through `using Debug = Common.Debug.Debug;` and call nothing of.
    /// </summary>
    public static class Debug
    {
    }
}
