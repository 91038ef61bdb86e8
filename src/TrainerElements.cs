/*
 * Shows one trainer in a recycled list: name, discipline, gold and token price, tier stars, and
 * one stat row per relevant skill paired with the compared fighter's points for that skill. Init
 * must run first, because it creates skillStats and saves the discipline color that SetNormalState
 * restores. UpdateData loads the trainer from storage by id and calls DisplaySkillPoints. That
 * method rebuilds the stat rows only when the trainer id changed or no rows exist, and otherwise
 * updates them in place. UpdateFighterToCompare reruns it for a new fighter.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.User;
using Common.Models.StorageModels.GridStorageItems;
using Common.Operations.DataTransferObjects;
using Common.Operations.DataTransferObjects.RequestAndResponse;
using Zadzen.Storage;
using Storage = Zadzen.Storage;
using UnityEngine;

public class TrainerElements : LoopBaseItem
{

    #region Serialized Fields

    [SerializeField] private UILabel trainerName;
    [SerializeField] private UILabel discipline;
    [SerializeField] private UILabel trainingCost;
    [SerializeField] private UILabel tokenCost;
    [SerializeField] private UISprite background;
    [SerializeField] private TrainerStatItem statPrefab;
    [SerializeField] private UIGrid grid;

    [SerializeField] private UIElements.Skills uiDataTrainer = new UIElements.Skills();

    [SerializeField] private GameObject TierStarsAnchor;

    #endregion

    /// <summary>
    /// Set by UpdateData when the shown trainer id changes; it tells DisplaySkillPoints to destroy
    /// and recreate the stat rows instead of updating them.
    /// </summary>
    private bool skillsNeedRefreshing = true;

    public FighterInfo compareFighter;

    private Action<short> OnTrainerClickAction;

    public List<TrainerStatItem> skillStats;

    private short trainerId;

    private bool owned;

    /// <summary>
    /// Total points of the relevant skills from the last DisplaySkillPoints run, shown in
    /// TotalSkillPointsLabel.
    /// </summary>
    private int skillSum;

    private Color normalDisciplineColor;

    public short TrainerId
    {
        get
        {
            return this.trainerId;
        }
    }

    private TierStars tierStars;

    public TutorialHighlight highlighting;

    public void Init(Action<short> OnClickAction, FighterInfo compareFighter, bool _owned)
    {
        owned = _owned;
        OnTrainerClickAction = OnClickAction;
        this.compareFighter = compareFighter;
        skillStats = new List<TrainerStatItem>();
        normalDisciplineColor = discipline.color;
    }
    public void UpdateFighterToCompare(FighterInfo compareFighter)
    {
        // The same reference means nothing to redo; otherwise the rows are refreshed for the
        // stored trainerId.
        if(compareFighter == this.compareFighter) return;
        this.compareFighter = compareFighter;
        DisplaySkillPoints(Storage.Storage.GetGrid<TrainerGSI>().Get(trainerId), compareFighter);
    }

    private void DisplaySkillPoints(TrainerGRSI trainer, FighterInfo compareFighter)
    {
        // Creation is also forced when no rows exist. For example, the first UpdateData with
        // trainer id 0 leaves skillsNeedRefreshing false, because the id equals the default, but
        // rows are still built.
        bool createNew = skillsNeedRefreshing || skillStats.Count == 0;
        if (createNew) ClearPrevious();
        skillsNeedRefreshing = false;
        TrainerStatItem statItem = null;
        var samples = new List<FighterSkillDTO>();
        if (compareFighter != null)
        {
            foreach (FighterSkillDTO fighterSkill in compareFighter.Skills)
            {
                samples.Add(fighterSkill);
            }
        }
        skillSum = 0;
        foreach (KeyValuePair<byte, short> stat in trainer.TrainingSkillIdPoint)
        {
            // Skipped skills neither count toward skillSum nor get a row.
            if(!RelevantSkill(trainer.IsCoach(),stat.Key))
                continue;
            skillSum += stat.Value;
            FighterSkillDTO sample = samples.Find(o => o.SkillId == stat.Key);

            statItem = GetOrCreateStatItem(createNew, stat.Key);
            if(createNew)
                statItem.Init(stat.Key, stat.Value, sample == null ? -1 : sample.SkillPoints);
            else if(statItem != null)
                statItem.SetValues(stat.Value, sample == null ? -1 : sample.SkillPoints);
        }
        grid.enabled = true;
    }

    private void ClearPrevious()
    {
        if(skillStats != null)
        {
            foreach(var stat in skillStats)
            {
                UnityEngine.Object.Destroy(stat.gameObject);
            }
            skillStats.Clear();
        }
    }

    public void SetFreeState()
    {
        background.spriteName = "whiteButton";
        trainerName.color = Color.black;
        discipline.color = UIstandardColors.DarkGray();
        foreach(var x in grid.GetComponentsInChildren<UILabel>())
        {
            x.color = Color.black;
        }
        foreach(var stat in skillStats)
        {
            stat.Value.color = Color.white;
        }
    }

    public void SetNormalState()
    {
        background.spriteName = "nameBarBG_rounded";
        trainerName.color = Color.white;
        discipline.color = normalDisciplineColor;
        foreach(var x in grid.GetComponentsInChildren<UILabel>())
        {
            x.color = Color.white;
        }
    }

    private TrainerStatItem GetOrCreateStatItem(bool createNew, byte skill)
    {
        TrainerStatItem statItem = null;
        if (createNew)
        {
            statItem = NGUITools.AddChild(grid.gameObject, statPrefab.gameObject).GetComponent<TrainerStatItem>();
            skillStats.Add(statItem);
        }
        else
        {
            // In update mode rows are matched by SkillID, so a skill without an existing row gets
            // null and the caller skips it.
            statItem = skillStats.Find(x => x.SkillID == skill);
        }
        return statItem;
    }

    private bool RelevantSkill(bool isCoach, byte skillID)
    {
        var skill = Storage.Storage.GetGrid<SkillGSI>().Get(skillID);
        // The flag is true for Types 0 or any value from 8 to 15, since shifting right by 3 gives
        // 1. For example, Types 9 gives true, while Types 16 shifts to 2 and gives false. The
        // skill is kept when the flag differs from isCoach.
        bool skillIsForAll = skill.Types == 0 || ((skill.Types >> 3) == 1);
        return !(skillIsForAll==isCoach);
    }

    public void OnItemClicked()
    {
        if (OnTrainerClickAction != null)
        {
            OnTrainerClickAction(trainerId);
        }
    }

    private TutorialHighlight Highlighting
    {
        // Created on first use and cached in the public field.
        get { return highlighting ?? (highlighting = ScreenElementsHelper.GetWidgetHighlight(GetComponent<UIWidget>(), -50, -23)); }
    }

    public override void UpdateData(object updateData)
    {
        ShopTrainerElementData data = (ShopTrainerElementData)updateData;

        // Recycled items get new data without Init, so a changed id is what tells the rows to
        // rebuild.
        skillsNeedRefreshing = !(trainerId == data.TrainerID);
        trainerId = data.TrainerID;
        TrainerGRSI trainer = Storage.Storage.GetGrid<TrainerGSI>().Get(trainerId);
        trainerName.text = trainer.Name.ToUpper();
        discipline.text = Storage.Storage.GetGrid<DisciplineGSI>().Get(trainer.DisciplineId).Name;

        if(!owned)
        {
            trainingCost.text = trainer.GetGold(trainer.Price).ToString();
            tokenCost.text = trainer.GetTokens(trainer.Price).ToString();
            // The token price block hides when the price text is 0.
            tokenCost.transform.parent.gameObject.SetActive(!tokenCost.text.Equals("0"));
            // The gold block hides for a free item in navigation mode or when the price text is
            // empty; owned trainers hide both blocks.
            if( (data.ShowNavigation && data.IsFree) || trainingCost.text.Equals(string.Empty)) trainingCost.transform.parent.gameObject.SetActive(false);
            else trainingCost.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            trainingCost.transform.parent.gameObject.SetActive(false);
            tokenCost.transform.parent.gameObject.SetActive(false);
        }

        DisplaySkillPoints(trainer, compareFighter);

        if (data.ShowNavigation )
        {
            Highlighting.gameObject.SetActive(true);
            if(data.IsFree)
            {
                trainingCost.text = I2.Loc.ScriptLocalization.Game_Common.Free;
                SetFreeState();
            }

        }
        else if (highlighting != null)
        {
            highlighting.gameObject.SetActive(false);
        }

        uiDataTrainer.TotalSkillPointsLabel.text = skillSum.ToString();

        // Stars are created once and reused through Set afterwards.
        if(tierStars == null)
        {
            tierStars = ScreenElementsHelper.GetStarsObject(trainer.Tier, TierStarsAnchor);
        }
        else
        {
            tierStars.Set(trainer.Tier, false);
        }
    }
}
