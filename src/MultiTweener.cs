using UnityEngine;

/// <summary>
/// Plays all the tweens of its object and children together, forward or back.
/// </summary>
public class MultiTweener : MonoBehaviour
{
    public void TweenAll()
    {
        TweenAllForward();
    }

    public void TweenAllForward()
    {
        foreach (UITweener tween in GetComponentsInChildren<UITweener>(true))
        {
            tween.PlayForward();
        }
    }

    public void TweenAllReverse()
    {
        foreach (UITweener tween in GetComponentsInChildren<UITweener>(true))
        {
            tween.PlayReverse();
        }
    }
}
