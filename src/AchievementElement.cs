/*
 * Shows one quest row in a looping list. UpdateData receives a UserQuestDTO, looks up the quest
 * definition and an optional grid entry by StorageQuestId, then switches the row between
 * in-progress, claimable and rewarded layouts. InitRewards fills the reward labels and schedules a
 * delayed table reposition. Init must run before TryClaim so the claim callback is set, and
 * TryClaim opens a popper only for a Complete quest. The claimable layout raises child widget
 * depths by 2 and remembers them in raisedWidgets, which the next UpdateData lowers again, so each
 * raise is undone once when the row is reused.
 */
using UnityEngine;
using System.Linq;
using System;

using Common.Models.StorageModels.GridStorageItems;
using Common.Operations.DataTransferObjects;
using Debug = Common.Debug.Debug;

public class AchievementElement : LoopBaseItem {
    #region Inspector Variables
    [SerializeField]
    private GameObject popperPrefab;
    [SerializeField]
    private GameObject progressBarPrefab;
    [SerializeField]
    private GameObject barAnchor;

    [SerializeField]
    private UISprite background;
    [SerializeField]
    private UISprite calendar;
    [SerializeField]
    protected UILabel titleLabel;
    [SerializeField]
    protected UILabel descriptionLabel;
    [SerializeField]
    private UILabel progressLabel;
    [SerializeField]
    private UILabel dateLabel;

    [SerializeField]
    protected GameObject rewardsGroup;
    [SerializeField]
    private GameObject completedGroup;
    [SerializeField]
    private GameObject claimableGroup;

    [SerializeField]
    protected UILabel cashRewardLabel;
    [SerializeField]
    protected UILabel prestigeRewardLabel;
    [SerializeField]
    protected UILabel creditsRewardLabel;
    [SerializeField]
    protected UILabel itemRewardLabel;
    [SerializeField]
    protected UILabel staffRewardLabel;

    [SerializeField]
    private AnimatedButton navigateButton;
    [SerializeField]
    private UITable table;
    #endregion

    #region Control Variables
    /// <summary>
    /// Created on the first UpdateData that finds a quest definition, then reused for every later
    /// update of this row.
    /// </summary>
    private SkillsProgressBar progressBar;
    /// <summary>
    /// Foreground colour read from the newly created bar. It is restored for in-progress rows
    /// because the claimable case overwrites it.
    /// </summary>
    private Color progressBarColor;
    /// <summary>
    /// Widgets whose depth was raised by 2 for a claimable row, or null when nothing is raised. It
    /// holds the array taken at raise time, so widgets added afterwards are not lowered.
    /// </summary>
    private UIWidget[] raisedWidgets;
    /// <summary>
    /// Set only through Init and handed to the popper in TryClaim, so it stays null if Init is
    /// never called.
    /// </summary>
    private Action<ClaimableAchievementElement> achievementClaimCallback;
    #endregion

    #region Properties
    /// <summary>
    /// Set by UpdateData. TryClaim and ActivateNavigation read it, so they need UpdateData to have
    /// run first.
    /// </summary>
    public UserQuestDTO questData { get; protected set; }
    #endregion

    #region Methods
    public void Init(Action<ClaimableAchievementElement> achievementClaimCallback) {
        this.achievementClaimCallback = achievementClaimCallback;
    }

    /// <summary>
    /// Restarts the fade-in tween on every update and casts the payload to UserQuestDTO, so any
    /// other type throws InvalidCastException. If no quest definition is found, it returns after
    /// storing questData, leaving the previous labels and layout on screen.
    /// </summary>
    public override void UpdateData(object updateData) {
        GetComponent<TweenAlpha>().ResetToBeginning();
        GetComponent<TweenAlpha>().PlayForward();

        questData = (UserQuestDTO)updateData;

        // Load Quest from new system
        Common.Models.StorageModels.GridStorageItems.IQuest quest = Common.Helpers.QuestHelper.GetQuest(questData.StorageQuestId);
        // Grid entry for the same id, used here only to decide whether the navigate button
        // appears. It is null when the grid has no such key.
        QuestGRSI overrideQuest = null;
        QuestGSI questGrid = Zadzen.Storage.Storage.GetGrid<QuestGSI>();
        if (questGrid.Keys.Contains(questData.StorageQuestId)) {
            overrideQuest = questGrid.Get(questData.StorageQuestId);
        }

        if (quest == null) {
            return;
        }

        // Everyone wants to look fancy
        if (quest.Type == Common.Enums.QuestType.Daily) {
            calendar.enabled = true;
            background.spriteName = "semiRoundPanelBlueGray";
        }
        else {
            calendar.enabled = false;
            background.spriteName = "roundedPanelBrown";
        }

        // The bar is instantiated under barAnchor once per element and sized to 419 by 42.
        if (progressBar == null) {
            progressBar = NGUITools.AddChild(barAnchor, progressBarPrefab).GetComponent<SkillsProgressBar>();
            progressBar.SetCustomSize(419, 42);
            progressBarColor = progressBar.GetForeground().color;
        }

        // Fill texts
        titleLabel.text = quest.Name;
        descriptionLabel.text = quest.Description;

        // Depths raised for a claimable quest go back first
        if (raisedWidgets != null) {
            // Lowering before the switch matters: a recycled row that was Complete and gets
            // Complete again would otherwise end up raised by 4.
            foreach (UIWidget widget in raisedWidgets) {
                widget.depth -= 2;
            }
            raisedWidgets = null;
        }

        // Fill rewards
        completedGroup.SetActive(false);
        navigateButton.gameObject.SetActive(false);
        switch (questData.QuestStatus) {
            case (byte)Common.Enums.QuestStatus.InProgress: // Pending
                // The 1f forces float division: Progress 3 with ActionCount 10 gives 0.3, and the
                // label reads 3/10. An ActionCount of 0 yields Infinity or NaN under float rules.
                progressBar.value = 1f * questData.Progress / quest.ActionCount;
                progressLabel.text = questData.Progress + "/" + quest.ActionCount;
                progressBar.GetForeground().color = progressBarColor;

                InitRewards(quest.Reward);

                rewardsGroup.SetActive(true);
                completedGroup.SetActive(false);
                claimableGroup.SetActive(false);

                // EnableStuff
                progressBar.gameObject.SetActive(true);
                progressLabel.gameObject.SetActive(true);

                // Check navigation
                if (overrideQuest != null && overrideQuest.Type != Common.Enums.QuestType.Achivement) {
                    QuestActionGSI actionGrid = Zadzen.Storage.Storage.GetGrid<QuestActionGSI>();
                    if (actionGrid.Keys.Contains(overrideQuest.Action)) {
                        QuestActionGRSI action = actionGrid.Get(overrideQuest.Action);
                        if (action.NavigationId != 0) {
                            navigateButton.gameObject.SetActive(true);
                        }
                    }
                }
                break;

            // completedGroup was already hidden above. This case hides rewards, shows the claim
            // group, fills the bar and recolours its foreground.
            case (byte)Common.Enums.QuestStatus.Complete: // Claimable
                progressBar.value = 1f;
                progressLabel.text = I2.Loc.ScriptLocalization.Game_Common.completed + "!";

                rewardsGroup.SetActive(false);
                claimableGroup.SetActive(true);
                progressBar.GetForeground().color = new Color32(5, 254, 58, 255);

                // Enable stuff
                progressBar.gameObject.SetActive(true);
                progressLabel.gameObject.SetActive(true);

                // Get and increment depth
                UIWidget[] widgetList = GetComponentsInChildren<UIWidget>();
                foreach (UIWidget widget in widgetList) {
                    widget.depth += 2;
                }
                raisedWidgets = widgetList;
                break;

            case (byte)Common.Enums.QuestStatus.Rewarded: // Done
                completedGroup.SetActive(true);
                claimableGroup.SetActive(false);
                // CompletedAt is converted as seconds and shown with ToShortDateString, which
                // follows the current culture.
                dateLabel.text = Zadzen.Common.CustomDate.DateTimeFromSeconds(questData.CompletedAt).ToShortDateString();

                rewardsGroup.SetActive(false);

                // Disable stuff
                progressBar.gameObject.SetActive(false);
                progressLabel.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Hides the cash, credits and prestige containers (the labels' parents), then shows each one
    /// only for a matching reward with a non-zero count. Other item ids are ignored, and the item
    /// and staff labels are not touched here. If an id appears twice, the last entry wins. A null
    /// array throws in the foreach.
    /// </summary>
    protected void InitRewards(Common.Types.ItemIdCount[] rewards) {
        cashRewardLabel.transform.parent.gameObject.SetActive(false);
        creditsRewardLabel.transform.parent.gameObject.SetActive(false);
        prestigeRewardLabel.transform.parent.gameObject.SetActive(false);
        foreach (Common.Types.ItemIdCount reward in rewards) {
            switch (reward.ItemId) {
                case (int)Common.Enums.ItemType.Money:
                    cashRewardLabel.text = reward.Count.ToString();
                    cashRewardLabel.transform.parent.gameObject.SetActive(reward.Count != 0);
                    break;
                case (int)Common.Enums.ItemType.PVPCredit:
                    creditsRewardLabel.text = reward.Count.ToString();
                    creditsRewardLabel.transform.parent.gameObject.SetActive(reward.Count != 0);
                    break;
                case (int)Common.Enums.ItemType.Prestige:
                    prestigeRewardLabel.text = reward.Count.ToString();
                    prestigeRewardLabel.transform.parent.gameObject.SetActive(reward.Count != 0);
                    break;
                default:
                    break;
            }
        }

        // Invoke calls RepositionTable by name after 0.1 s, so the method name must stay in step
        // with this string.
        if (table != null) {
            Invoke("RepositionTable", 0.1f);
        }
    }

    private void RepositionTable() {
        table.Reposition();
    }

    /// <summary>
    /// A status other than Complete shows the localized cannot-claim message. The popper is
    /// parented under the screens manager's UI root, not under this row.
    /// </summary>
    public void TryClaim() {
        if (questData.QuestStatus == (byte)Common.Enums.QuestStatus.Complete) {
            AchievementPopper popper = NGUITools.AddChild(ScreensManager.Instance.UIRoot, popperPrefab).GetComponent<AchievementPopper>();
            popper.PopAchievement(questData, achievementClaimCallback);
        }
        else {
            PopupSystem.Instance.ShowMessagePopup(I2.Loc.ScriptLocalization.Screens_Popup.reward_cantClaim);
        }
    }

    /// <summary>
    /// Takes NavigationValues and Action from the quest grid entry, not from the quest definition,
    /// and passes an empty values array on as null. It returns without navigating when either grid
    /// lacks the key. After queuing the navigation it opens the main screen.
    /// </summary>
    public void ActivateNavigation() {
        QuestGSI questGrid = Zadzen.Storage.Storage.GetGrid<QuestGSI>();
        if (!questGrid.Keys.Contains(questData.StorageQuestId)) {
            return;
        }

        QuestGRSI quest = questGrid.Get(questData.StorageQuestId);
        short[] navigationValues = quest.NavigationValues;
        if (navigationValues != null && navigationValues.Length == 0) {
            navigationValues = null;
        }

        Common.Enums.QuestAction action = quest.Action;

        QuestActionGSI actionGrid = Zadzen.Storage.Storage.GetGrid<QuestActionGSI>();
        if (!actionGrid.Keys.Contains(quest.Action)) {
            return;
        }

        QuestActionGRSI actionData = actionGrid.Get(quest.Action);
        short navigationID = actionData.NavigationId;

        NavigationQuestsManager.Instance.ActivateQuestNavigation(navigationID, action, navigationValues);
        ScreensManager.Instance.OpenMainScreen();
    }
    #endregion
}
