/*
 * Each setter fills its own part of the result screen, so callers set the parts they need in any
 * order. OnButton runs the stored ButtonAction when one has been set.
 */
using UnityEngine;

// The fight's result: win or loss, the judges' scores, how it was won, the new record, the rewards and trophies.
public class FightArenaResult : MMAScreen
{
    public UILabel FighterName;
    public UILabel Score;
    public UILabel ResultCondition;

    [SerializeField] private UILabel resultLabel;
    [SerializeField] private UILabel recordLabel;
    [SerializeField] private UILabel pointsLabel;
    [SerializeField] private UILabel goldLabel;
    [SerializeField] private UILabel tokensLabel;
    [SerializeField] private UILabel trophiesLabel;
    [SerializeField] private GameObject trophiesSection;

    private ButtonAction buttonAction;

    public void SetResult(bool isWinner, int loserHealth)
    {
        resultLabel.text = isWinner ? "WIN" : "LOSS";
    }

    // wins, losses, draws
    public void UpdateRecord(string[] record)
    {
        // Joined with dashes: {"10", "2", "1"} gives 10-2-1.
        recordLabel.text = string.Join("-", record);
    }

    public void CampaignRecord(bool win)
    {
        // Writes the same label as UpdateRecord, so whichever runs last is shown.
        recordLabel.text = win ? "CAMPAIGN WIN" : "CAMPAIGN LOSS";
    }

    public void SetButtonAction(ButtonAction action)
    {
        buttonAction = action;
    }

    public void InputReward(int points, int gold, int tokens, int trophies, bool win, bool showTrophies)
    {
        pointsLabel.text = points.ToString();
        goldLabel.text = gold.ToString();
        tokensLabel.text = tokens.ToString();
        // Only positive counts get a plus: 3 gives +3, 0 gives 0, -2 gives -2.
        trophiesLabel.text = (trophies > 0 ? "+" : string.Empty) + trophies;
        trophiesSection.SetActive(showTrophies);
    }

    public void OnButton()
    {
        if (buttonAction != null)
        {
            buttonAction();
        }
    }
}
