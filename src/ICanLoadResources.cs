/// <summary>
/// Something that shows fighters' portraits: IconManager asks it for the portraits it needs (RequestResources) and
/// tells it when they are ready (OnResourcesLoaded).
/// </summary>
public interface ICanLoadResources
{
    void RequestResources();

    /// <summary>
    /// IconManager skips this call when the requester is a Unity object that has been destroyed.
    /// </summary>
    void OnResourcesLoaded();
}
