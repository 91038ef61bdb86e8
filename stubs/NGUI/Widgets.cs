// Stand-in for NGUI (the Unity UI add-on): widgets, panels, grids, scroll views, inputs and events. They hold what
// the scripts set and read; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();
    readonly Callback callback;

    public EventDelegate(Callback callback) { this.callback = callback; }
    public EventDelegate(MonoBehaviour target, string methodName)
    {
        var m = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
        callback = () => m.Invoke(target, null);
    }

    public void Execute() { callback(); }
    public static void Execute(List<EventDelegate> list) { foreach (var d in list.ToList()) d.Execute(); }
}

public class UIRect : MonoBehaviour
{
    public enum AnchorUpdate { OnEnable, OnUpdate, OnStart }
    public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;
    public float alpha = 1f;

    /// <summary>
    /// Both SetAnchor overloads and ResetAndUpdateAnchors do nothing here; in NGUI they tie the
    /// rect's edges to the target and recompute its placement.
    /// </summary>
    public void SetAnchor(Transform target) { }
    public void SetAnchor(GameObject target, int left = 0, int bottom = 0, int right = 0, int top = 0) { }
    public void ResetAndUpdateAnchors() { }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
    public int depth, width = 100, height = 100;
    public Color color = Color.white;
    public Pivot pivot = Pivot.Center;
    /// <summary>
    /// Does nothing in this stub; NGUI resizes the widget to its content's pixel size.
    /// </summary>
    public void MakePixelPerfect() { }
}

public class UIPanel : UIRect
{
    public int depth;
    public Vector4 baseClipRegion;
}

public class UIAtlas : MonoBehaviour { }

public class UIRoot : MonoBehaviour { public int manualWidth = 720, manualHeight = 1280; }

public class UILabel : UIWidget
{
    public string text = "";
    public Color effectColor = Color.black;
}

public class UISpriteData { public string name; public int width, height; }

public class UISprite : UIWidget
{
    public string spriteName = "";
    /// <summary>
    /// Always returns data with only the name set and width and height 0; NGUI looks the sprite up
    /// in the atlas and can give null.
    /// </summary>
    public UISpriteData GetAtlasSprite() { return new UISpriteData { name = spriteName }; }
}

public class UITexture : UIWidget { public Texture mainTexture; }

public class UIProgressBar : MonoBehaviour
{
    float current;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public int numberOfSteps;

    // Clamped to 0..1 (snapped to steps when there are any); onChange runs when it changes.
    public float value
    {
        get { return current; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (numberOfSteps > 1) v = Mathf.RoundToInt(v * (numberOfSteps - 1)) / (float)(numberOfSteps - 1);
            if (v == current) return;
            current = v;
            EventDelegate.Execute(onChange);
        }
    }
}

public class UISlider : UIProgressBar
{
    public event Action<bool> OnThumbPress;
    public void Press(bool pressed) { OnThumbPress?.Invoke(pressed); }
}

public class UIInput : MonoBehaviour
{
    public UILabel label;
    public string value = "";
}

public class UIPopupList : MonoBehaviour
{
    public List<string> items = new List<string>();
    public bool isAnimated = true;
    public string value;
    public void AddItem(string text) { items.Add(text); }
    public void Clear() { items.Clear(); }
}

public class UIGrid : MonoBehaviour
{
    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }
    public Sorting sorting = Sorting.None;
    public Comparison<Transform> onCustomSort;
    public float cellWidth = 200f, cellHeight = 200f;
    public bool hideInactive;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;

    public List<Transform> GetChildList()
    {
        var list = transform.Cast<Transform>().Where(t => !hideInactive || t.gameObject.activeSelf).ToList();
        if (sorting == Sorting.Alphabetic) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        else if (sorting == Sorting.Custom && onCustomSort != null) list.Sort(onCustomSort);
        return list;
    }

    // Lays the children out in one column, in sorted order.
    public void Reposition()
    {
        var list = GetChildList();
        for (int i = 0; i < list.Count; i++) list[i].localPosition = new Vector3(0, -i * cellHeight, 0);
    }
}

public class UITable : MonoBehaviour
{
    /// <summary>
    /// Does nothing in this stub; NGUI lays the children out in rows and columns.
    /// </summary>
    public void Reposition() { }
}

public class UIScrollView : MonoBehaviour
{
    public bool disableInput, smoothDragStart;
    public float momentumAmount;
    public UIProgressBar horizontalScrollBar, verticalScrollBar;
    public event Action onStoppedMoving;
    public UIPanel panel { get { return GetComponent<UIPanel>(); } }

    // Let go: a page centering on this object recenters, then the view stops.
    public void Press(bool pressed)
    {
        if (pressed) return;
        if (gameObject.components.OfType<UICenterOnChild>().FirstOrDefault() is UICenterOnChild center) center.Recenter();
        onStoppedMoving?.Invoke();
    }
    public void Drag() { }
    public void ResetLastPosition() { }
    public void ResetPosition() { transform.localPosition = Vector3.zero; }
    public void MoveRelative(Vector3 relative) { transform.localPosition = transform.localPosition + relative; }
}

public class UIDragScrollView : MonoBehaviour { }

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);
    public OnCenterCallback onCenter;
    public event Action onFinished;
    public float nextPageThreshold, springStrength;

    GameObject centered;

    // The page next to the centered one when the touch moved farther than nextPageThreshold (left: next), else the same page.
    // Pages are the children that are UI rects (screens, widgets), in their order.
    public void Recenter()
    {
        var pages = transform.Cast<Transform>().Where(t => t.gameObject.activeSelf && t.gameObject.components.OfType<UIRect>().Any()).ToList();
        if (pages.Count == 0) return;
        int index = Math.Max(0, pages.FindIndex(t => t.gameObject == centered));
        float delta = UICamera.currentTouch.totalDelta.x;
        if (delta < -nextPageThreshold) index++;
        else if (delta > nextPageThreshold) index--;
        CenterOn(pages[Math.Min(Math.Max(index, 0), pages.Count - 1)]);
    }

    public void CenterOn(Transform target)
    {
        centered = target.gameObject;
        onCenter?.Invoke(target.gameObject);
        onFinished?.Invoke();
    }
}

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch { public Vector2 totalDelta; }
    /// <summary>
    /// NGUI's current is the camera handling the event in progress and may be null; this stub finds
    /// any UICamera or creates one.
    /// </summary>
    public static UICamera current { get { return UnityEngine.Object.FindObjectOfType<UICamera>() ?? new GameObject("UICamera").AddComponent<UICamera>(); } }
    public static MouseOrTouch currentTouch = new MouseOrTouch();
    public void ProcessTouches() { }
    public void UnProcessTouches() { }
}

public static class NGUITools
{
    public static bool specialAspect { get { return false; } }
    public static Vector2 ScreenCap { get { return Vector2.zero; } }

    public static GameObject AddChild(GameObject parent)
    {
        var go = new GameObject("GameObject");
        // Unlike NGUI, the child does not take the parent's layer.
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        return prefab == null ? AddChild(parent) : UnityEngine.Object.Instantiate(prefab, parent.transform);
    }

    public static void SetActive(GameObject go, bool state) { go.SetActive(state); }
    public static void Destroy(UnityEngine.Object obj) { UnityEngine.Object.Destroy(obj); }
}
