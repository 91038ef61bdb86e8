/// <summary>
/// Small shared helpers of the game's UI: time and name strings, transforms.
/// </summary>
public static class Util
{
    /// <summary>A duration in seconds as "h:mm:ss", or "mm:ss" under an hour.</summary>
    public static string IntToTimeString(int seconds)
    {
        System.TimeSpan time = System.TimeSpan.FromSeconds(System.Math.Max(0, seconds));
        return time.TotalHours >= 1 ? string.Format("{0}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds) : string.Format("{0:00}:{1:00}", time.Minutes, time.Seconds);
    }

    /// <summary>Puts a transform at its parent's origin, unrotated and unscaled.</summary>
    public static void ResetTransform(UnityEngine.Transform transform)
    {
        transform.localPosition = UnityEngine.Vector3.zero;
        transform.localRotation = UnityEngine.Quaternion.identity;
        transform.localScale = UnityEngine.Vector3.one;
    }
}
