using System.Collections.Generic;

/// <summary>
/// The game's analytics events (loading funnel, screens opened and closed); no analytics service here.
/// </summary>
public static class AnalyticsAggregator
{
    public enum UIEvents
    {
        ScreenOpened,
        ScreenClosed
    }

    public static void RegisterFunnelEvent(string funnel, Dictionary<string, object> eventData)
    {
    }

    public static void RegisterUIEvent(MMAScreen_Type screenType, UIEvents uiEvent)
    {
    }

    public static void RegisterCustomEvent(string eventName, Dictionary<string, float> eventData)
    {
    }
}
