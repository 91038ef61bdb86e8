using UnityEngine;
using Zadzen.Logger;

/// <summary>
/// Class to house variable that can be shared between screens that can be swiped from right to left in the game.
/// </summary>
public class SwipingMMAScreen : MMAScreen
{
    /// <summary>
    /// This panel is continously changed and animated and because of that it started to show through components.
    /// The child components don't show through it, only the panel itself.
    /// </summary>
    [SerializeField]
    protected UIWidget topPanel;
    /// <summary>
    /// Set by CullShow and cleared by CullHide, so topPanel is made invisible only on the first
    /// CullShow after a hide.
    /// </summary>
    private bool centered;
    public bool swiping;
    
    public override void CullShow()
    {
        swiping = true;
        if (!centered && topPanel != null)topPanel.alpha = 0;//only the panel should be invisible so other components can still be animated
        centered = true;
        base.CullShow();
    }

    public override void CullHide()
    {
        base.CullHide();
        centered = false;
    }

    public override void SlideDone()
    {
        base.SlideDone();
        swiping = false;
    }

    public override void ReturnTo(bool shouldAnimate = true)
    {
        base.ReturnTo(shouldAnimate);
    }

    /// <summary>
    /// Runs every frame, so the zero alpha from CullShow lasts at most until the next LateUpdate.
    /// </summary>
    private void LateUpdate()
    {
        if (topPanel != null)
        {
            topPanel.transform.localPosition = Vector3.zero;
            topPanel.alpha = 1;
        }
    }
}
