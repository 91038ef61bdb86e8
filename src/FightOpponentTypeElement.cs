/*
 * One selectable opponent-type card. Init fills its icon, title, reward and cost from
 * FightTypeSelectData and keeps the chosen fighter and a click callback. On click the card passes
 * itself, so the handler can read FightOpponentType and SelectedFighter from it.
 */
using Common.Operations;
using Common.Operations.DataTransferObjects;

using UnityEngine;

public class FightOpponentTypeElement : MonoBehaviour
{
    [SerializeField]
    private UISprite iconSprite;
    [SerializeField]
    private UILabel titleLabel;
    [SerializeField]
    private UILabel goldReward;
    [SerializeField]
    private UILabel tokenReward;
    [SerializeField]
    private UILabel cost;
    [SerializeField]
    private UISprite rewardSprite;
    [SerializeField]
    private UISprite costSprite;
    [SerializeField]
    private UIWidget mainWidget;

    private System.Action<FightOpponentTypeElement> onClickAction;

    public FightOpponentType FightOpponentType { get; private set; }
    public Assets.Scripts.User.FighterInfo SelectedFighter{ get; private set; }

    /// <summary>
    /// The sprite name must exist in the icon's atlas; MakePixelPerfect then sizes the widget to
    /// that sprite.
    /// </summary>
    public void Init(FightTypeSelectData data, Assets.Scripts.User.FighterInfo selectedFighter, System.Action<FightOpponentTypeElement> clickAction)
    {
        SelectedFighter = selectedFighter;

        FightOpponentType = data.fightOpponentType;

        iconSprite.spriteName = data.textureResourceName;
        iconSprite.MakePixelPerfect();
 
        onClickAction = clickAction;

        titleLabel.color = data.titleColor;
        titleLabel.text = data.titleText;
        goldReward.text = data.reward.ToString();
        cost.text = data.cost.ToString(); 
    }

    /// <summary>
    /// The two sprites are optional and checked for null; the reward and cost labels must be
    /// assigned.
    /// </summary>
    public void HideCosts()
    {
        if(rewardSprite != null)
            rewardSprite.gameObject.SetActive(false);

        if (costSprite != null)
            costSprite.gameObject.SetActive(false);

        goldReward.gameObject.SetActive(false);
        cost.gameObject.SetActive(false);
    }

    /// <summary>
    /// Does nothing if Init was never given a callback.
    /// </summary>
    public void OnButtonClicked()
    {
        if(onClickAction != null)
            onClickAction(this);
    }
}
