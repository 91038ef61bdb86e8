/// <summary>
/// Small shared helpers of the game's UI: time and name strings, transforms.
/// </summary>
public static class Util
{
    /// <summary>The text with its first letter in upper case (a name as the labels show it).</summary>
    public static string UppercaseFirst(this string text)
    {
        return string.IsNullOrEmpty(text) ? text : char.ToUpperInvariant(text[0]) + text.Substring(1);
    }
}
