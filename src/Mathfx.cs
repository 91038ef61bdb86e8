using UnityEngine;

/// <summary>
/// Eased interpolations.
/// </summary>
public static class Mathfx
{
    /// <summary>Interpolates from start to end along a sine curve that eases out towards the end.</summary>
    public static float Sinerp(float start, float end, float value)
    {
        return Mathf.Lerp(start, end, (float)System.Math.Sin(value * System.Math.PI * 0.5));
    }
}
