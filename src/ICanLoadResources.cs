/// <summary>
/// Something that shows fighters' portraits: IconManager asks it for the portraits it needs (RequestResources) and
/// tells it when they are ready (OnResoursesLoaded).
/// </summary>
public interface ICanLoadResources
{
    void RequestResources();

    void OnResoursesLoaded();
}
