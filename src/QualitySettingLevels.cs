/// <summary>
/// The graphics quality the player chose; UNSET until the first start picks one from the device's memory.
/// </summary>
public enum QualitySettingLevels
{
    UNSET = 0,
    LOW = 1,
    MEDIUM = 2,
    HIGH = 3
}

/// <summary>
/// Units the game shows heights and weights in.
/// </summary>
public enum MeasuringSystem
{
    EUROPEAN,
    AMERICAN
}
