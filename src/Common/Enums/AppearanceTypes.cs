namespace Common.Enums
{
    // The parts of a fighter's appearance (AppearanceGSI keys).
    public enum AppearanceTypes : byte
    {
    }
}
