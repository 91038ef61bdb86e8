/*
 * Fills one fighter row in a tournament list: the fighter's name, weight class and flag, plus the
 * tournament name, belt sprite, stage label and an action button. The button's text and color
 * depend on the fighter's tournament status. Init derives that status from the team DTO through
 * DecideStatus and applies it with SetTournamentStatus; a null DTO gives the NONE look, which
 * invites joining. Update counts secondsLeft down once a second and turns a countdown into LIVE
 * when under two minutes remain. A button press either toggles selection, when a tick callback was
 * given, or leads to leaving, claiming, joining or going live, depending on the current status.
 */
using System;
using System.Diagnostics;
using Zadzen.Common;
using Common.Models.StorageModels.GridStorageItems;
using Common.Operations.DataTransferObjects;
using Common.Operations.DataTransferObjects.RequestAndResponse;
using Common.Operations.DataTransferObjects.Tournament;
using CustomNetwork.Operations;
using Assets.Scripts.User;
using Common.Operations.RequestAndResponse;
using UnityEngine;
using Zadzen.Operations;
using Common.Operations.RequestAndResponse.Tournaments;
using Zadzen.Operations.CustomOperations;

public class TournamentFighterInformation : FighterInformationElements {

    /// <summary>
    /// Picks the action button's text and colors in ToggleActionString. LEAVE sets text only, and
    /// LIVE changes colors without changing the text.
    /// </summary>
    enum ActionMode
    {
        ADD, REMOVE, JOIN, LEAVE, LIVE, CLAIM
    }

    // Serialized
    [SerializeField]
    GameObject progressButton;
    [SerializeField]
    UILabel tierLabel;
    [SerializeField]
    GameObject eliminatedLabel;
    [SerializeField]
    GameObject winnerFX;
    [SerializeField]
    UISprite statusBG;

    [SerializeField]
    GameObject liveGlow;

    [SerializeField]
    UISprite joinButton;
    [SerializeField]
    UISprite lootIcon;

    [SerializeField]
    GameObject newNotifObject;

    [SerializeField]
    UILabel genderClass;
    [SerializeField]
    UILabel actionLabel;
    [SerializeField]
    UILabel tournamentName;

    [SerializeField]
    UISprite beltTexture;

    [SerializeField]
    UISprite elementBackground;

    Color32 winnerColor = new Color32(255, 208, 107, 255);
    Color32 eliminatedColor = new Color32(151, 151, 151, 255);
    Color32 darkTextColor = new Color32(59, 59, 59, 255);
    Color32 liveBtnColor = new Color32(199, 99, 99, 255);
    Color32 finalOutlineColor = new Color32(130, 107, 76, 255);
    Color32 newItemBgColor = new Color32(109, 109, 109, 255);
    TournamentStages tier;

    FighterTournamentStatus currentStatus;

    /// <summary>
    /// Threshold in seconds below which a stage counts as LIVE. It is used both by DecideStatus and
    /// by the countdown in Update.
    /// </summary>
    int secondsUntilLive = 120;
    /// <summary>
    /// Seconds until the tournament's next stage, set in Init and lowered by one per Update tick.
    /// </summary>
    public int secondsLeft;

    bool unseen;

    /// <summary>
    /// True while actionLabel shows the secondsLeft countdown. Update only refreshes the label and
    /// checks the LIVE threshold when it is set.
    /// </summary>
    bool timeLeftMode;

    public TournamentTeamDTO tournamentTeamDTO;

    Action<FighterInformationElements, bool> JoinOrLiveAction;

    float lastCheck;

    public void Init(FighterInfo fighter, Action<FighterInformationElements, bool> OnClickCallback, Action<FighterInformationElements, bool> OnTickCallback, Texture2D _icon, TournamentTeamDTO _tournamentTeamDTO, int _lastSeen)
    {
        tournamentTeamDTO = _tournamentTeamDTO;

        // The base Init gets no click callback. The click callback is kept in JoinOrLiveAction and
        // runs only from ActionButtonPressed.
        Init(fighter, null, OnTickCallback, _icon);
        JoinOrLiveAction = OnClickCallback;

        if(tournamentTeamDTO != null)
        {
            // Stage number counted from the end. With TotalStages 7, placement stage 1 gives 7 and
            // placement stage 7 gives 1; the result is cast straight to TournamentStages.
            tier = (TournamentStages)(tournamentTeamDTO.GetTournament().TotalStages+1-tournamentTeamDTO.TournamentPlacementStage);
            // GetValueOrDefault gives 0 when the tournament has no next stage time, so secondsLeft
            // becomes 0 minus the current time.
            secondsLeft = tournamentTeamDTO.GetTournament().NextStagePeriod.GetValueOrDefault() - CustomDate.Now;
            string tournamentNameText = Util.GetTournamentNameString((Common.Enums.TournamentTierType)tournamentTeamDTO.GetTournament().Tier);
            tournamentName.transform.GetChild(0).GetComponent<UILabel>().text = tournamentNameText;
            tournamentName.text = tournamentNameText;
            // The belt sprite index is the tier plus one, so tier 0 uses belt1_small. The sprite
            // is then sized to its atlas dimensions.
            beltTexture.spriteName = string.Format("belt{0}_small", tournamentTeamDTO.GetTournament().Tier+1);
            beltTexture.width = beltTexture.GetAtlasSprite().width;
            beltTexture.height = beltTexture.GetAtlasSprite().height;

            UnityEngine.Debug.Log(FighterBase.fighterSimpleDTO.Id.ToString());
            // A tournament changed after the last seen value marks the row as unseen, with a grey
            // highlighted background and the new badge.
            if(_lastSeen < tournamentTeamDTO.GetTournament().Changed)
            {
                unseen = true;
                elementBackground.spriteName = "whiteButton";
                elementBackground.color = newItemBgColor;
                newNotifObject.SetActive(true);
            }
            else
            {
                newNotifObject.SetActive(false);
            }
            SetTournamentStatus(DecideStatus(tournamentTeamDTO), tier);
        }
        else
        {
            SetTournamentStatus(FighterTournamentStatus.NONE, TournamentStages.R128);
            newNotifObject.SetActive(false);
        }
    }

    /// <summary>
    /// Rows are selectable only when a tick callback was passed. The status widget is initialised
    /// and then forced to refresh at once through UpdateReason.
    /// </summary>
    protected override void UpdateInformation(FighterInfo fighter){
        FighterInfoDTO fighterInfo = fighter.fighterSimpleDTO.FighterInfo();
        NameLabel.text = fighterInfo.GetFullname().ToUpper();
        WeightClassLabel.text = fighterInfo.WeightClass();
        flag.spriteName = Singleton<Assets.Common.Helpers.FighterHelper>.Instance.GetFlagSpriteName(fighterInfo.NatonalityId);
        if(statusUpdateWidget != null){
            statusUpdateWidget.Init(fighter);
        }
        if(OnTickAction == null)
            isSelectable = false;
        else
            isSelectable = true;
        if(statusUpdateWidget != null){
            statusUpdateWidget.UpdateReason();
        }
    }

    /// <summary>
    /// Applies one status look. joinButton is always shown and timeLeftMode cleared first, but
    /// objects a case turns on or off (eliminatedLabel, winnerFX, liveGlow, hidden labels) are not
    /// reset by other cases, so a later call adds to the earlier look. ELIMINATED and WINNER read
    /// tournamentTeamDTO, so they need a non-null DTO.
    /// </summary>
    public void SetTournamentStatus(FighterTournamentStatus status, TournamentStages tier)
    {
        currentStatus = status;
        joinButton.gameObject.SetActive(true);
        timeLeftMode = false;
        switch(status)
        {
            case FighterTournamentStatus.WAITING:
                string stageText = Util.GetLocalizedStageString(tier, true);
                tierLabel.transform.GetChild(0).GetComponent<UILabel>().text = stageText;
                tierLabel.text = stageText;
                actionLabel.text = "Waiting";
                timeLeftMode = false;
                break;

            case FighterTournamentStatus.COMPETING:
                stageText = Util.GetLocalizedStageString(tier, true);
                tierLabel.transform.GetChild(0).GetComponent<UILabel>().text = stageText;
                tierLabel.text = stageText;
                // Shows the countdown at once; Update keeps it current while timeLeftMode is set.
                actionLabel.text = Util.IntToTimeString(secondsLeft);
                timeLeftMode = true;
                break;

            case FighterTournamentStatus.ELIMINATED:
                stageText = Util.GetLocalizedStageString(tier, true);
                tierLabel.transform.GetChild(0).GetComponent<UILabel>().text = stageText;
                tierLabel.text = stageText;
                tournamentName.gameObject.SetActive(false);
                eliminatedLabel.SetActive(true);
                statusBG.spriteName = "whiteButton";
                statusBG.color = eliminatedColor;
                // The loot icon marks unclaimed rewards. Once rewards are claimed, the button
                // falls back to ADD in selection mode, or JOIN otherwise.
                lootIcon.gameObject.SetActive(!tournamentTeamDTO.HasClaimedRewards);
                if(tournamentTeamDTO.HasClaimedRewards)
                {
                    ToggleActionString(OnTickAction != null ? ActionMode.ADD : ActionMode.JOIN);
                }
                else
                {
                    ToggleActionString(ActionMode.CLAIM);
                }
                break;

            case FighterTournamentStatus.WINNER:
                statusBG.spriteName = "whiteButton";
                tournamentName.gameObject.SetActive(false);
                tierLabel.color = Color.white;
                tierLabel.effectColor = finalOutlineColor;
                tierLabel.gameObject.SetActive(false);

                statusBG.color = winnerColor;
                winnerFX.SetActive(true);
                lootIcon.gameObject.SetActive(!tournamentTeamDTO.HasClaimedRewards);
                // Unclaimed rewards give CLAIM; otherwise the button shows ADD when a tick
                // callback exists, else JOIN.
                ToggleActionString(!tournamentTeamDTO.HasClaimedRewards ? ActionMode.CLAIM : OnTickAction != null ? ActionMode.ADD : ActionMode.JOIN);
                break;

            case FighterTournamentStatus.NONE:
                ToggleActionString(OnTickAction != null ? ActionMode.ADD : ActionMode.JOIN);
                string joinText = I2.Loc.ScriptLocalization.Screens_Tournament.Join_Tournament;
                tournamentName.transform.GetChild(0).GetComponent<UILabel>().text = joinText;
                tournamentName.text = joinText;
                tournamentName.transform.localPosition = Vector3.zero;

                tierLabel.gameObject.SetActive(false);

                beltTexture.enabled = false;
                break;

            case FighterTournamentStatus.LIVE:
                stageText = Util.GetLocalizedStageString(tier, true);
                tierLabel.transform.GetChild(0).GetComponent<UILabel>().text = stageText;
                tierLabel.text = stageText;
                timeLeftMode = true;
                // LIVE keeps whatever text actionLabel already had, such as the last countdown
                // value when switched from Update. Only the colors and the glow change.
                ToggleActionString(ActionMode.LIVE);
                liveGlow.SetActive(true);
                break;

            default:
                break;
        }
    }
    /// <summary>
    /// With a tick callback the button only toggles selection and reports it. Otherwise the checks
    /// run in this order: unclaimed rewards after elimination or a win open the bracket view;
    /// WAITING asks to leave the tournament; any other status except COMPETING runs the join/live
    /// callback with whether the row is LIVE.
    /// </summary>
    public void ActionButtonPressed()
    {
        if(OnTickAction != null)
        {
            isSelected = !isSelected;
            ToggleActionString(!isSelected ? ActionMode.ADD : ActionMode.REMOVE);
            OnTickAction(this, isSelected);
        }
        else
        {
            if(currentStatus == FighterTournamentStatus.ELIMINATED || currentStatus == FighterTournamentStatus.WINNER)
            {
                if(!tournamentTeamDTO.HasClaimedRewards)
                {
                    BracketInfoClicked();
                    return;
                }
            }

            if(currentStatus == FighterTournamentStatus.WAITING)
            {
                Singleton<PopupSystem>.Instance.ShowConfirmationPopup(Util.GetTournamentLeavingStringWithCost(), () =>
                {
                    // Times the leave request; the elapsed milliseconds are written to the error
                    // log when the response arrives.
                    Stopwatch sw = new Stopwatch();
                    sw.Start();
                    LeaveTournamentOp.SendRequest(
                        delegate
                        (LeaveTournamentResponse response)
                        {
                            sw.Stop();
                            UnityEngine.Debug.LogError(sw.ElapsedMilliseconds.ToString());
                            // After a successful leave, closing the message returns from the
                            // current screen.
                            Singleton<PopupSystem>.Instance.ShowMessagePopup("Tournament left.", () => Singleton<ScreensManager>.Instance.CurrentScreen.ReturnTo());
                        }
                        ,
                        new LeaveTournamentRequest(tournamentTeamDTO.GetTournament().TournamentId),
                        (returnCode) => { OperationErrorHandler.SimpleMessageShowPopup(returnCode, null); }
                    );
                });
            }
            else if(JoinOrLiveAction != null && currentStatus != FighterTournamentStatus.COMPETING)
            {
                JoinOrLiveAction(this, IsLive());
            }
        }
    }

    public void BracketInfoClicked()
    {
        // For WAITING rows this defers to ActionButtonPressed, which shows the leave prompt when
        // there is no tick callback. ActionButtonPressed only calls back here for ELIMINATED or
        // WINNER, so the two never loop.
        if(currentStatus == FighterTournamentStatus.WAITING)
        {
            ActionButtonPressed();
            return;
        }
        // Opens the tournament tree screen and passes it the tournament, whether rewards were
        // claimed, and the team's placement.
        TournamentTreeView tourn = (TournamentTreeView)Singleton<ScreensManager>.Instance.OpenNewBundleScreen(MMAScreen_Type.Fight_Tournament_TreeView, true, true, true, true);
        tourn.Init(tournamentTeamDTO.GetTournament(), tournamentTeamDTO.HasClaimedRewards, tournamentTeamDTO.TournamentPlacement);
    }

    private void ToggleActionString(ActionMode mode)
    {
        switch(mode)
        {
            case ActionMode.ADD:
                actionLabel.text = I2.Loc.ScriptLocalization.Screens_Tournament.Add;
                break;
            case ActionMode.REMOVE:
                actionLabel.text = I2.Loc.ScriptLocalization.Screens_Tournament.Remove;
                break;
            case ActionMode.JOIN:
                actionLabel.text = I2.Loc.ScriptLocalization.Screens_Tournament.Join;
                joinButton.spriteName = "whiteButton";
                actionLabel.color = UIstandardColors.DarkGray();
                break;
            case ActionMode.LEAVE:
                actionLabel.text = I2.Loc.ScriptLocalization.Screens_Tournament.Leave;
                break;
            case ActionMode.LIVE:
                joinButton.spriteName = "whiteButton";
                joinButton.color = liveBtnColor;
                actionLabel.color = Color.white;
                break;
            case ActionMode.CLAIM:
                actionLabel.text = "Claim";
                joinButton.spriteName = "whiteButton";
                actionLabel.color = UIstandardColors.DarkGray();
                break;
            default:
                break;
        }
    }

    private void Update()
    {
        // Ticks about once a second. Example: secondsLeft 121 drops to 120 and stays COMPETING;
        // the next tick gives 119, which is below 120, so the row switches to LIVE.
        if (lastCheck >= 1f)
        {
            lastCheck = 0f;
            // secondsLeft falls on every tick, even when no countdown is shown, so TimeLeft stays
            // current.
            secondsLeft--;
            if(timeLeftMode)
            {
                actionLabel.text = Util.IntToTimeString(secondsLeft);
                if(secondsLeft < secondsUntilLive)
                {
                    timeLeftMode = false;
                    SetTournamentStatus(FighterTournamentStatus.LIVE, tier);
                }
            }
        }
        lastCheck += Time.deltaTime;
    }

    /// <summary>
    /// The checks run in order, so elimination outranks everything and a winner outranks the time
    /// checks. The winner check compares against the user's id, using 0 when no winner is set. With
    /// 90 seconds to the next stage the result is LIVE, and with 300 it is COMPETING. .Value throws
    /// if NextStagePeriod has no value.
    /// </summary>
    private FighterTournamentStatus DecideStatus(TournamentTeamDTO dto)
    {
        if(dto.IsEliminated)
        {
            return FighterTournamentStatus.ELIMINATED;
        }
        else if(dto.GetTournament().Winner.GetValueOrDefault() == AccountState.User.Id)
        {
            return FighterTournamentStatus.WINNER;
        }
        else if(dto.GetTournament().State == (byte)Common.Enums.TournamentState.Recruitment || dto.GetTournament().State == (byte)Common.Enums.TournamentState.Standby)
        {
            return FighterTournamentStatus.WAITING;
        }
        else if(dto.GetTournament().NextStagePeriod.Value - CustomDate.Now < secondsUntilLive)
        {
            return FighterTournamentStatus.LIVE;
        }
        else
            return FighterTournamentStatus.COMPETING;
    }

    public bool IsLive()
    {
        return currentStatus == FighterTournamentStatus.LIVE;
    }

    public bool IsUnseen()
    {
        return unseen;
    }

    public int TimeLeft()
    {
        return secondsLeft;
    }

    /// <summary>
    /// A row counts as enlisted exactly when it has a team DTO.
    /// </summary>
    public bool IsEnlisted()
    {
        if(tournamentTeamDTO == null)
            return false;
        return true;
    }
}
