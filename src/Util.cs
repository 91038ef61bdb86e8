/// <summary>
/// Small shared helpers of the game's UI: time and name strings, transforms.
/// </summary>
public static class Util
{
}
