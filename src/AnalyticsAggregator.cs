using System.Collections.Generic;

/// <summary>
/// Collects the game's analytics events (loading funnel, screens opened and closed) in order.
/// </summary>
public static class AnalyticsAggregator
{
    public enum UIEvents
    {
        ScreenOpened,
        ScreenClosed
    }

    public static readonly List<KeyValuePair<string, Dictionary<string, object>>> Events = new List<KeyValuePair<string, Dictionary<string, object>>>();

    public static void RegisterFunnelEvent(string funnel, Dictionary<string, object> eventData)
    {
        Events.Add(new KeyValuePair<string, Dictionary<string, object>>(funnel, eventData));
    }

    public static void RegisterUIEvent(MMAScreen_Type screenType, UIEvents uiEvent)
    {
        RegisterFunnelEvent("UI", new Dictionary<string, object> { { "screen", screenType.ToString() }, { "event", uiEvent.ToString() } });
    }
}
