/*
 * Plays back a fight whose result is already decided, and moves the screens from versus, to a
 * breakdown after each round, to the final result. SetFight must run first: it builds fightData
 * and both ParticipantData from a FightDTO and sets winnerID, which Init, PreStartFight and all
 * later steps read. Init dresses and places the fighter models and PreStartFight sets up the
 * cameras. ShowVersusScreen starts the fight four seconds later, and PlayRound replays one round's
 * steps before EndRound offers the next round or shows the result. Tutorial fights skip SetFight:
 * they build fightData from a FakeFight and start rounds through timed Invoke calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zadzen.Logger;
using Common.Models.StorageModels.GridStorageItems;
using Zadzen.Storage;
using Common.Types;
using System.Linq;
using Newtonsoft.Json;
using Assets.Scripts.Extensions;
using Common.Enums;
using Common.Operations.DataTransferObjects;
using I2.Loc;
using FightResultType = Common.Enums.FightResultTypesEnum;

public class Fight : MonoBehaviour
{
    private const int MaxRounds = 3;

    public ArenaCameraManager arenaCameraManager;
    [SerializeField]
    public FightAnimationController fightController;
    [SerializeField]
    public FighterMaterialUpdate FightersMaterialUpdater;

    /// <summary>
    /// Challenger (left) and opponent (right) data, built in SetFighters from the same FightDTO.
    /// </summary>
    protected ParticipantData leftFighterData;
    protected ParticipantData rightFighterData;
    protected long leftFighterID;
    protected long rightFighterID;
    protected FightArenaFight fightScreen;
    /// <summary>
    /// Zero-based index into fightData.FightRounds of the round being played. EndRound advances it,
    /// and ResultAfterSkip jumps it to the last round.
    /// </summary>
    protected int roundNum;
    /// <summary>
    /// The challenger's ID. ShowResult, PlayRound and the reward screen compare it with winnerID to
    /// decide win or loss.
    /// </summary>
    protected long clientFighterID;
    /// <summary>
    /// SetFight assigns this only for a red or blue winner, so on a tie it keeps its earlier value.
    /// </summary>
    protected long winnerID;
    protected string opponentOldRecord;
    protected string fighterOldRecord;

    private Coroutine fightCoroutine;
    private List<CountableItemDTO> customReward;
    [SerializeField]
    private AudioContainerFight container;
    
    public FightData fightData = new FightData();
    [SerializeField]
    private Transform FightersOffset;
    [SerializeField]
    private LightShaftEffect lightShaftEffect;
    private RoundOverMessage roundOverMessage;
    private float WaitMoveDurationSeconds;
    /// <summary>
    /// False during tutorial fights until ShowUI runs; UpdateFighters passes it to each stats
    /// update.
    /// </summary>
    private bool uiActive = true;
    private bool isCampaign;
    private double trophyChange;
    private bool isReplay;

    /// <summary>
    /// Called instead of ShowResult when a tutorial fight ends.
    /// </summary>
    private Action completeFightAction;
    private float BlendAnimDuration = 0.1f;

    public GameObject PlayerFighter
    {
        get
        {
            return GetComponent<ArenaFighterOutfitter>().PlayerFighterObject;
        }
    }
    public GameObject OpponentFighter
    {
        get
        {
            return GetComponent<ArenaFighterOutfitter>().OpponentFighterObject;
        }
    }

    /// <summary>
    /// Parents both models under FightersOffset and mirrors them: x = -1 with yaw 90 and x = 1 with
    /// yaw -90, so they stand two units apart facing each other. The floor camera follows the first
    /// argument.
    /// </summary>
    private void SetupFighters(GameObject fighter, GameObject challenger)
    {
        fighter.name = "Fighter 1";
        challenger.name = "Fighter 2";

        //SETUP FIGHTER CHALLENGER IN HIERARCHY
        fighter.transform.SetParent(FightersOffset);
        challenger.transform.SetParent(FightersOffset);

        //POSES ONCE ON FLOOR
        fighter.transform.localScale = new Vector3(1, 1, 1);
        fighter.transform.localPosition = new Vector3(-1, 0, 0);
        fighter.transform.localEulerAngles = new Vector3(0, 90, 0);

        challenger.transform.localScale = new Vector3(1, 1, 1);
        challenger.transform.localPosition = new Vector3(1, 0, 0);
        challenger.transform.localEulerAngles = new Vector3(0, -90, 0);

        Singleton<FightManager>.Instance.arenaCameraManager.SetFloorCamTarget(fighter.transform);
    }

    /// <summary>
    /// Needs SetFight to have run, because it reads rightFighterData. A campaignStatus of 0 means
    /// no campaign, any other value marks a campaign, and only 2 sets the outfitter's flag.
    /// </summary>
    public virtual void Init(Assets.Scripts.User.FighterInfo challengerInfo, List<CountableItemDTO> _customReward, byte campaignStatus = 0)
    {
        isCampaign = campaignStatus > 0;
        //SETUP FIGHTER CHALLENGER IN HIERARCHY
        ArenaFighterOutfitter arenaFighterOutfitter = GetComponent<ArenaFighterOutfitter>();

        arenaFighterOutfitter.OutfitFighters(challengerInfo.fighterSimpleDTO, rightFighterData.FighterInfo.fighterSimpleDTO, campaignStatus == 2);

        SetupFighters(arenaFighterOutfitter.PlayerFighterObject, arenaFighterOutfitter.OpponentFighterObject);

        FightersMaterialUpdater.Init(arenaFighterOutfitter.PlayerFighterObject.transform, arenaFighterOutfitter.OpponentFighterObject.transform);
        Singleton<AudioManager>.Instance.AssignAudioContainerFight(container);

        customReward = _customReward;

        //If opponent don't have additional data go get it and then start fight
        if (challengerInfo.fighterAdditionalDTO == null)
        {
            Singleton<GymManager>.Instance.Gym.LoadSingleAdditionalDTO(challengerInfo,
                delegate 
                {
                    PreStartFight();
                },
                 delegate(short errorCode)
                   {
                       OperationErrorHandler.SimpleMessageShowPopup(errorCode, ReturnToMain, 0f);
                   });
        }
        else
        {
            PreStartFight();
        }
    }

    private void PreStartFight()
    {
        // Campaign opponents show their tier's name from storage in place of an association, so
        // rightFighterData.FighterInfo must then be a CampaignFighterInfo.
        string rightFighterAssociationName = !isCampaign ? rightFighterData.FighterInfo.fighterSimpleDTO.Association :
            Zadzen.Storage.Storage.GetGrid<CampaignTiersGSI>().Get(((CampaignFighterInfo)rightFighterData.FighterInfo).tierID).Name;

        Singleton<FightManager>.Instance.arenaCameraManager.SwitchToCamera(ArenaCameras.INTROPLAYER, skipCallToCamera: false);
        Singleton<FightManager>.Instance.arenaCameraManager.FeedNames(leftFighterData.FirstName + " " + leftFighterData.LastName,
            rightFighterData.FirstName + " " + rightFighterData.LastName,
            Util.UppercaseFirst(leftFighterData.FighterInfo.fighterSimpleDTO.Association),
            Util.UppercaseFirst(rightFighterAssociationName));

        Singleton<FightManager>.Instance.arenaCameraManager.ListenInterruptClick();

        fightController.Initialize(PlayerFighter, OpponentFighter);
    }

    public void ShowVersusScreen()
    {
        FightArenaVersus fightArenaVersus = (FightArenaVersus)Singleton<ScreensManager>.Instance.OpenNewBundleScreen(MMAScreen_Type.Fight_Arena_Versus, true, true, true);
        
        fightArenaVersus.Init(leftFighterData, fighterOldRecord, rightFighterData, opponentOldRecord);
        // StartFight is scheduled by name. EndRound's CancelInvoke drops it if it is still
        // pending.
        Invoke("StartFight", 4f);
    }

    protected void StartFight()
    {
        fightScreen = (FightArenaFight)Singleton<ScreensManager>.Instance.OpenNewBundleScreen(MMAScreen_Type.Fight_Arena_Fight, true, startsOpened: false);
        fightScreen.Init(leftFighterData, rightFighterData, PlayerFighter, OpponentFighter);

        Singleton<FightManager>.Instance.arenaCameraManager.SwitchToCamera(ArenaCameras.STANDARD, skipCallToCamera: false);
        Singleton<AudioManager>.Instance.TransitionToSituation(AudioSituation.FIGHT);
        fightController.SetupRounds(fightData, clientFighterID);

        // The handle is kept so that StopFight, DisplayBreakdown and EndRound can stop the round.
        fightCoroutine = StartCoroutine(PlayRound());
    }

    /// <summary>
    /// StopAllCoroutines already halts fightCoroutine and the reward coroutine. Calls scheduled
    /// with Invoke are not affected.
    /// </summary>
    public void StopFight()
    {
        StopAllCoroutines();
        if(fightCoroutine != null)
            StopCoroutine(fightCoroutine);
    }

    /// <summary>
    /// Callback of the round breakdown's button. EndRound has already advanced roundNum, so
    /// reopening the fight screen and restarting PlayRound plays the following round.
    /// </summary>
    public void NextRound()
    {
        Singleton<AudioManager>.Instance.TransitionToSituation(AudioSituation.FIGHT);
        Singleton<ScreensManager>.Instance.OpenPreviousBundleScreen();
        fightCoroutine = StartCoroutine(PlayRound());
    }

    /// <summary>
    /// Shows match totals rather than a single round, and its button leads back to the main screen.
    /// </summary>
    public void DisplayBreakdown()
    {
        if(fightCoroutine != null)
            StopCoroutine(fightCoroutine);

        FightArenaBreakdown fightBreakdown = (FightArenaBreakdown)Singleton<ScreensManager>.Instance.OpenNewBundleScreen(MMAScreen_Type.Fight_Arena_Breakdown, true, true);
        fightBreakdown.InitWithValues(leftFighterData.MatchBreakdown, rightFighterData.MatchBreakdown, GetCurrentRoundLabel(), GetTimeString(fightData.TotalFightTime), false, ReturnToMain);
        Singleton<AudioManager>.Instance.TransitionToSituation(AudioSituation.FIGHTMENUS);
    }

    public void ReturnToMain()
    {
        Singleton<FightManager>.Instance.ReturnToMain();
    }

    /// <summary>
    /// Each run plays one round, fightData.FightRounds[roundNum]. Each step starts its animation
    /// and waits half its MoveDuration. At that midpoint it applies crit effects and stat updates,
    /// then waits the other half plus WaitMoveDurationSeconds. The waits use scaled time, so slow
    /// motion stretches them: a 2 s step under timeScale 0.8 takes 1.25 s of real time per half.
    /// </summary>
    public IEnumerator PlayRound()
    {
        // The fight screen fills its fighter widgets later than it opens, and the UI calls below
        // need both of them.
        yield return new WaitUntil(() => fightScreen.leftFighter != null && fightScreen.rightFighter != null);
        Singleton<AudioManager>.Instance.TransitionToSituation(AudioSituation.FIGHT);

        fightScreen.SetInitialText(roundNum);

        // Adding 0.5 before the int cast rounds the configured length to the nearest second: 179.6
        // becomes 180 and 179.4 becomes 179.
        int roundStorageTime = (int)(Storage.GetGrid<ConfigGSI>().Get(ConfigTypes.round_max_time).Value + .5f);

        fightScreen.InitClock(roundStorageTime);

        fightController.Reset();

        fightScreen.leftFighter.ResetGUI();
        fightScreen.rightFighter.ResetGUI();

        yield return new WaitForSeconds(.5f);

        // A null fightData ends the coroutine here, without playing steps or calling EndRound.
        if (fightData == null)
            yield break;

        fightScreen.StartClock(roundStorageTime);

        Singleton<AudioManager>.Instance.SFXPlayOneShot(FightOneShots.ROUND);
        
        fightController.StartMatchCalibration();

        float totalMovesDuration = 0;

        Log.i("[Fight] Start Round - Storage time - {0}, DTO time - {1}", roundStorageTime, fightData.FightRounds[roundNum].FightLengthSeconds);

        for (int i = 0; i < fightData.FightRounds[roundNum].FightSteps.Count; i++)
        {
            // On the final step of the final round of a KO or TKO, time slows to 0.45 and the top
            // camera shows the finishing move.
            if (roundNum == fightData.FightRounds.Count - 1 && i == fightData.FightRounds[roundNum].FightSteps.Count - 1)
            {
                if (fightData.WinTypeId == (int)FightResultType.KO || fightData.WinTypeId == (int)FightResultType.TKO)
                {
                    Time.timeScale = .45f;
                    Singleton<FightManager>.Instance.arenaCameraManager.SwitchToCamera(ArenaCameras.TOP, skipCallToCamera: false);

                }

            }

            var step = fightData.FightRounds[roundNum].FightSteps[i];

            Log.i("[Fight] PlayMove: {0}, Duration - {1}", i, step.MoveDuration);

            fightController.PerformMove(roundNum, i, BlendAnimDuration);

            yield return new WaitForSeconds(step.MoveDuration * .5f);

            // The outcome is matched as an exact, case-sensitive string.
            if (step.MoveOutcome == "Crit")
            {
                CritHit();
            }

            UpdateFighters(step.FightStepStats);

            // The last step of every round sets timeScale to 0.8 for its closing half. On the last
            // round it also may call ActivateRigid and stops match calibration.
            if (i == fightData.FightRounds[roundNum].FightSteps.Count - 1)
            {
                if (fightData.FightRounds.Count - 1 == roundNum)
                {
                    // Outside the tutorial, ActivateRigid fires only for a KO or TKO whose final
                    // move is in the punch, kick, knee, advanced kick or elbow groups, so a
                    // submission finish never triggers it. Its argument is true when the client's
                    // fighter did not win.
                    if (!Singleton<TutorialManager>.Instance.isTutorial)
                    {
                        byte moveid = (fightData.fightDTO.GetRound(roundNum)).GetStep(i).StorageMoveId;
                        byte moveGroupId = Storage.GetGrid<MoveGSI>().Get(moveid).MoveGroupId;

                        if (fightData.WinTypeId == (int)FightResultType.KO || fightData.WinTypeId == (int)FightResultType.TKO)
                        {
                            if (moveGroupId == (byte)MoveGroup.Punches || moveGroupId == (byte)MoveGroup.Kick || moveGroupId == (byte)MoveGroup.Knees || moveGroupId == (byte)MoveGroup.AdvancedKicks || moveGroupId == (byte)MoveGroup.Elbows)
                            {
                                fightController.ActivateRigid(!(winnerID == clientFighterID));
                            }
                        }
                    }
                    else
                    {
                        // In the tutorial, any decided winner triggers it, whatever the move.
                        if (winnerID != 0)
                        {
                            fightController.ActivateRigid(!(winnerID == clientFighterID));
                        }
                    }
                    fightController.StopMatchCalibration();
                }

                Time.timeScale = .8f;
            }

            yield return new WaitForSeconds((step.MoveDuration * .5f) + WaitMoveDurationSeconds);

            totalMovesDuration += step.MoveDuration;
        }

        // Waits until both stat widgets report they are finished before leaving slow motion.
        while (!fightScreen.leftFighter.ReadyForFinish || !fightScreen.rightFighter.ReadyForFinish)
        {
            yield return new WaitForEndOfFrame();
        }

        Time.timeScale = 1f;
        Singleton<FightManager>.Instance.arenaCameraManager.SwitchToCamera(ArenaCameras.STANDARD, skipCallToCamera: false);

        // A round that is not the last, or any fight won on points, gets the time-up message. The
        // last round of a stoppage gets the message for its win type, and any other win type keeps
        // the message from before.
        if (fightData.FightRounds.Count - 1 > roundNum || fightData.WinTypeId == (int)FightResultType.Points)
        {
            roundOverMessage = ScreenElementsHelper.GetRoundOverMessage(RoundOverType.TIME_UP);
        }
        else if (fightData.FightRounds.Count - 1 == roundNum)
        {
            switch (fightData.WinTypeId)
            {
                case (int)FightResultType.Submission:
                    roundOverMessage = ScreenElementsHelper.GetRoundOverMessage(RoundOverType.SUBMISSION);
                    break;
                case (int)FightResultType.KO:
                    roundOverMessage = ScreenElementsHelper.GetRoundOverMessage(RoundOverType.KO);
                    break;
                case (int)FightResultType.TKO:
                    roundOverMessage = ScreenElementsHelper.GetRoundOverMessage(RoundOverType.TKO);
                    break;
            }
        }

        fightScreen.StopClock();

        // Keeps the round-over message on screen for two seconds; EndRound destroys it.
        yield return new WaitForSeconds(2f);

        Log.i("[Fight] End Round - move duration {0}", totalMovesDuration);

        EndRound();
    }

    /// <summary>
    /// Called when the viewer stops watching. The analytics event is sent only while the clock
    /// runs, that is, when the skip comes mid-round. Setting roundNum to the last index makes
    /// EndRound go straight to the result rather than a breakdown.
    /// </summary>
    public void ResultAfterSkip()
    {
        if(!fightScreen.isClockStopped)
        {
            var analytics = new Dictionary<string, float>();

            if(leftFighterData != null)
            {
                analytics.Add("challenger", leftFighterData.ID );
            }

            if(rightFighterData != null)
            {
                analytics.Add( "opponent", rightFighterData.ID );
            }
            
            analytics.Add("round",  roundNum );

            AnalyticsAggregator.RegisterCustomEvent( "fight:skipWatching", analytics );
        }

        roundNum = fightData.FightRounds.Count - 1;
        Singleton<FightManager>.Instance.arenaCameraManager.SwitchToCamera(ArenaCameras.STANDARD, skipCallToCamera: false);

        EndRound();
    }

    /// <summary>
    /// Normal fights match stats to fighters by ID, while the tutorial uses list position with left
    /// first. If either side is still missing, stats are chosen by the IsRed flag, red going left,
    /// and the outcome is logged. A side that is still null is passed on as null.
    /// </summary>
    private void UpdateFighters(List<FightStepStats> statsList)
    {
        //Find stats for each fighter
        FightStepStats leftFighterStats, rightFighterStats;

        if(!Singleton<TutorialManager>.Instance.isTutorial)
        {
            leftFighterStats = statsList.Find(item => item.FighterID == leftFighterID);
            rightFighterStats = statsList.Find(item => item.FighterID == rightFighterID);    
        }
        else
        {
            leftFighterStats = statsList[0];
            rightFighterStats = statsList[1];    
        }


        if(leftFighterStats == null || rightFighterStats == null)
        {
            leftFighterStats = statsList.FirstOrDefault( f => f.IsRed);
            rightFighterStats = statsList.FirstOrDefault( f => !f.IsRed);

            bool areValid = leftFighterStats != null && rightFighterStats != null;
            LogWriter.currentLogWriter.WriteLog( "[Fight] Resolving fight stats", "Result - "+areValid);
        }
        fightScreen.leftFighter.UpdateStats(leftFighterStats, uiActive);
        fightScreen.rightFighter.UpdateStats(rightFighterStats, uiActive);
    }

    private string GetTimeString(int seconds)
    {
        return FighterParser.IntToMMSS(seconds);
    }

    /// <summary>
    /// Stops everything scheduled on this component, including any pending StartFight, ShowUI or
    /// tutorial Invoke, and resets the time scale in case a skip left slow motion on.
    /// </summary>
    private void EndRound()
    {
        Time.timeScale = 1f;

        StopAllCoroutines();
        CancelInvoke();

        if(roundOverMessage != null) roundOverMessage.Destroy();

        if(fightCoroutine != null)
            StopCoroutine(fightCoroutine);

        //Check if there are more rounds and display the next button
        if (roundNum < fightData.FightRounds.Count - 1)
        {
            FightArenaBreakdown fightBreakdown = (FightArenaBreakdown)Singleton<ScreensManager>.Instance.OpenNewBundleScreen(MMAScreen_Type.Fight_Arena_Breakdown, true, true);
            fightBreakdown.InitWithValues(leftFighterData.RoundsBreakdown[roundNum], rightFighterData.RoundsBreakdown[roundNum], GetCurrentRoundLabel(), GetTimeString(fightData.FightRounds[roundNum].FightLengthSeconds), true, NextRound);
            roundNum++;
        }
        //Check if the fight finished and display the results
        else
        {
            if (Singleton<TutorialManager>.Instance.isTutorial)
            {
                if (completeFightAction != null)
                    completeFightAction();
            }else
        	    ShowResult();
        }
    }

    private void ShowResult()
    {
        Singleton<AudioManager>.Instance.TransitionToSituation(AudioSituation.FIGHTMENUS);
        FightArenaResult fightResult = (FightArenaResult)Singleton<ScreensManager>.Instance.OpenNewBundleScreen(MMAScreen_Type.Fight_Arena_Result, true);

        // Win or loss here comes only from winnerID equalling clientFighterID.
        fightResult.SetResult(winnerID == clientFighterID, fightData.WinTypeId);

        fightResult.FighterName.text = leftFighterData.FirstName + " " + leftFighterData.LastName;
        string resultText = string.Empty;

        // Getting sum of score
        var rounds = fightData.fightDTO.GetRounds().ToArray();

        if (rounds.Length > 0 && rounds[0].RedScore.Length > 0)
        {
            byte[] redSum = new byte[rounds[0].RedScore.Length];
            byte[] blueSum = new byte[rounds[0].RedScore.Length];

            for (int i = 0; i < rounds.Length; i++)
            {
                for (int j = 0; j < rounds[i].RedScore.Length; j++)
                {
                    redSum[j] += rounds[i].RedScore[j];
                    blueSum[j] += rounds[i].BlueScore[j];
                }
            }
            for (int i = 0; i < redSum.Length; i++)
            {
                resultText += string.Format("({0}-{1}) ", redSum[i], blueSum[i]);
            }
        }

        fightResult.Score.text = resultText;

        // roundNum is the last index played, so 1 gives round 2 of MaxRounds (3).
        fightResult.ResultCondition.text = string.Format(ScriptLocalization.Game_Fight.winBy, fightData.WinType) + " " + string.Format(ScriptLocalization.Game_Fight.round, (1+roundNum),MaxRounds);

        // Campaign fights show a campaign record from win or loss alone. Other fights read the
        // fighter's professional record from the gym.
        if (isCampaign)
        {
            fightResult.CampaignRecord(winnerID == clientFighterID);
        }
        else
        {
            fightResult.UpdateRecord(Singleton<GymManager>.Instance.Gym.GetOwnedFighter(leftFighterData.ID).fighterSimpleDTO.GetProfessionalRecordStrings());
        }
        fightResult.SetButtonAction(DisplayBreakdown);

        if (winnerID == clientFighterID)
        {
            Singleton<AudioManager>.Instance.SFXPlayOneShot(FightOneShots.WIN);
        }
        else
        {
            Singleton<AudioManager>.Instance.SFXPlayOneShot(FightOneShots.LOST);
        }

        StartCoroutine(WaitAndShowReward(fightResult));

        Singleton<GymManager>.Instance.UpdateData();
    }
    
    private string GetCurrentRoundLabel()
    {
        return string.Format(ScriptLocalization.Game_Fight.round, (1+roundNum), MaxRounds);
    }

    /// <summary>
    /// Takes the points, tokens and gold counts from customReward by item ID: if an ID appears
    /// twice the last entry wins, and unknown IDs are ignored. The trophy change is rounded to the
    /// nearest integer, so 12.6 becomes 13. The coroutine ends at its first step, so all of it runs
    /// as soon as it starts.
    /// </summary>
    IEnumerator WaitAndShowReward(FightArenaResult arenaResultScreen)
    {
        int points = 0, gold = 0, tokens = 0;

        foreach (var reward in customReward)
        {
            switch (reward.BaseItemId)
            {
                case UserInfo.PointsId:
                    points = reward.Count;
                    break;
                case UserInfo.TokensId:
                    tokens = reward.Count;
                    break;
                case UserInfo.GoldId:
                    gold = reward.Count;
                    break;
            }
        }

        arenaResultScreen.InputReward(points, gold, tokens, Mathf.RoundToInt((float)trophyChange), winnerID == clientFighterID,
            Singleton<FightManager>.Instance.CurrentOpponentType == FightOpponentType.restrictedWeight);
        yield break;
    }

    /// <summary>
    /// Every object tagged CameraShaker must carry a CameraShaker component.
    /// </summary>
    private void CritHit()
    {
        fightScreen.OnCritical();

        GameObject[] cameraShakers = GameObject.FindGameObjectsWithTag("CameraShaker");
        foreach (GameObject camera in cameraShakers)
        {
            camera.GetComponent<CameraShaker>().Shake();
        }
    }

    /// <summary>
    /// Red is the challenger and blue the opponent. fightData is replaced first, so rounds from an
    /// earlier fight are dropped before SetFightRounds appends the new ones. Always returns true.
    /// </summary>
    public bool SetFight(Assets.Scripts.User.FighterInfo challenger,Assets.Scripts.User.FighterInfo opponent, FightDTO data, double _trophyChange, bool replay)
    {
        isReplay = replay;
        fightData = new FightData(data);

        opponentOldRecord = opponent.fighterSimpleDTO.GetProfessionalRecordString();
        fighterOldRecord = challenger.fighterSimpleDTO.GetProfessionalRecordStringModified(data.FightResult);
        clientFighterID = challenger.ID;
        trophyChange = _trophyChange;

        switch((FightResult)data.FightResult)
        {
            case FightResult.RedWinner:
                winnerID = challenger.ID;
                break;
            case FightResult.BlueWinner:
                winnerID = opponent.ID;
                break;
            case FightResult.Tie:
                break;
        }

        SetFightRounds(data,challenger.ID,opponent.ID);
        SetFighters(data, challenger, opponent);

        return true;
    }

    void SetFightRounds(FightDTO data, long challengerId, long opponentId)
    {
        foreach (var fightRound in data.GetRounds())
        {
            FightRounds newFightRound = new FightRounds(fightRound, data, challengerId, opponentId);

            fightData.FightRounds.Add(newFightRound);
        }
    }

    void SetFighters(FightDTO data, Assets.Scripts.User.FighterInfo challenger, Assets.Scripts.User.FighterInfo opponent)
    {
        leftFighterData = new ParticipantData(data, challenger);
        rightFighterData = new ParticipantData(data, opponent);

        leftFighterID = leftFighterData.ID;
        rightFighterID = rightFighterData.ID;
    }

    /// <summary>
    /// Runs the tutorial setup in movie mode, then sets the fake fighters' IDs to 1 and 2 and picks
    /// the winner from redWins. The round is scheduled after 0.5 s, and the camera stays locked on
    /// the travel view until ShowUI runs 28 s later.
    /// </summary>
    public void StartTutorialMovie(FakeFight fakeFight, Action completeFightAction, bool redWins = false)
    {
        StartTutorialFight(fakeFight, completeFightAction, true, true);

        fakeFight.leftFighterID = 1;
        fakeFight.rightFighterID = 2;

        if (redWins)
        winnerID = 1;
        else
        winnerID = 2;

        Singleton<FightManager>.Instance.arenaCameraManager.SwitchToCamera(ArenaCameras.TRAVEL, skipCallToCamera: true);
        Singleton<FightManager>.Instance.arenaCameraManager.SetLockCamera(true);

        Invoke("StartTutorialFight", 0.5f);
        Invoke("ShowUI", 28);
    }

    /// <summary>
    /// Dresses both models from the tutorial's appearance data and opens the fight screen hidden.
    /// Stat updates run with uiActive false until ShowUI. Outside movie mode, the round starts
    /// after 0.05 s and ShowUI after 0.25 s.
    /// </summary>
    public void StartTutorialFight(FakeFight fakeFight, Action completeFightAction, bool redWins, bool movie = false)
    {
        uiActive = false;
        this.completeFightAction = completeFightAction;

        ArenaFighterOutfitter arenaFighterOutfitter = GetComponent<ArenaFighterOutfitter>();

        arenaFighterOutfitter.OutfitFighters(Singleton<TutorialManager>.Instance.PlayerFighterJsonData.FighterInfo.FighterAppearance.ToArray(), true,
            Singleton<TutorialManager>.Instance.OpponentFighterJsonData.FighterInfo.FighterAppearance.ToArray(), true);

        SetupFighters(arenaFighterOutfitter.PlayerFighterObject, arenaFighterOutfitter.OpponentFighterObject);

        FightersMaterialUpdater.Init(arenaFighterOutfitter.PlayerFighterObject.transform, arenaFighterOutfitter.OpponentFighterObject.transform);
        Singleton<AudioManager>.Instance.AssignAudioContainerFight(container);

        fightScreen = (FightArenaFight) Singleton<ScreensManager>.Instance.OpenNewBundleScreen(MMAScreen_Type.Fight_Arena_Fight, false, false, false, false);
        fightScreen.TutorialInit();
        fightScreen.gameObject.SetActive(false);

        fightData = new FightData(fakeFight);

        if (!movie)
        {
            Invoke("StartTutorialFight", 0.05f);
            Invoke("ShowUI", 0.25f);

            Singleton<FightManager>.Instance.arenaCameraManager.SwitchToCamera(ArenaCameras.STANDARD, skipCallToCamera: true);
        }
        else
        {
            Invoke("SetupMovieClock", 1);
        }
    }

    /// <summary>
    /// Movie mode uses a fixed 45-second clock instead of the configured round length.
    /// </summary>
    void SetupMovieClock()
    {
        fightScreen.InitClock(45);
        fightScreen.StartClock(45);
    }

    void StartTutorialFight()
    {
        fightCoroutine = StartCoroutine(PlayRound());
    }

    /// <summary>
    /// Ends the tutorial's hidden phase: it resets the time scale, unlocks the camera, reopens the
    /// current screen, sets uiActive, and on the fight screen starts the clock tween.
    /// </summary>
    void ShowUI()
    {
        arenaCameraManager.HideFFbutton();
        Time.timeScale = 1; 
        Singleton<FightManager>.Instance.arenaCameraManager.SetLockCamera(false);

        if (Singleton<ScreensManager>.Instance.CurrentScreen != null)
        {
            Singleton<ScreensManager>.Instance.CurrentScreen.Open(false);
            uiActive = true;
            if (Singleton<ScreensManager>.Instance.CurrentScreen is FightArenaFight)
            {
                (Singleton<ScreensManager>.Instance.CurrentScreen as FightArenaFight).ClockTween();
            }
        }
    }

    /// <summary>
    /// Stops the round coroutines when the object is destroyed.
    /// </summary>
    void OnDestroy()
    {
        StopFight();
    }
}
