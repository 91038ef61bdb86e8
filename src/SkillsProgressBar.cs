using UnityEngine;

// A progress bar of skill points (a fighter's points towards the next level).
public class SkillsProgressBar : MonoBehaviour
{
    [SerializeField] private UIProgressBar bar;
    [SerializeField] private UIWidget foreground;
    [SerializeField] private UIWidget background;

    public float value
    {
        get { return bar.value; }
        set { bar.value = value; }
    }

    public UIWidget GetForeground()
    {
        return foreground;
    }

    public void SetCustomSize(int width, int height)
    {
        foreground.width = background.width = width;
        foreground.height = background.height = height;
    }
}
