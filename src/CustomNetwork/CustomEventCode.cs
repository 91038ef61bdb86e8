namespace CustomNetwork
{
    /// <summary>Codes of the events the game's server pushes.</summary>
    public enum CustomEventCode : byte
    {
        FeedEvent = 1
    }

    /// <summary>Parameter codes of DTO fields read straight from an event's dictionary.</summary>
    public enum DtoCode : byte
    {
        FlyEventType = 120
    }
}
