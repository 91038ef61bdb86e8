/// <summary>
/// The graphics quality the player chose; UNSET until the first start picks one from the device's memory.
/// The values are the settings slider's levels (1/3/6); the engine's quality level is the value - 1.
/// </summary>
public enum QualitySettingLevels
{
    UNSET = 0,
    LOW = 1,
    MEDIUM = 3,
    HIGH = 6
}

/// <summary>
/// Units the game shows heights and weights in.
/// </summary>
public enum MeasuringSystem
{
    EUROPEAN,
    AMERICAN
}
