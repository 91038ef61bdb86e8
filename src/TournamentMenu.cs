/*
 * Tournament hub screen that lists the user's tournament sign-ups and offers the match types.
 * After two frames it calls base.Init and loads the teams of the owned fighters. GrabTeams runs
 * again on every return, so the highlight stays current. Leaving the screen loads the gym scene
 * unless the user went forward to the overview or is already in the gym. Developer accounts get
 * admin tools: a drop-down of signed-up tournaments and buttons that send admin operations for the
 * selected one, then reload the teams.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Common.Operations.DataTransferObjects.Tournament;
using CustomNetwork.Operations;
using Common.Enums;
using Common.Operations.RequestAndResponse;
using Common.Operations.RequestAndResponse.Tournaments;
using Common.Operations.DataTransferObjects;
using Zadzen.Operations.CustomOperations;
using Zadzen.Common;
using System.Linq;
using CustomNetwork;
using Assets.Scripts.User;

public class TournamentMenu : GridScreen {

	// Main screen UI
    private List<KeyValuePair<FighterInfo, TournamentTeamDTO>> pairs;
	private int lastSeen = 0;

	[SerializeField]
	private GameObject highlightObject;
	[SerializeField]
	private UILabel fighterNameLabel;
	[SerializeField]
	private UILabel tournamentNameLabel;
	[SerializeField]
	private UILabel stageLabel;
	[SerializeField]
	private GameObject adminToolButton;
	[SerializeField]
	private GameObject adminTools;

	/// <summary>
	/// Set by OnOverview and cleared in ReturnTo. While set, Close skips reloading the gym scene.
	/// </summary>
	private bool forwardClicked = false;
	// End

	// Admin tools UI
	[SerializeField]
	private DropDownGrid dropDown;
	[SerializeField]
	private UILabel selectedObjectLabel;
	
	/// <summary>
	/// Pairs that have a tournament team, rebuilt each time the admin tools open. The drop-down
	/// keys are indexes into this list.
	/// </summary>
	List<KeyValuePair<FighterInfo, TournamentTeamDTO>> signedUp;
	/// <summary>
	/// Index into signedUp used by every admin button. It defaults to 0, so the first signed-up
	/// entry is used until one is picked.
	/// </summary>
	byte selectedIndex;
	// End

	public override void Init() {
		StartCoroutine(InitFinal());
	}

	private IEnumerator InitFinal() {
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		// The cross button returns to the gym scene and opens the main screen instead of a plain
		// close.
		customCrossButtonAction = LoadGymAndOpenMain;

		lastSeen = PlayerPrefs.GetInt("LastSeenTournaments");
		pairs = new List<KeyValuePair<FighterInfo, TournamentTeamDTO>>();

		base.Init();
		GrabTeams(true);
	}

	private void GrabTeams(bool initial) {
		Singleton<PopupSystem>.Instance.ShowLoadingAnimation(null, null);
        // A loading animation covers the request. The highlight is shown only when the first pair
        // has a team, and the match type items are created only on the first load so returning
        // does not add duplicates.
        Util.GetTournamentTeams(Singleton<GymManager>.Instance.Gym.OwnedFighters, (List<KeyValuePair<FighterInfo, TournamentTeamDTO>> teams) => {
            pairs = teams;
            if (pairs.Count > 0 && pairs[0].Value != null) {
                DisplayHighlight();
            }
            if (initial) {
                FillMatchTypes();
            }
            Singleton<PopupSystem>.Instance.HideLoadingAnimation(-0.001f);
        });
    }

	public override void ReturnTo(bool shouldAnimate = true) {
		base.ReturnTo(shouldAnimate);
		GrabTeams(false);
		forwardClicked = false;
	}

	void DisplayHighlight() {
		highlightObject.SetActive(true);
		fighterNameLabel.text = pairs[0].Key.fighterSimpleDTO.Info.GetFighterInfo().GetFullname();
        tournamentNameLabel.text = Util.GetTournamentNameString((TournamentTierType)pairs[0].Value.GetTournament().Tier);
        // The placement stage is counted from the other end of the bracket, for example 4 total
        // stages and placement 1 give stage value 4. When the user is the tournament winner,
        // "Winner" is shown instead.
        stageLabel.text = pairs[0].Value.GetTournament().Winner == AccountState.User.Id ?
            "Winner" :
			Util.GetLocalizedStageString((TournamentStages)(pairs[0].Value.GetTournament().TotalStages + 1 - pairs[0].Value.TournamentPlacementStage));
	}

	private void FillMatchTypes() {
		GIBigSelect firstFighter = CreateNewGridItem().GetComponent<GIBigSelect>();
		firstFighter.Init("Fighter vs Fighter", new EventDelegate(this, "OnOverview"),
			MMAScreen_Type.Fight_Campaign_Index, "BigSelect_TopFighter", false, NotificationTypes.NONE, 0.77f, _screenAtlas);

		GIBigSelect team = CreateNewGridItem().GetComponent<GIBigSelect>();
		team.Init("Club Battle", new EventDelegate(this, "OnTeam"),
			MMAScreen_Type.Fight_Gym_FightersSelect, "MidSelect_TeamVsTeam", false, NotificationTypes.NONE, 1, _screenAtlas, false, true);

		Grid.Reposition();

		// Sequence if this is the first time
		if (sequenced) {
			StartCoroutine(PlaySequence(new List<GridItem> {
                    firstFighter,
					team
				}));
		}
	}

	public void OnTeam() {
		Singleton<PopupSystem>.Instance.ShowMessagePopup("Team vs Team isn't available yet.");
	}

    public override void Close() {
		// Going forward to the overview, or already being in the gym scene, closes directly.
		// Otherwise the gym scene is loaded and its items spawned before the base close runs.
		if(forwardClicked || SceneManagerHelper.ActiveSceneName == "GymScene") {
			base.Close();
		} else {
			Singleton<LoadingManager>.Instance.LoadGymScene(Singleton<GymManager>.Instance.Gym.Player.GymData.CurrentGymType,
				() => {
                    Singleton<GymDesignManager>.Instance.SpawnAllGymItems();
					base.Close();
				});
		}
    }

	private void LoadGymAndOpenMain() {
		Singleton<LoadingManager>.Instance.LoadGymScene(Singleton<GymManager>.Instance.Gym.Player.GymData.CurrentGymType,
			() => {
				Singleton<GymDesignManager>.Instance.SpawnAllGymItems();
				Singleton<ScreensManager>.Instance.OpenMainScreen(null, true);
			});
	}
	
	public override void RefreshScreen() {
		Singleton<ScreensManager>.Instance.GetCurrentTitleWithCross().SetNoTitleMode();
		base.RefreshScreen();
	}
	
	public void OnOverview() {
		Singleton<ScreensManager>.Instance.OpenNewNavigationPanel(MMANavigationPanel_Type.TitleWithCross);
		forwardClicked = true;
		// The overview receives the same pairs list that GrabTeams filled.
		TournamentOverview overview = (TournamentOverview)Singleton<ScreensManager>.Instance.OpenNewBundleScreen(MMAScreen_Type.Fight_Tournament_Overview, true, false, true, true);
		overview.Init(pairs);
	}

	public void JoinCustomClicked() {
		Singleton<PopupSystem>.Instance.ShowMessagePopup(I2.Loc.ScriptLocalization.Screens_Popup.featureNotAvailable);
	}

	public void CreateClicked() {
		Singleton<PopupSystem>.Instance.ShowMessagePopup(I2.Loc.ScriptLocalization.Screens_Popup.featureNotAvailable);
	}

	public void OpenAdminTools() {
		// Only Developer accounts pass; everyone else gets a refusal popup.
		if(AccountState.User.authorizationlevel != UserAuthorizationLevel.Developer) {
			Singleton<PopupSystem>.Instance.ShowMessagePopup("You're not authorized to do that.");
			return;
		}
		
		signedUp = pairs.FindAll(o => o.Value != null);

		Dictionary<byte, string> dict = new Dictionary<byte, string>();
		if(signedUp.Count < 1) {
			Singleton<PopupSystem>.Instance.ShowMessagePopup("Join at least one tournament first.");
			return;
		}
		foreach (KeyValuePair<FighterInfo, TournamentTeamDTO> kvp in signedUp) {
			// Each key is the position of the entry in signedUp, found by matching its fighter,
			// and the label joins the tournament id with the fighter's full name.
			dict.Add((byte)signedUp.FindIndex(o => o.Key == kvp.Key),
				kvp.Value.GetTournament().TournamentId + " (" + kvp.Key.fighterSimpleDTO.Info.GetFighterInfo().GetFullname() + ")");
		}

		adminTools.SetActive(true);
		dropDown.Init(dict, TournamentSelected);
		dropDown.ToggleOpen();
		dropDown.ToggleOpen();
	}
	
	void TournamentSelected(KeyValuePair<byte, string> kvp, bool b) {
		// Keeps the list index from the drop-down key and shows the chosen label.
		selectedIndex = kvp.Key;
		selectedObjectLabel.text = kvp.Value;
	}

	public void AutofillPressed() {
		// Sends the auto fill operation for the selected tournament. On success the popup's close
		// reloads the teams, and any failure code shows a fixed message.
		AdminTournamentOp.SendRequest((AdminTournamentResponse response) => {
            Singleton<PopupSystem>.Instance.ShowMessagePopup("Success!", () => GrabTeams(false));
		}, new AdminTournamentRequest(signedUp[selectedIndex].Value.GetTournament().TournamentId, AdminTournamentOperation.AutoFill), (short a) => {
			Singleton<PopupSystem>.Instance.ShowMessagePopup("Sven sa att det blev fel...");
		});
	}

	public void StartNowPressed() {
		// Same flow as AutofillPressed, with the start now operation.
		AdminTournamentOp.SendRequest((AdminTournamentResponse response) => {
            Singleton<PopupSystem>.Instance.ShowMessagePopup("Success!", () => GrabTeams(false));
		}, new AdminTournamentRequest(signedUp[selectedIndex].Value.GetTournament().TournamentId, AdminTournamentOperation.StartNow), (short a) => {
			Singleton<PopupSystem>.Instance.ShowMessagePopup("Sven sa att det blev fel...");
		});
	}

	public void ProceedPressed() {
		// Same flow as AutofillPressed, with the proceed operation.
		AdminTournamentOp.SendRequest((AdminTournamentResponse response) => {
            Singleton<PopupSystem>.Instance.ShowMessagePopup("Success!", () => GrabTeams(false));
		}, new AdminTournamentRequest(signedUp[selectedIndex].Value.GetTournament().TournamentId, AdminTournamentOperation.Proceed), (short a) => {
			Singleton<PopupSystem>.Instance.ShowMessagePopup("Sven sa att det blev fel...");
		});
	}

	public void CloseAdminTools() {
		adminTools.SetActive(false);
	}
}
