/*
 * Drives the visuals of one bracket match with a top and a bottom fighter: portraits, names,
 * glows, streak tweens, crosses and a shading tween. SetupDisplay tints the loser once a winner is
 * known. FighterClicked highlights one side and dims the other, and DeselectBracket reverses the
 * shade and main scale tweens. The portraits' parent objects must carry a TweenScale and a
 * DepthBatcher, and a UITexture for the loser tint.
 */
using UnityEngine;
using I2.Loc;

public class TournamentModule_Visuals : MonoBehaviour {
    #region Inspector Variables
    [SerializeField]
    protected UITexture topPortrait;
    [SerializeField]
    protected UITexture botPortrait;

    [SerializeField]
    private GameObject topCross;
    [SerializeField]
    private GameObject botCross;

    [SerializeField]
    protected UILabel topName;
    [SerializeField]
    protected UILabel botName;

    [SerializeField]
    private GameObject topGlow;
    [SerializeField]
    private GameObject botGlow;

    [SerializeField]
    private MultiTweener topStreak;
    [SerializeField]
    private MultiTweener botStreak;

    [SerializeField]
    private TweenAlpha shadeTweener;

    [SerializeField]
    private DepthBatcher mainWidgetBatcher;
    [SerializeField]
    private TweenScale mainWidgetTweener;
    #endregion

    #region Control Variables

    // Probably not reusable
    private Color32 loserPortraitColor = new Color32(115, 115, 115, 255);
    /// <summary>
    /// Colour given to the name of any fighter that is not selected, both in FighterClicked and in
    /// DeselectBracket.
    /// </summary>
    private Color32 unselectedNameLabelColor = new Color32(182, 182, 182, 255);

    #endregion
    #region Public methods
    /// <summary>
    /// NOT_DECIDED plays streaks and whitens portraits only for the sides that are present. The
    /// decided states ignore both flags. Nothing here hides a cross or clears a loser tint, so a
    /// later NOT_DECIDED call keeps an earlier decided look.
    /// </summary>
    public void SetupDisplay(BracketModuleWinnerState winnerState, bool topPresent, bool botPresent) {
        switch (winnerState) {
            case BracketModuleWinnerState.NOT_DECIDED:
                if (topPresent) {
                    topStreak.TweenAllForward();
                    topPortrait.color = Color.white;
                }

                if (botPresent) {
                    botStreak.TweenAllForward();
                    botPortrait.color = Color.white;
                }
                break;
            case BracketModuleWinnerState.TOP_WINNER:
                botPortrait.color = loserPortraitColor;
                topPortrait.color = Color.white;

                // The loser's frame, which is the UITexture on the portrait's parent, is tinted as
                // well. The winner's frame keeps its colour.
                botPortrait.transform.parent.GetComponent<UITexture>().color = loserPortraitColor;

                botCross.SetActive(true);
                break;

            case BracketModuleWinnerState.BOT_WINNER:
                topPortrait.color = loserPortraitColor;
                botPortrait.color = Color.white;

                topPortrait.transform.parent.GetComponent<UITexture>().color = loserPortraitColor;

                topCross.SetActive(true);
                break;

        }
    }

    /// <summary>
    /// The chosen side is scaled up, moved up in depth and given the glow, while the other side is
    /// reset and moved down. Because both sides are set each time, switching between them leaves no
    /// leftover state.
    /// </summary>
    public void FighterClicked(bool topClicked) {
        shadeTweener.PlayForward();
        mainWidgetTweener.PlayForward();

        if (topClicked) {
            topPortrait.GetComponentInParent<TweenScale>().PlayForward();
            botPortrait.GetComponentInParent<TweenScale>().ResetToBeginning();

            topPortrait.GetComponentInParent<DepthBatcher>().MoveUp();
            botPortrait.GetComponentInParent<DepthBatcher>().MoveDown();

            topGlow.SetActive(true);
            botGlow.SetActive(false);

            topName.color = Color.white;
            botName.color = unselectedNameLabelColor;
        }
        else {
            botPortrait.GetComponentInParent<TweenScale>().PlayForward();
            topPortrait.GetComponentInParent<TweenScale>().ResetToBeginning();

            botPortrait.GetComponentInParent<DepthBatcher>().MoveUp();
            topPortrait.GetComponentInParent<DepthBatcher>().MoveDown();

            topGlow.SetActive(false);
            botGlow.SetActive(true);

            botName.color = Color.white;
            topName.color = unselectedNameLabelColor;
        }
    }

    /// <summary>
    /// Moves both sides down and resets both glows and name colours, whichever side was selected.
    /// </summary>
    public void DeselectBracket() {
        mainWidgetTweener.PlayReverse();

        botPortrait.GetComponentInParent<TweenScale>().ResetToBeginning();
        topPortrait.GetComponentInParent<TweenScale>().ResetToBeginning();

        botPortrait.GetComponentInParent<DepthBatcher>().MoveDown();
        topPortrait.GetComponentInParent<DepthBatcher>().MoveDown();

        shadeTweener.PlayReverse();

        topGlow.SetActive(false);
        botGlow.SetActive(false);

        topName.color = unselectedNameLabelColor;
        botName.color = unselectedNameLabelColor;
    }

    /// <summary>
    /// The name is passed through Util.GetShortenedName with a limit of 14, and the label is
    /// enabled in the same step.
    /// </summary>
    public void SetNameString(bool topString, string name) {
        if (topString) {
            topName.text = Util.GetShortenedName(name, 14);
            topName.enabled = true;
        }
        else {
            botName.text = Util.GetShortenedName(name, 14);
            botName.enabled = true;
        }
    }

    /// <summary>
    /// Only replaces the texture. Colour and frame tint stay as SetupDisplay left them.
    /// </summary>
    public void SetPortraitTexture(bool topTexture, Texture2D texture) {
        if (topTexture) {
            topPortrait.mainTexture = texture;
        }
        else {
            botPortrait.mainTexture = texture;
        }
    }
    #endregion
}
