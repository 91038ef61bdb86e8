namespace CustomNetwork
{
    /// <summary>Codes of the events the game's server pushes.</summary>
    public enum CustomEventCode : byte
    {
        FeedEvent = 1,
        // A fighter's training, rest or suspension has finished (EventsManager): JSON under CustomEventContent.
        FighterStatusFinished = 2
    }

    /// <summary>Parameter codes of DTO fields read straight from an event's dictionary.</summary>
    public enum DtoCode : byte
    {
        FlyEventType = 120
    }
}
