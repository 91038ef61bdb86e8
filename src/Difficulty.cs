using System;
using System.Linq;
using Common.Models.StorageModels.GridStorageItems;
using UnityEngine;

// A fight difficulty to pick (QuickFightGSI row): its reward for a win; locked ones can't be picked.
public class Difficulty : MonoBehaviour
{
    [SerializeField] private UILabel titleLabel;
    [SerializeField] private UILabel rewardLabel;
    [SerializeField] private GameObject rewardSection;
    [SerializeField] private GameObject lockedSection;

    private Action<Difficulty> onClick;

    public byte difficultyId { get; private set; }
    public bool Unlocked { get; private set; }

    public void Init(QuickFightGRSI data, byte id, Action<Difficulty> onClickAction, bool unlocked)
    {
        difficultyId = id;
        onClick = onClickAction;
        Unlocked = unlocked;
        titleLabel.text = ((Common.Enums.FightDifficultyType)id).ToString();
        rewardLabel.text = string.Join(" ", data.Reward.Select(r => r.Count + "x" + r.ItemId));
        lockedSection.SetActive(!unlocked);
    }

    public void HideCosts()
    {
        rewardSection.SetActive(false);
    }

    // The tutorial's pick: this difficulty alone answers, with the tutorial's action.
    public void ActivateTutorialPart(Action<Difficulty> tutorialAction)
    {
        onClick = tutorialAction;
        Unlocked = true;
    }

    public void OnClick()
    {
        if (Unlocked && onClick != null)
        {
            onClick(this);
        }
    }
}
