/*
 * Opens fighter information bundles and holds, in static fields, the fight context their later
 * callbacks need. The public open methods for roster, opponent and pre-fight all funnel into
 * OpenInfoBundle. It stores fighter, opponent, fight type and difficulty, opens a TitleWithCross
 * panel, batch-loads fighter data through the gym, and then opens the bundle listed by
 * GetScreensSetup. NewScreenCreatedDelegate initialises later screens from that stored state, and
 * TimeElapsed uses it when the pre-fight timer ends to fetch a replay or start a fight. Each open
 * overwrites the previous values.
 */
using System.Collections.Generic;
using Assets.Scripts.User;
using Common.Enums;
using I2.Loc;
public class NavigationBundlesHelper
{
    /// <summary>
    /// These static fields are read by callbacks that run after OpenInfoBundle returns, such as
    /// screen creation and timer expiry.
    /// </summary>
    private static FighterInfo currentFighter;
    private static FighterInfo currentOpponent;
    /// <summary>
    /// Set only for friendly (1) and for restricted or open weight (2); any other opponent type
    /// keeps the previous value.
    /// </summary>
    private static byte difficultyId;
    private static FightType currentFightType;
    private static bool mixedFighters;
    private static bool playerOwned;
    private static bool bossFight;
    private static long replayID;
    private static FighterTactics currentTacticsScreen;
    private static FightOpponentType currentOpponentType;

    public static FighterInfo GetCurrentOpponent()
    {
        return currentOpponent;
    }

    public static FighterInfo GetCurrentFighter()
    {
        return currentFighter;
    }

    /// <summary>
    /// Starts true. The tutorial path sets it false, and every OpenInfoBundle call overwrites it.
    /// </summary>
    private static bool allowExternalActions = true;

    /// <summary>
    /// Opens the roster bundle with no opponent and no timer, marked as player owned.
    /// </summary>
    public static void OpenFighterInfoBundleScreens(FighterInfo theFighter, bool closeCurrent = true, bool _allowExternalActions = true)
    {
        OpenInfoBundle(InfoBundleType.ROSTER, theFighter, null, FightType.QuickFight, FightOpponentType.openWeight, closeCurrent, 0, false, 0, _allowExternalActions, false, true);
    }

    /// <summary>
    /// Shows only information and history, with external actions off and the fighter not marked as
    /// player owned.
    /// </summary>
    public static void OpenOpponentInfoLimited(FighterInfo theFighter, bool closeCurrent = true)
    {
        OpenInfoBundle(InfoBundleType.OPPONENT, theFighter, null, FightType.QuickFight, FightOpponentType.openWeight, closeCurrent, 0, false, 0, false, false, false);
    }

    /// <summary>
    /// Campaign fights use the PVE set and all other fight types use PVP. mixedFighters is true, so
    /// the information screen shows the challenger.
    /// </summary>
    public static void OpenPreFightInfoBundleScreens(FighterInfo theFighter, FighterInfo theChallenger,
        FightType fightType, FightOpponentType fightOpponentType, bool closeCurrent = true, int timeBeforeFight = 60,
        bool _isBoss = false, long _replayID = 0)
    {
        OpenInfoBundle(fightType != FightType.Campaign ? InfoBundleType.PVP : InfoBundleType.PVE, theFighter, theChallenger,
            fightType, fightOpponentType, closeCurrent, timeBeforeFight, _isBoss, _replayID, false, true, false);
    }

    private static void OpenInfoBundle(InfoBundleType bundleType, FighterInfo theFighter, FighterInfo theChallenger, FightType fightType, FightOpponentType fightOpponentType, bool closeCurrent, int timeBeforeFight, bool _isBoss, long _replayID, bool _allowExternalActions, bool _mixedFighters, bool _playerOwned)
    {
        currentOpponentType = fightOpponentType;
        bossFight = _isBoss;
        currentFightType = fightType;

        // The loading animation shown here is hidden in both the success and the error callback.
        Singleton<PopupSystem>.Instance.ShowLoadingAnimation();

        switch (fightOpponentType)
        {
            case FightOpponentType.friendly:
                difficultyId = 1;
                break;
            case FightOpponentType.restrictedWeight:
            case FightOpponentType.openWeight:
                difficultyId = 2;
                break;
        }

        currentFighter = theFighter;
        currentOpponent = theChallenger;
        allowExternalActions = _allowExternalActions;
        mixedFighters = _mixedFighters;
        playerOwned = _playerOwned;
        replayID = _replayID;

        var fighterScreens = GetScreensSetup(bundleType);

        var titleWithCross = (TitleWithCross)Singleton<ScreensManager>.Instance.OpenNewNavigationPanel(MMANavigationPanel_Type.TitleWithCross, true);

        // A countdown handler is only passed when a replay ID is set.
        System.Action<float> countdownHandler = null;
        if (replayID > 0)
        {
            countdownHandler = ActivateCountdown;
        }

        // With no time before the fight, no timer is set and TimeElapsed is never scheduled.
        if (timeBeforeFight > 0)
        {
            titleWithCross.SetTimerActionMode(timeBeforeFight, TimeElapsed, countdownHandler, currentFightType != FightType.CompetitiveFighterVsFighter);
        }

        Gym gym = Singleton<GymManager>.Instance.Gym;

        // Fighters are keyed by ID, so the fighter and opponent must have different IDs or
        // building the dictionary throws. currentFighter must not be null.
        gym.BatchLoadAdditionals(currentOpponent != null
                ? new Dictionary<long, FighterInfo>() {{currentFighter.ID, currentFighter}, {currentOpponent.ID, currentOpponent}}
                : new Dictionary<long, FighterInfo>() {{currentFighter.ID, currentFighter}}
            , () =>
            {
                // The bundle opens only after the data loads. Its first screen is cast to
                // FighterInformation, which holds because every screen set starts with
                // Fighter_Information.
                FighterInformation fighterInformationScreen = (FighterInformation)Singleton<ScreensManager>.Instance.OpenNewBundleScreens(fighterScreens, true, false, closeCurrent, true, (theScreen) =>
                {
                    NewScreenCreatedDelegate(theScreen);
                }, true);
                fighterInformationScreen.Init(mixedFighters ? currentOpponent : currentFighter, playerOwned, allowExternalActions);

                Singleton<PopupSystem>.Instance.HideLoadingAnimation();
            }, (errorCode) =>
            {
                OperationErrorHandler.SimpleMessageShowPopup(errorCode);
                Singleton<PopupSystem>.Instance.HideLoadingAnimation();
            });
    }


    /// <summary>
    /// Unlike OpenInfoBundle, this runs synchronously with no data load or loading animation. It
    /// initialises from the tutorial opponent and returns the bundle so the caller can drive it.
    /// </summary>
    public static MMABundleScreens OpenPreFighterInfoTutorialBundleScreens()
    {
        var fighterScreens = GetScreensSetup(InfoBundleType.TUTORIAL);

        var titleWithCross = (TitleWithCross)Singleton<ScreensManager>.Instance.OpenNewNavigationPanel(MMANavigationPanel_Type.TitleWithCross, true);
        titleWithCross.ChangeTitle(ScriptLocalization.Screens_Titles.information);

        allowExternalActions = false;
        mixedFighters = true;
        FighterInformation fighterInformationScreen = (FighterInformation)Singleton<ScreensManager>.Instance.OpenNewBundleScreens(fighterScreens, true, true, false, true, null, true);
        fighterInformationScreen.Init(Singleton<TutorialManager>.Instance.OpponentFighterJsonData, false);

        return fighterInformationScreen.BundleScreens;
    }

    /// <summary>
    /// Opens the roster as a one-screen bundle, then sets the panel title before the screen's Init.
    /// </summary>
    public static FighterSelectRoaster OpenRosterBundleScreens(bool closeCurrent = true, bool showRecruit = true)
    {
        var rosterScreen = (FighterSelectRoaster)Singleton<ScreensManager>.Instance.OpenNewBundleScreen(MMAScreen_Type.Roster_Index, true, false, closeCurrent, true);
        NavigationPanelHelper.ChangeCrossPanelTitle(ScriptLocalization.Screens_Titles.roster);
        rosterScreen.Init(showRecruit);

        return rosterScreen;
    }

    /// <summary>
    /// Runs for screens created after the first one. Skills, tactics and talents use
    /// currentFighter, while history shows the opponent when mixedFighters is set. The tactics
    /// screen is kept so TimeElapsed can read its choices.
    /// </summary>
    private static void NewScreenCreatedDelegate(MMAScreen theScreen)
    {
        switch (theScreen.ScreenType)
        {
            case MMAScreen_Type.Fighter_Skills:
                var screenSkills = (FighterSkills)theScreen;
                screenSkills.Init(currentFighter, allowExternalActions);
                break;
            case MMAScreen_Type.Fighter_Tactics:
                var screenTactics = (FighterTactics)theScreen;
                currentTacticsScreen = screenTactics;
                screenTactics.Init(currentFighter);
                break;
            case MMAScreen_Type.Fighter_History:
                var screenHistory = (FighterHistory)theScreen;
                screenHistory.Init(mixedFighters ? currentOpponent : currentFighter);
                break;
            case MMAScreen_Type.Fighter_Talents:
                var screenTalents = (Talents)theScreen;
                screenTalents.Init(currentFighter);
                break;
        }
    }

    /// <summary>
    /// Each set begins with Fighter_Information. PVP puts history second, PVE has no history, and
    /// an unlisted type yields an empty array.
    /// </summary>
    private static MMAScreen_Type[] GetScreensSetup(InfoBundleType bundleType)
    {
        MMAScreen_Type[] fighterScreens = new MMAScreen_Type[0];
        switch (bundleType)
        {
            case InfoBundleType.ROSTER:
                fighterScreens = new MMAScreen_Type[5];
                fighterScreens[0] = MMAScreen_Type.Fighter_Information;
                fighterScreens[1] = MMAScreen_Type.Fighter_Skills;
                fighterScreens[2] = MMAScreen_Type.Fighter_Tactics;
                fighterScreens[3] = MMAScreen_Type.Fighter_History;
                fighterScreens[4] = MMAScreen_Type.Fighter_Talents;
                break;
            case InfoBundleType.PVP:
                fighterScreens = new MMAScreen_Type[5];
                fighterScreens[0] = MMAScreen_Type.Fighter_Information;
                fighterScreens[1] = MMAScreen_Type.Fighter_History;
                fighterScreens[2] = MMAScreen_Type.Fighter_Skills;
                fighterScreens[3] = MMAScreen_Type.Fighter_Tactics;
                fighterScreens[4] = MMAScreen_Type.Fighter_Talents;
                break;
            case InfoBundleType.PVE:
                fighterScreens = new MMAScreen_Type[4];
                fighterScreens[0] = MMAScreen_Type.Fighter_Information;
                fighterScreens[1] = MMAScreen_Type.Fighter_Skills;
                fighterScreens[2] = MMAScreen_Type.Fighter_Tactics;
                fighterScreens[3] = MMAScreen_Type.Fighter_Talents;
                break;
            case InfoBundleType.OPPONENT:
                fighterScreens = new MMAScreen_Type[2];
                fighterScreens[0] = MMAScreen_Type.Fighter_Information;
                fighterScreens[1] = MMAScreen_Type.Fighter_History;
                break;
            case InfoBundleType.TUTORIAL:
                fighterScreens = new MMAScreen_Type[3];
                fighterScreens[0] = MMAScreen_Type.Fighter_Information;
                fighterScreens[1] = MMAScreen_Type.Fighter_Skills;
                fighterScreens[2] = MMAScreen_Type.Fighter_Tactics;
                break;
        }

        return fighterScreens;
    }

    /// <summary>
    /// Tactics are read before the panel closes; they are null when no tactics screen was recorded.
    /// The loading screen then replaces the current one.
    /// </summary>
    private static void TimeElapsed()
    {
        Dictionary<byte, object> tacticsDictionary =  currentTacticsScreen != null ? currentTacticsScreen.GetTactics() : null;

        Singleton<ScreensManager>.Instance.CurrentNavigationPanel.Close();
        Singleton<ScreensManager>.Instance.OpenNewBundleScreen(MMAScreen_Type.LoadingScene, true, false, true);
        if (replayID > 0)
        {
            // A replay needs both fighters' DTO IDs, so currentOpponent must be set here.
            Singleton<FightManager>.Instance.FetchReplay(currentFighter.fighterSimpleDTO.Id, currentOpponent.fighterSimpleDTO.Id, replayID, currentFightType);
        }
        else
        {
            Singleton<FightManager>.Instance.StartFight(currentFighter, currentOpponent, difficultyId, currentFightType, currentOpponentType, bossFight, tacticsDictionary);
        }
    }

    /// <summary>
    /// Forwards the timer's remaining time to the current screen's bundle.
    /// </summary>
    private static void ActivateCountdown(float timeLeft)
    {
        Singleton<ScreensManager>.Instance.CurrentScreen.BundleScreens.ActivateCountdown(timeLeft);
    }

    public static void OpenNotReadyScreen()
    {
        Singleton<ScreensManager>.Instance.OpenNewBundleScreen(MMAScreen_Type.NotReady, true, false, true);
    }
}
