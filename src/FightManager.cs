/*
 * Runs the game's fights: it starts live quick and campaign fights, plays back stored replays
 * (including tournament bracket fights), runs scripted tutorial fights, and returns the player to
 * the gym afterwards. Live fights and replays follow the same path: a server request returns fight
 * data, the arena scene loads, and OnFightLoaded hands the stored challenger, the opponent, the
 * data and the rewards to the scene's Fight object. StartFight keeps its arguments in fields so
 * that a failed request can be retried with the same arguments. Tutorial fights skip the server
 * and run scripted moves on the Fight already in the scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Enums;
using Common.Operations;
using Common.Operations.DataTransferObjects;
using Common.Operations.DataTransferObjects.Feed;
using Common.Operations.DataTransferObjects.Items;
using Common.Operations.DataTransferObjects.Tournament;
using Common.Operations.RequestAndResponse;
using Common.Operations.RequestAndResponse.Interfaces;
using Common.Operations.RequestAndResponse.Tournaments;
using Common.Types;
using Zadzen.Operations.CustomOperations;
using UnityEngine;
using Zadzen.Logger;
using Zadzen.Common;
using Common;
using CustomNetwork;
using CustomNetwork.Operations;
using Assets.Scripts.User;
using I2.Loc;

public class FightManager : Singleton<FightManager> {

	/// <summary>
	/// The latest live fight returned by the server; it is set in StartFight's callbacks and read
	/// by SendAnalytics.
	/// </summary>
	FightDTO fightDataDTO;
	/// <summary>
	/// Set by StartFight and StartReplay; OnFightLoaded passes it to the Fight object, and
	/// ReturnToMain checks it for null.
	/// </summary>
	FighterInfo challenger;
	private string fakeData;
	public FightType CurrentFightType;
	public FightOpponentType CurrentOpponentType;
	private bool bossFight;
	/// <summary>
	/// Kept together with bossFight and the Current* fields so FailedFightRequest can call
	/// StartFight again with the same tactics.
	/// </summary>
	private Dictionary<byte, object> latestTactics;

	[Header("Fight Resources")]
	public Fight fightObject;
	public FightAnimationController _fightController;
	public FightAnimationController fightController {
		get{
			// Looked up lazily by the exact object name, so renaming that GameObject makes the
			// lookup fail.
			if(_fightController == null)
				_fightController = GameObject.Find("Fight Animation Controller").GetComponent<FightAnimationController>();
			
			return _fightController;
		}
	}

	public ArenaCameraManager arenaCameraManager {
		get {
			// With no Fight found yet, such as before any scene load, it falls back to a scene
			// object named ArenaCameraManager and returns null when that object or its component
			// is missing.
			if( fightObject == null ) {
				var cameraManagerObject = GameObject.Find("ArenaCameraManager");

				return cameraManagerObject != null && cameraManagerObject.GetComponent<ArenaCameraManager>() != null ? cameraManagerObject.GetComponent<ArenaCameraManager>() : null;
			}
			return fightObject.arenaCameraManager;
		}
	}
	
	
	public void TournamentPreparationTunnel(FighterInfo selectedFighter,long bracketID, int nextStagePeriod) {
		ListTournamentBracketsOp.SendRequest(
			delegate( ListTournamentBracketsResponse response ) {
				long opponentID = 0;
				TournamentBracketDTO bracket = null;

				// Only the first bracket in the response is used.
				foreach (var tournamentBracket in response.GetTournamentBrackets()) {
					bracket = tournamentBracket;
					break;
				}
					

				// If the first slot is not the selected fighter, that slot holds the opponent; a
				// null first slot gives opponent ID 0. Otherwise the opponent is in the second
				// slot.
				if(bracket.FirstFighterId != selectedFighter.fighterSimpleDTO.Id || bracket.FirstFighterId == null) {
					opponentID = bracket.FirstFighterId ?? 0;
				}
				else {
					opponentID = bracket.SecondFighterId ?? 0;
				}
				
			Singleton<GymManager>.Instance.Gym.CompleteFighterFromID(opponentID, (opponent) => {

					// Time left is the bracket's next round, or nextStagePeriod when that is null,
					// minus the current time; e.g. 1000 against a current time of 1200 gives -200,
					// so the stored replay is fetched rather than the pre-fight screen shown.
					var timeLeft = (bracket.NextRound ?? nextStagePeriod) - CustomDate.Now;
					if(timeLeft <= 0) {
						// The bracket ID is passed in the fightID slot; FetchReplay sends
						// competitive fights to TryFetchingFight, which reads it as a bracket ID.
						FetchReplay(selectedFighter.fighterSimpleDTO.Id, opponent.fighterSimpleDTO.Id, bracketID, FightType.CompetitiveFighterVsFighter);
					}
					else
						NavigationBundlesHelper.OpenPreFightInfoBundleScreens(selectedFighter, opponent, FightType.CompetitiveFighterVsFighter, FightOpponentType.openWeight, true, (int)timeLeft, false, bracket.BracketId);

				}, (short errorCode) => {

					OperationErrorHandler.SimpleMessageShowPopup(errorCode);
				});
			
			}, new ListTournamentBracketsRequest( bracketID, null ),
			delegate(short returnCode) {
				OperationErrorHandler.SimpleMessageShowPopup(returnCode);
			}
		);
	}
	
	/// <summary>
	/// Resolves a bracket to its latest fight and replays it; when the bracket has no rounds yet,
	/// the popup's confirm button calls this method again.
	/// </summary>
	private static void TryFetchingFight(long ownerID, long opponentID, long bracketID, FightType fightType) {
		ListTournamentBracketsOp.SendRequest(
			delegate( ListTournamentBracketsResponse response ) {
				
				// fetch a fight if there is one
				if(response.GetFirstBracket().Rounds != null && response.GetFirstBracket().Rounds.Count > 0) {
					// The last fight returned by GetFights is taken to be the one to replay.
					var fight = response.GetFirstBracket().GetFights().Last();
					Singleton<FightManager>.Instance.PrepareReplay(ownerID, opponentID, fight.Id, fightType);
				}
				else {
					Singleton<PopupSystem>.Instance.ShowConfirmationPopup(I2.Loc.ScriptLocalization.Game_Fight.CantFetch,
			                                                  () => {
						TryFetchingFight(ownerID, opponentID, bracketID, fightType);
					}, () => {
						Singleton<ScreensManager>.Instance.CurrentScreen.OnBack();
					});
				}
			}, new ListTournamentBracketsRequest( bracketID, null ),
			delegate(short returnCode) {
				OperationErrorHandler.SimpleMessageShowPopup(returnCode,
				                                             () => {
						Singleton<ScreensManager>.Instance.CurrentScreen.OnBack();
				});
			}
		);
	}


	/// <summary>
	/// Fetches replay for the specific FightType.
	/// </summary>
	/// <param name="ownerID">Owner identifier.</param>
	/// <param name="opponentID">Opponent identifier.</param>
	/// <param name="fightID">Fight identifier.Can be the Fight ID, Tournament ID...depends on the FightType</param>
	/// <param name="fightType">Fight type.</param>
	public void FetchReplay(long ownerID, long opponentID, long fightID, FightType fightType) {

		if( fightType == FightType.CompetitiveFighterVsFighter ) {
			TryFetchingFight(ownerID, opponentID, fightID, fightType);
		}
		else
			PrepareReplay(ownerID, opponentID, fightID, fightType);
	}

	/// <summary>
	/// Loads the stored fight, then resolves the owner and then the opponent one after the other,
	/// so both are complete before StartReplay is called.
	/// </summary>
	private void PrepareReplay(long ownerID, long opponentID, long fightID, FightType fightType) {
		FightDataOp.SendRequest (
			delegate( FightResponse response ) {
				Singleton<GymManager>.Instance.Gym.CompleteFighterFromID(ownerID, (owner) => {
					Singleton<GymManager>.Instance.Gym.CompleteFighterFromID(opponentID, (opponent) => {

						var rewards = new List<CountableItemDTO>();

						foreach (var countableItem in response.GetCountableItems())
							rewards.Add(countableItem);

						StartReplay( owner, opponent, response.GetFight(), fightType, rewards);
	                    
                    }, null);
                }, null);
                
                
				
			}, new FightDataRequest( fightID ),
			delegate(short returnCode) {
				OperationErrorHandler.SimpleMessageShowPopup(returnCode,
				                                             () => {
						Singleton<ScreensManager>.Instance.OpenMainScreen();                                      
				});
			}
		);
	}

	/// <summary>
	/// Replays only set the challenger field; CurrentFightType, bossFight and fightDataDTO stay as
	/// the last live fight left them.
	/// </summary>
	public void StartReplay(FighterInfo _challenger, FighterInfo opponent, FightDTO fightData, FightType fightType, List<CountableItemDTO> reward, bool _bossFight = false)
	{
		challenger = _challenger;
		// 0 for non-campaign fights, 1 for a campaign fight, 2 for a campaign boss fight.
		byte campaignStatus = 0;
		if(fightType == FightType.Campaign) {
			campaignStatus++;
			if(_bossFight) {
				campaignStatus++;
			}
			
		}
		Singleton<LoadingManager>.Instance.LoadFightScene(FightEnviromentScene.Arena1, () => OnFightLoaded(opponent, fightData, reward, campaignStatus, isReplay: true));
	}

	public void StartFight(FighterInfo challenger, FighterInfo opponent, byte difficultyId, FightType fightType, FightOpponentType fightOpponentType, bool _bossFight = false, Dictionary<byte, object> tactics = null)
	{
		// These are stored before the request so a retry from FailedFightRequest can reuse them.
		CurrentOpponentType = fightOpponentType;
		CurrentFightType = fightType;
		latestTactics = tactics;

		bossFight = _bossFight;

		this.challenger = challenger;
		List<CountableItemDTO> rewards = new List<CountableItemDTO>();
		if(CurrentFightType == FightType.QuickFight) {

			int ptAtBattleStart = AccountState.User.Points.Count;
			QuickFightType _type = (QuickFightType)(fightOpponentType - 1);
			FightOp.SendRequest (
				delegate( FightResponse response ) {
				// Must be set before SendAnalytics, which reads the fight result from this field.
				fightDataDTO = response.GetFight();
					SendAnalytics (opponent.ID, difficultyId, "fight:quickfight");
					Log.i ("[FightManager] FightRequest succeded");
					// Rewards are copied only after the scene has loaded, inside the load
					// callback.
					Singleton<LoadingManager>.Instance.LoadFightScene(FightEnviromentScene.Arena1, () =>
					{
						foreach (var countableItem in response.GetCountableItems())
								rewards.Add(countableItem);

						OnFightLoaded(opponent, fightDataDTO, rewards, trophyChange: response.RankDifference);
					});
				}, new FightRequest( challenger.ID, difficultyId,(byte)(fightOpponentType == FightOpponentType.restrictedWeight ? 1 : 0),opponent.ID, tactics),
				delegate(short code) {
					FailedFightRequest(code, challenger, opponent, difficultyId);
				}
			);
		} else {
			// Every fight type other than QuickFight goes through the campaign request.
			CampaignFightOp.SendRequest(
				delegate( CampaignFightResponse cmpResponse ) {
				Log.i ("[FightManager] FightRequest succeded");
				fightDataDTO = cmpResponse.GetFight();
					SendAnalytics (opponent.ID, difficultyId, "fight:campaign");
					Singleton<LoadingManager>.Instance.LoadFightScene(FightEnviromentScene.Arena1, () =>
					{
						foreach (var countableItem in cmpResponse.GetCountableItems())
							rewards.Add(countableItem);

						byte _campaignStatus = 1;
						// Reads the bossFight field when the scene finishes loading, not the
						// argument's value at call time.
						if(bossFight) {
							_campaignStatus++;
						}
						OnFightLoaded(opponent, fightDataDTO, rewards, _campaignStatus);
					});
				}, new CampaignFightRequest(challenger.ID, opponent.ID, tactics),
				delegate(short code) {
					FailedFightRequest(code, challenger, opponent, difficultyId);
				}
			);
		}


	}

	void OnFightLoaded(FighterInfo opponent, FightDTO response, List<CountableItemDTO> customReward, byte campaignStatus = 0, double trophyChange = 0, bool isReplay = false)
	{
		Log.i ("[FightManager] LoadFightScene succeded");
		// Needs the freshly loaded arena scene to contain a Fight; SetFight uses the challenger
		// field, so that must already be set.
		fightObject = FindObjectOfType<Fight>();


		if(fightObject.SetFight( challenger, opponent, response, trophyChange, isReplay ))
			{
				Log.i ("[FightManager] SetFight succeded");
				/* This is for the challenge to do not get stuck with the pop-up system */
				Singleton<ScreensManager>.Instance.CloseAllScreens(false, true);
				fightObject.Init(challenger, customReward, campaignStatus);
			}
			else
			{
				Log.e ("[FightManager] SetFight failed");
				Singleton<PopupSystem>.Instance.ShowMessagePopup (I2.Loc.ScriptLocalization.Screens_Popup.game_fightError, ReturnToMain, false);
			}
	}

	void FailedFightRequest(short code, FighterInfo challenger, FighterInfo opponent, byte difficultyID)
	{
		Log.e ("[FightManager] FightRequest fail: ", (CustomErrorCode)code);

		Singleton<PopupSystem>.Instance.ShowConfirmationPopup (ScriptLocalization.Screens_Popup.game_errorRetry, delegate {
			// Retries with the stored type, opponent type, boss flag and tactics, not with
			// arguments passed to this method.
			StartFight (challenger, opponent, difficultyID, CurrentFightType, CurrentOpponentType,bossFight, latestTactics);
		}, delegate {
			ReturnToMain ();
		}, false);
	}

	void SendAnalytics(long opponentID, byte difficultyId , string dataType)
	{
		// The capacity of 4 matches the four keys added below.
		Dictionary<string, float> customData = new Dictionary<string, float>(4);

		customData.Add("challenger", challenger.ID);
		customData.Add("opponent", opponentID);
		customData.Add("difficulty", difficultyId);

		float result;
		// Red winner maps to 1, blue winner to -1 and a tie to 0; any other value throws, so the
		// scene load that follows in StartFight's callback is not reached.
		switch ((FightResult) fightDataDTO.FightResult) {
			case FightResult.RedWinner:
				result = 1;
				break;
			case FightResult.BlueWinner:
				result = -1;
				break;
			case FightResult.Tie:
				result = 0;
				break;
			default:
				throw new ArgumentOutOfRangeException();
		}

		customData.Add("result", result);
		AnalyticsAggregator.RegisterCustomEvent(dataType, customData);
	}

	public void ReturnToMain()
	{
		// The fight is stopped and a loading screen opened only outside the tutorial and after a
		// fight has set a challenger; in every case the gym scene is loaded.
		if (Singleton<TutorialManager>.Instance.isTutorial == false && challenger != null) 
		{
			if (fightObject != null) 
			{
				fightObject.StopFight();
			}
			Singleton<ScreensManager>.Instance.OpenNewBundleScreen(MMAScreen_Type.LoadingScene, closeCurrent: true, addToBundle:false , openPrevious: true, closeAll: false);
			Singleton<LoadingManager>.Instance.LoadGymScene(Singleton<GymManager>.Instance.Gym.Player.GymData.CurrentGymType, ReturnToMainFinished);
		}
		else
		{
			Singleton<LoadingManager>.Instance.LoadGymScene(Singleton<GymManager>.Instance.Gym.Player.GymData.CurrentGymType, ReturnToMainFinished);
		}
	}

	void ReturnToMainFinished()
	{
		// During the tutorial nothing further happens after the gym scene loads, which leaves
		// screen flow to the tutorial.
		if (Singleton<TutorialManager>.Instance.isTutorial == false) 
		{
			Singleton<GymDesignManager>.Instance.SpawnAllGymItems();
			Singleton<ScreensManager>.Instance.OpenMainScreen();
		}
	}

	/// <summary>
	/// Set by ActivateTutorialFight and called, if present, half a second after each tutorial round
	/// completes.
	/// </summary>
	System.Action completeFightAction;

	public void ActivateTutorialFight(FakeFight fakeFight, System.Action completeGameAction, bool isMovie)
	{
		completeFightAction = completeGameAction;
		Singleton<PopupSystem>.Instance.ShowLoadingAnimation ();
		// No scene is loaded here; the Fight must already exist in the current scene.
		fightObject = FindObjectOfType<Fight>();
		Singleton<ScreensManager>.Instance.CloseAllScreens (close_jumpmask: true);
		if (isMovie) {
			fightObject.StartTutorialMovie (fakeFight, CompleteTutorialRound);
		} else {
			fightObject.StartTutorialFight (fakeFight, CompleteTutorialRound, true);
		}

		// Runs after the movie or fight has started and uses the fighters the Fight object holds
		// at that point.
		fightController.Initialize (fightObject.PlayerFighter, fightObject.OpponentFighter);
		fightController.SetupTutorialRounds ( fakeFight.FightMoves );
	}

	public void ActivateTutorialFightMovie(System.Action completeGameAction)
	{
		ActivateTutorialFight (Singleton<TutorialManager>.Instance.TutorialData.FakeFight_Lose, completeGameAction, isMovie: true);
	}

	public void ActivateFighterComeback(System.Action completeAction)
	{
		// Runs the callback at once.
		completeAction();
	}

	public void ShowTutorialResult(MMAScreen.ButtonAction finishCallback, TutorialJSONDTO.TutorialResultData resultData)
	{
		Singleton<AudioManager>.Instance.TransitionToSituation(AudioSituation.FIGHTMENUS);
		Singleton<AudioManager>.Instance.SFXPlayOneShot(FightOneShots.WIN);
		Singleton<ScreensManager>.Instance.CloseCurrentBundleScreens();
		FightArenaResult result = (FightArenaResult)Singleton<ScreensManager>.Instance.OpenNewBundleScreen(MMAScreen_Type.Fight_Arena_Result, true, false, true, false);
		result.SetButtonAction (finishCallback);
		// The tutorial result is fixed as a win with loser health 2; only the name, score, win
		// type, round and record come from data.
		result.SetResult(isWinner: true, loserHealth: 2);
		result.FighterName.text = Singleton<TutorialManager>.Instance.PlayerFighterJsonData.FighterInfo.FullName;
		result.Score.text = resultData.JudgesScore;
		// Formats as the win type followed by "round N of 3", with the total fixed at 3.
		result.ResultCondition.text = string.Format(ScriptLocalization.Game_Fight.winBy, (FightResultTypesEnum)(resultData.WinType))
			+ " " + string.Format(ScriptLocalization.Game_Fight.round, resultData.RoundN, 3);
		result.UpdateRecord(resultData.ProfessionalRecord.ToArray());
	}

	public FightArenaBreakdown ShowTutorialStatisticsBreakDown()
	{
		Singleton<AudioManager>.Instance.TransitionToSituation(AudioSituation.FIGHTMENUS);
		arenaCameraManager.SwitchToCamera(ArenaCameras.STANDARD, transition:true);
		Singleton<ScreensManager>.Instance.CloseCurrentBundleScreens();
		FightArenaBreakdown breakdown = (FightArenaBreakdown)Singleton<ScreensManager>.Instance.OpenNewBundleScreen(MMAScreen_Type.Fight_Arena_Breakdown, true, true, true, false);
		// The round label is fixed at round 1 of 3, and the breakdown screen is returned so the
		// caller can act on it.
		breakdown.InitWithValues(Singleton<TutorialManager>.Instance.BreakDownData, string.Format(ScriptLocalization.Game_Fight.round, 1,3), string.Empty);
		return breakdown;
	}

	public void CompleteTutorialRound()
	{
		// Invoke finds the method by its name string, so renaming DelayedCompleteAction stops the
		// callback without a compile error.
		Invoke ("DelayedCompleteAction", 0.5f);
	}

	private void DelayedCompleteAction()
	{
		if (completeFightAction != null)
		{
			completeFightAction ();
		}
	}

	// The arena scenes hold the fight; the engine stand-in makes a loaded scene's root with these components.
	static FightManager()
	{
		foreach (FightEnviromentScene scene in Enum.GetValues(typeof(FightEnviromentScene)))
		{
			// Each scene value's name maps to a list holding only the Fight type.
			UnityEngine.SceneManagement.SceneManager.SceneRoots[scene.ToString()] = new[] { typeof(Fight) };
		}
	}
}
