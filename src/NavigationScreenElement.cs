/*
 * Marks a scene object with the screen it leads to and an offset for drawing a highlight over it.
 * Both are set in the inspector, and the target can also be changed at runtime. A green-text GUI
 * style is created on first use and shared by every instance.
 */
using UnityEngine;
using I2.Loc;

public class NavigationScreenElement : MonoBehaviour
{
    [SerializeField]
    private MMAScreen_Type screenNavigateTo;

    [SerializeField]
    private Vector2 highlightOffset = Vector2.zero;

    private static GUIStyle style;
    public static GUIStyle Style
    {
        get
        {
            // Built on first access and reused afterwards by all instances, because the field is
            // static.
            if (style == null)
            {
                style = new GUIStyle();
                Color color = Color.green;
                style.normal.textColor = color;
            }
            return style;
        }
    }

    public MMAScreen_Type ScreenNavigateTo
    {
        get { return screenNavigateTo; }
    }

    public Vector2 HighlightOffset
    {
        get { return highlightOffset; }
    }

    public void SetScreenNavigateTo(MMAScreen_Type screen)
    {
        screenNavigateTo = screen;
    }
}
