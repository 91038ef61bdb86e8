/*
 * Shows one tournament bracket match, either before the fight (stage, round count, countdown, and
 * a live button) or after it (winner marker and the round breakdown of the last fight). Init
 * rejects brackets that still lack an opponent. Otherwise it fetches the last fight's data when a
 * winner fighter is set, then LoadFighterInfos completes both fighters one after the other. It
 * then picks InitPre or InitPost by whether a winner manager is set. OnResourcesLoaded applies the
 * standing textures and plays the matching open animation. Update and UpdateSecondsLeft share
 * secondsLeft to drive the countdown once per second.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Common.Enums;
using Zadzen.Common;
using Zadzen.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;
using Common.Operations.RequestAndResponse.Tournaments;
using Common.Operations.DataTransferObjects.Tournament;
using Common.Operations.DataTransferObjects;
using CustomNetwork.Operations;
using Assets.Scripts.User;

public class TournamentBreakdown : FightArenaBreakdown {

	// Common
	[SerializeField]
	private UILabel redName;
	[SerializeField]
	private UILabel blueName;
	[SerializeField]
	private UILabel redGym;
	[SerializeField]
	private UILabel blueGym;
	[SerializeField]
	private UISprite redLevel;
	[SerializeField]
	private UISprite blueLevel;

	[SerializeField]
	private GameObject prefightObject;
	[SerializeField]
	private GameObject postFightObject;

	[SerializeField]
	private GameObject vsGO;
	// End of Common

	// Post Fight fields
	[Header("Post Fight fields")]
	[SerializeField]
	private UILabel roundWonLabel;
	[SerializeField]
	private UILabel methodLabel;
	[SerializeField]
	private GameObject redWinnerUI;
	[SerializeField]
	private GameObject blueWinnerUI;
	// End of Post Fight fields

	// Prefight fields
	[Header("Prefight fields")]
	[SerializeField]
	private UILabel weightclassLabel;
	[SerializeField]
	private UILabel tierLabel;
	[SerializeField]
	private UILabel bestOfLabel;
	[SerializeField]
	private UILabel timeLeftLabel;
	[SerializeField]
	private UILabel dateLabel;
	[SerializeField]
	private UILabel timeLabel;

	[SerializeField]
	private UITexture redFighterTexture;
	[SerializeField]
	private UITexture blueFighterTexture;

	[SerializeField]
	private GameObject liveButton;

	[SerializeField]
	private Animator anim;
	// End of Prefight fields

	private FightDTO fightDTO;
	private TournamentBracketDTO bracketDTO;

	private FighterInfo redFighter;
	private FighterInfo blueFighter;

	/// <summary>
	/// Stage shown in the tier label through the localized stage string.
	/// </summary>
	private TournamentStages stage;

	/// <summary>
	/// Fallback target time in seconds used when the bracket has no NextRound. InitPost sets it to
	/// ten seconds from now, and LivePressed forwards it to the fight tunnel.
	/// </summary>
	private int nextStagePeriod;
	/// <summary>
	/// True only when the current user manages one of the two fighters. Only then can the countdown
	/// reveal the live button.
	/// </summary>
	private bool userInvolved;

	/// <summary>
	/// Starts below the -90 threshold that Update checks, so the countdown does nothing until
	/// UpdateSecondsLeft has set a real value.
	/// </summary>
	private int secondsLeft = -99;

	/// <summary>
	/// Seconds accumulated from Time.deltaTime since the last countdown step.
	/// </summary>
	private float tick;

    // Use this for initialization
    public void Init(TournamentBracketDTO _bracket, TournamentStages _stage, int _nextStagePeriod)
    {
		// Checking if sign of manager
		if (!_bracket.FirstFighterId.HasValue || !_bracket.SecondFighterId.HasValue) {
			// The bracket is missing a fighter. If either present fighter is recruited in the
			// user's own gym, the user is offered to leave. In the condition, && binds tighter
			// than ||, so each side checks one fighter fully.
			if (_bracket.FirstFighterId.HasValue &&
				Singleton<GymManager>.Instance.Gym.AllFighters.ContainsKey(_bracket.FirstFighterId.Value) &&
				Singleton<GymManager>.Instance.Gym.AllFighters[_bracket.FirstFighterId.Value].fighterSimpleDTO.IsRecruited ||
			    _bracket.SecondFighterId.HasValue &&
				Singleton<GymManager>.Instance.Gym.AllFighters.ContainsKey(_bracket.SecondFighterId.Value) &&
				Singleton<GymManager>.Instance.Gym.AllFighters[_bracket.SecondFighterId.Value].fighterSimpleDTO.IsRecruited) {
				Singleton<PopupSystem>.Instance.ShowConfirmationPopup(Util.GetTournamentLeavingStringWithCost(),
					() => {
							LeaveTournamentOp.SendRequest(
							(LeaveTournamentResponse response) => {
								Singleton<PopupSystem>.Instance.ShowMessagePopup("Tournament left.", () => {
									// Two OnBack calls follow a successful leave, so the screen
									// backs out two levels.
									OnBack();
									OnBack();
								});
							},
							new LeaveTournamentRequest(_bracket.TournamentId),
							(short returnCode) => {
								OperationErrorHandler.SimpleMessageShowPopup(returnCode);
							});
					}, OnBack);
			} else {
				Singleton<PopupSystem>.Instance.ShowMessagePopup("Still waiting for matchmaking...", OnBack);
			}
			return;
		}

		nextStagePeriod = _nextStagePeriod;

		bracketDTO = _bracket;
		stage = _stage;

		vsGO.SetActive(true);

		// Only a finished bracket needs the fight data; InitPost later builds the round breakdown
		// from the last fight in the bracket.
		if (bracketDTO.WinnerFighterId.HasValue) {
			
            FightDataOp.SendRequest((FightResponse response) => {
                fightDTO = response.GetFight();
                LoadFighterInfos();
            },
                new FightDataRequest(bracketDTO.GetFights().Last().Id),
                (short returnCode) => {
                    OperationErrorHandler.SimpleMessageShowPopup(returnCode, () => {
                        OnBack();
                    });
                });
            
		} else {
			LoadFighterInfos();
		}

		// Names, gyms and face icons are set right away from the bracket while the fighter details
		// still load asynchronously.
		redName.text = bracketDTO.FirstFighterName;
		blueName.text = bracketDTO.SecondFighterName;
		redGym.text = bracketDTO.FirstManagerGymName;
		blueGym.text = bracketDTO.SecondManagerGymName;

		playerIcon.mainTexture = Singleton<IconManager>.Instance.GetIcon(IconType.FighterFace, bracketDTO.FirstFighterId.Value);
		opponentIcon.mainTexture = Singleton<IconManager>.Instance.GetIcon(IconType.FighterFace, bracketDTO.SecondFighterId.Value);
	}

	/// <summary>
	/// The second fighter is requested only inside the first fighter's callback, so both red and
	/// blue are set before InitPre or InitPost runs. A failure in either request shows an error
	/// popup and leaves the screen unfilled.
	/// </summary>
	private void LoadFighterInfos() {

		Singleton<GymManager>.Instance.Gym.CompleteFighterFromID(bracketDTO.FirstFighterId.Value, (first) => {
			redFighter = first;

			Singleton<GymManager>.Instance.Gym.CompleteFighterFromID(bracketDTO.SecondFighterId.Value, (second) => {
				blueFighter = second;

				// This branch tests WinnerManagerId, while Init tests WinnerFighterId to decide
				// whether to fetch the fight.
				if (!bracketDTO.WinnerManagerId.HasValue) {
					InitPre();
				} else {
					InitPost();
				}

				// The level picks a numbered sprite, for example level 7 gives "save_numbers_7".
				redLevel.spriteName = "save_numbers_" + redFighter.Level;
				blueLevel.spriteName = "save_numbers_" + blueFighter.Level;

			}, (short returnCode) => {
				OperationErrorHandler.SimpleMessageShowPopup(returnCode);
			});

		}, (short returnCode) => {
			OperationErrorHandler.SimpleMessageShowPopup(returnCode);
		});
	}

	private void InitPre() {

		// User involved aka can start real fight
		userInvolved = bracketDTO.FirstManagerId == AccountState.User.Id ||
		               bracketDTO.SecondManagerId == AccountState.User.Id;

        // Preload fighters
        Singleton<IconManager>.Instance.PreloadFightersFromList(new Dictionary<long, FighterInfo>() {
            { redFighter.ID, redFighter },
            { blueFighter.ID, blueFighter }
        }, true);

		// Prefight GO
		prefightObject.SetActive(true);
		postFightObject.SetActive(false);

		tierLabel.text = Util.GetLocalizedStageString(stage);
		// With fights already played the next round is named. For example, 2 fights of 3 total
		// rounds gives "Round 3 of 3", and no fights gives "Best of 3".
		if (bracketDTO.GetFights().Count > 0) {
			bestOfLabel.text = string.Format("Round {0} of {1}",
				bracketDTO.GetFights().Count + 1,
				bracketDTO.TotalRounds);
		} else {
			bestOfLabel.text = string.Format("Best of {0}",
				bracketDTO.TotalRounds);
		}

		UpdateSecondsLeft();
	}

	public override void OnResourcesLoaded() {
		base.OnResourcesLoaded();
		redFighterTexture.mainTexture = Singleton<IconManager>.Instance.GetIcon(IconType.FighterStand, bracketDTO.FirstFighterId.Value);
		blueFighterTexture.mainTexture = Singleton<IconManager>.Instance.GetIcon(IconType.FighterStand, bracketDTO.SecondFighterId.Value);
		redFighterTexture.MakePixelPerfect();
		blueFighterTexture.MakePixelPerfect();

		// Uses the same WinnerManagerId test as LoadFighterInfos, so the animation matches the
		// object that InitPre or InitPost activated.
		if (!bracketDTO.WinnerManagerId.HasValue) {
			anim.SetTrigger("openPre");
		} else {
			anim.SetTrigger("openPost");
		}
	}

	private void InitPost() {

		// See result after 10 seconds
		nextStagePeriod = CustomDate.Now + 10;

		// Compares two nullable ids; a null winner fighter id only matches if the first id were
		// also null, which Init rules out.
		bool isFirstFighterWinner = bracketDTO.WinnerFighterId == bracketDTO.FirstFighterId;
		
		// Postfight GO
		prefightObject.SetActive(false);
		postFightObject.SetActive(true);
		redWinnerUI.SetActive(isFirstFighterWinner);
		blueWinnerUI.SetActive(!isFirstFighterWinner);

		// Without fight data, which Init fetches only when WinnerFighterId is set, only the winner
		// marker is shown.
		if (fightDTO == null) {
			return;
		}
		
		var fighterOne = new BreakdownScore(fightDTO, bracketDTO.FirstFighterId.Value);
		var fighterTwo = new BreakdownScore(fightDTO, bracketDTO.SecondFighterId.Value);

		StartCoroutine(PopulateRound(fighterOne, fighterTwo));
	}

	private void UpdateSecondsLeft() {
		// The bracket's NextRound wins over nextStagePeriod. If the chosen value is not positive,
		// the date and time labels are hidden and "TBA" is shown, although their text is still
		// written from that value.
		var next = bracketDTO.NextRound.HasValue ? bracketDTO.NextRound.Value : nextStagePeriod;
		if (next > 0) {
			// For example, next = now + 150 gives secondsLeft 150, shown as a time string.
			secondsLeft = next - CustomDate.Now;
			timeLeftLabel.text = Util.IntToTimeString(secondsLeft);
		} else {
			timeLabel.enabled = dateLabel.enabled = false;
			timeLeftLabel.text = "Date and time: TBA";
		}
		dateLabel.text = CustomDate.DateTimeFromSeconds(next).ToShortDateString();
		timeLabel.text = CustomDate.DateTimeFromSeconds(next).ToLocalTime().TimeOfDay.ToString();
	}

	private void Update() {

		// Steps once per second of accumulated frame time. At 119 seconds left an involved user
		// sees the live button. Once the count reaches 0, while it is still above -90, the label
		// is hidden.
		if (tick > 1f) {
			tick = 0;
			if (secondsLeft > 0) {
				secondsLeft--;
				timeLeftLabel.text = Util.IntToTimeString(secondsLeft);
				if (secondsLeft < 120 && userInvolved) {
					liveButton.SetActive(true);
				}
			} else if (secondsLeft > -90) {
				timeLeftLabel.enabled = false;
			}
		}

		tick += Time.deltaTime;
	}

	public override void ReturnTo(bool shouldAnimate = true) {
		base.ReturnTo(shouldAnimate);

		// Refresh the clock
		UpdateSecondsLeft();
	}

	public void LivePressed() {
		// The user's own fighter goes into the fight: red if the user is the first manager,
		// otherwise blue.
		Singleton<FightManager>.Instance.TournamentPreparationTunnel(bracketDTO.FirstManagerId == AccountState.User.Id ? redFighter : blueFighter,
			bracketDTO.BracketId, nextStagePeriod);
	}

	public void RedFighterInfo() {
		OpenFighterInfo(bracketDTO.FirstFighterId.Value);
	}

	public void BlueFighterInfo() {
		OpenFighterInfo(bracketDTO.SecondFighterId.Value);
	}

	private void OpenFighterInfo(long id) {
		// The fighter is completed first, then a fighter information screen opens with a new
		// FighterInfo built from its simple and additional data.
		Singleton<GymManager>.Instance.Gym.CompleteFighterFromID(id, (fighter) => {
			FighterInformation fiScreen = (FighterInformation)Singleton<ScreensManager>.Instance.OpenNewBundleScreen(MMAScreen_Type.Fighter_Information, true, false, true, true);
			fiScreen.Init(new FighterInfo(fighter.fighterSimpleDTO, fighter.fighterAdditionalDTO));
		}, (short returnCode) => {
			OperationErrorHandler.SimpleMessageShowPopup(returnCode);
		});
	}

	public override void RefreshScreen() {
		base.RefreshScreen();
		Singleton<ScreensManager>.Instance.GetCurrentTitleWithCross().SetNoTitleMode();
	}
}
