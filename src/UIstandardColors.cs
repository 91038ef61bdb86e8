/*
 * Each method builds a new opaque Color32 from 0–255 channels and returns it as a Color, so every
 * call gives a fresh value.
 */
using UnityEngine;

/// <summary>
/// The UI's standard text and widget colours.
/// </summary>
public static class UIstandardColors
{
    public static Color DarkGray()
    {
        return new Color32(59, 59, 59, 255);
    }

    public static Color LightGray()
    {
        return new Color32(182, 182, 182, 255);
    }

    public static Color ReddishGray()
    {
        return new Color32(151, 99, 99, 255);
    }

    public static Color Yellow()
    {
        return new Color32(255, 208, 107, 255);
    }
}
