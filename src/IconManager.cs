using System.Collections.Generic;
using Assets.Scripts.User;
using Common.Operations.DataTransferObjects;

/// <summary>
/// Fighter portraits: the fighters whose faces are made ahead, so that screens show them at once.
/// </summary>
public class IconManager : Singleton<IconManager>
{
    public void PreloadFightersFromList(Dictionary<long, FighterInfo> fighters, bool reload = false)
    {
        Preloaded();
    }

    private readonly Queue<ICanLoadResources> requests = new Queue<ICanLoadResources>();
    private ICanLoadResources loading;
    private bool loaded;

    /// <summary>
    /// One requester after the other: asks it for the portraits it needs (RequestResources, which may wait for the
    /// server) and, a frame after it has preloaded them, tells it they are ready (OnResourcesLoaded).
    /// </summary>
    public void QueueRequest(ICanLoadResources requester)
    {
        requests.Enqueue(requester);
    }

    /// <summary>Whether the requester still waits for its portraits.</summary>
    public bool Holds(ICanLoadResources requester)
    {
        return loading == requester || requests.Contains(requester);
    }

    public void PreloadFightersFromAppearanceDTOs(Dictionary<long, FighterAppearanceDTO> appearances)
    {
        Preloaded();
    }

    private void Preloaded()
    {
        // Only the requester in progress gets marked done. A preload made while nothing is loading
        // leaves loaded false and finishes nothing.
        loaded = loading != null;
    }

    private void Update()
    {
        if (loading != null && loaded)
        {
            // Cleared before the callback, so Holds already reports false inside
            // OnResourcesLoaded, and the next request can start in this same Update.
            ICanLoadResources done = loading;
            loading = null;
            // A destroyed Unity object compares equal to null through Unity's overloaded operator.
            // Plain objects are always called.
            if (!(done is UnityEngine.Object) || (UnityEngine.Object)done != null)
            {
                done.OnResourcesLoaded();
            }
        }
        if (loading == null && requests.Count > 0)
        {
            loading = requests.Dequeue();
            // Reset before RequestResources, because a preload made inside that call must mark
            // this requester done. It then finishes on the next Update.
            loaded = false;
            loading.RequestResources();
        }
    }

    private readonly Dictionary<string, UnityEngine.Texture2D> icons = new Dictionary<string, UnityEngine.Texture2D>();

    /// <summary>The icon of a fighter or gym item (a blank texture here: the portraits are art), the same one each time.</summary>
    public UnityEngine.Texture2D GetIcon(IconType type, long id)
    {
        // The key is the enum name and the id, e.g. "<TypeName>/42", looked up under
        // Resources/Icons.
        string key = type + "/" + id;
        UnityEngine.Texture2D icon;
        if (!icons.TryGetValue(key, out icon))
        {
            // A null result is cached too, so a missing icon is looked up only once.
            icon = icons[key] = UnityEngine.Resources.Load<UnityEngine.Texture2D>("Icons/" + key);
        }
        return icon;
    }

    // The tutorial's recruits, by their appearance bytes.
    public void PreloadFightersFromBytes(List<byte[]> appearances)
    {
        Preloaded();
    }
}
