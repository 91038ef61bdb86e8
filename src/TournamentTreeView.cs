/*
 * Draws a tournament bracket as stage columns that scroll together, alongside a belt image and the
 * reward list. Init builds one TournamentStageGrid per stage and subscribes each to
 * ScrollListeners. RequestResources asks the bracket handler for appearances. OnResourcesLoaded
 * hands the brackets to TournamentBuilder with GenerateModules as the callback.
 * ModuleGenerationComplete then trims the tier grid, loads rewards, repositions the stage grids,
 * and schedules centring. Update pushes the current scroll position to every stage grid each
 * frame.
 */
using System.Collections;
using System.Collections.Generic;
using Common.Operations.DataTransferObjects;
using Common.Operations.DataTransferObjects.Tournament;
using Common.Operations.RequestAndResponse.Tournaments;
using UnityEngine;

public class TournamentTreeView : MMAScreen
{
	/// <summary>
	/// scrollX arrives already mapped through Mathfx.Sinerp, while scrollY is the raw vertical bar
	/// value.
	/// </summary>
	public delegate void TournamentScrollEventHandler(float scrollX, float scrollY);

	[SerializeField]
	private BracketsAndModules bracketHandler;

	[SerializeField]
	private UIGrid tierGrid;

	[SerializeField]
	public UIScrollView vertical;

	[SerializeField]
	private UICenterOnChild verticalCenterer;

	[SerializeField]
	private GameObject successPopupPrefab;

	[SerializeField]
	private GameObject stageGridPrefab;

	[SerializeField]
	private UIGrid stageParent;

	[SerializeField]
	private IndicatorGrid indicatorGrid;

	[SerializeField]
	public GameObject infoButton;

	[SerializeField]
	private UITexture beltTexture;

	[SerializeField]
	private MultiCurrencyDisplay rewardDisplay;

	public TournamentDTO dto;
	private float maxLength;

	private List<TournamentStageGrid> stageGrids;
	private bool alreadyClaimed;
	private short finalPlacement;

	[HideInInspector]
	public Transform centeringTarget;
	/// <summary>
	/// Set while CenteringScrollUpdate loops and cleared by HorizontalCenteringDone.
	/// </summary>
	private bool centerScrolling;
	private float lastX;

	public event TournamentScrollEventHandler ScrollListeners;

	public void Init(TournamentDTO _dto, bool _alreadyClaimed, short _finalPlacement)
	{
		finalPlacement = _finalPlacement;
		stageGrids = new List<TournamentStageGrid>();
		alreadyClaimed = _alreadyClaimed;
		customCrossButtonAction = LoadGymAndOpenMain;
		dto = _dto;
		// Example with four stages: the first argument runs 3, 2, 1, 0, the step is 1/3, and the
		// last argument runs -1 to 2.
		for (int i = 0; i < dto.TotalStages; i++)
		{
			GameObject stageGridObject = NGUITools.AddChild(stageParent.gameObject, stageGridPrefab);
			TournamentStageGrid stageGrid = stageGridObject.GetComponent<TournamentStageGrid>();
			stageGrid.Init(dto.TotalStages - (i + 1), 1f / (dto.TotalStages - 1), i - 1);
			ScrollListeners += stageGrid.ScrollUpdated;
			// Names count down from TotalStages so that the alphabetic sort below orders the
			// columns.
			stageGridObject.name = (dto.TotalStages - i).ToString();
			stageGrids.Add(stageGrid);
		}
		stageParent.sorting = UIGrid.Sorting.Alphabetic;
		stageParent.Reposition();
		maxLength = Mathf.Pow(2f, dto.TotalStages - 2);
		bracketHandler.Init();
		Singleton<IconManager>.Instance.QueueRequest(this);
		// The belt image is picked by tier plus one, so tier 0 loads "belt1".
		beltTexture.mainTexture = (Resources.Load($"belt{dto.Tier + 1}") as Texture);
	}

	public override void RequestResources()
	{
		bracketHandler.FetchAppearances();
	}

	public void ProvideAppearances(Dictionary<long, FighterAppearanceDTO> appearances)
	{
		Singleton<IconManager>.Instance.PreloadFightersFromAppearanceDTOs(appearances);
	}

	public Transform GetStageGridTransform(int index)
	{
		// Indexes stage grids in creation order, where index 0 is the grid named after
		// TotalStages.
		return stageGrids[index].grid.transform;
	}

	public void ModuleGenerationComplete()
	{
		SetupTierGrid();
		// The placement popup is wanted only when the reward is unclaimed and the placement is
		// positive.
		ShowRewards(!alreadyClaimed && finalPlacement > 0);
		foreach (TournamentStageGrid stageGrid in stageGrids)
		{
			stageGrid.grid.Reposition();
		}
		// Invoke finds the method by name, so the string must match DelayedCentering exactly.
		Invoke("DelayedCentering", 0.3f);
		// Developer accounts get an automatic fill request after five seconds.
		if (AccountState.User.authorizationlevel == Common.Enums.UserAuthorizationLevel.Developer)
			Invoke("AutofillPressed", 5f);
	}

	public void AutofillPressed()
	{
		var data = new AdminTournamentRequest(dto.TournamentId, AdminTournamentOperation.AutoFill);
		// A successful fill does nothing here; errors show a popup.
		CustomNetwork.Operations.AdminTournamentOp.SendRequest(delegate
		{
		}, data, delegate(short returnCode)
		{
			OperationErrorHandler.SimpleMessageShowPopup(returnCode);
		});
	}

	private void SetupTierGrid()
	{
		// Hides the leading children and keeps the last TotalStages + 1. For example, 8 children
		// and 4 stages hide indices 0 to 2 and keep 5.
		for (int i = 0; i < tierGrid.transform.childCount - (dto.TotalStages + 1); i++)
		{
			tierGrid.transform.GetChild(i).gameObject.SetActive(value: false);
		}
		// Each tier cell takes the mother module's width.
		tierGrid.cellWidth = bracketHandler.motherModule.GetWidth();
		tierGrid.Reposition();
	}

	public override void OnResourcesLoaded()
	{
		base.OnResourcesLoaded();
		Singleton<TournamentBuilder>.Instance.Init(bracketHandler.brackets, dto.TotalStages, bracketHandler.GenerateModules);
	}

	private void ShowRewards(bool showPopup)
	{
		// A null placement fetches the full reward list for the display; a second request with
		// finalPlacement feeds the popup.
		var data = new ListTournamentRewardsRequest(dto.TournamentId, null);
		CustomNetwork.Operations.ListTournamentRewardsOp.SendRequest(delegate(ListTournamentRewardsResponse fullResponse)
		{
			rewardDisplay.Init(fullResponse.GetTournamentRewards());
			if (showPopup)
			{
				var placementRequest = new ListTournamentRewardsRequest(dto.TournamentId, finalPlacement);
				// This request is sent only after the full list has arrived, so a failed first
				// request also skips the popup.
				CustomNetwork.Operations.ListTournamentRewardsOp.SendRequest(delegate(ListTournamentRewardsResponse partResponse)
				{
					SuccessPopup_Reward popup = NGUITools.AddChild(gameObject, successPopupPrefab).GetComponent<SuccessPopup_Reward>();
					// The popup's callback is ClaimReward, and it shows the same belt image as the
					// screen.
					popup.Init(ClaimReward, Resources.Load($"belt{dto.Tier + 1}") as Texture);
					popup.InputReward(partResponse.GetTournamentRewards());
				}, placementRequest, delegate(short returnCode)
				{
					OperationErrorHandler.SimpleMessageShowPopup(returnCode);
				});
			}
		}, data, delegate(short returnCode)
		{
			OperationErrorHandler.SimpleMessageShowPopup(returnCode);
		});
	}

	private void ClaimReward()
	{
		ClaimTournamentRewardsRequest data = new ClaimTournamentRewardsRequest(dto.TournamentId);
		// A successful claim needs no handling here; only errors show a popup.
		CustomNetwork.Operations.ClaimTournamentRewardsOp.SendRequest(delegate
		{
		}, data, delegate(short returnCode)
		{
			OperationErrorHandler.SimpleMessageShowPopup(returnCode);
		});
	}

	public void DelayedCentering()
	{
		if (centeringTarget != null)
		{
			// Removing before adding keeps exactly one subscription, even though Update can call
			// this repeatedly.
			verticalCenterer.onFinished -= HorizontalCenteringDone;
			verticalCenterer.onFinished += HorizontalCenteringDone;
			verticalCenterer.CenterOn(centeringTarget);
		}
	}

	private void HorizontalCenteringDone()
	{
		centerScrolling = false;
		// Turns the centring component off once it reports finished.
		verticalCenterer.enabled = false;
	}

	/// <summary>
	/// While the flag holds, rebroadcasts the scroll position every frame with input blocked, then
	/// restores input.
	/// </summary>
	private IEnumerator CenteringScrollUpdate()
	{
		centerScrolling = true;
		vertical.disableInput = true;
		while (centerScrolling)
		{
			ScrollChanged();
			yield return new WaitForEndOfFrame();
		}
		vertical.disableInput = false;
	}

	public void ScrollChanged()
	{
		if (ScrollListeners != null)
		{
			ScrollListeners(Mathfx.Sinerp(0f, 1f, vertical.horizontalScrollBar.value), vertical.verticalScrollBar.value);
		}
	}

	public void InfoClicked()
	{
		if (bracketHandler.selectedBracket == null)
		{
			return;
		}
		TournamentBreakdown breakdown = (TournamentBreakdown)Singleton<ScreensManager>.Instance.OpenNewBundleScreen(MMAScreen_Type.Fight_Tournament_FightInfo, true, false, true, true);
		// Converts the current stage into a TournamentStages value by counting from the end. With
		// 4 stages, CurrentStage 1 gives 4 and CurrentStage 4 gives 1.
		breakdown.Init(bracketHandler.selectedBracket, (TournamentStages)(dto.TotalStages + 1 - (int)dto.CurrentStage), dto.NextStagePeriod.GetValueOrDefault());
	}

	private void Update()
	{
		ScrollChanged();
		// Releasing the right mouse button re-centres on the target.
		if (Input.GetMouseButtonUp(1))
		{
			DelayedCentering();
		}
	}

	private void LoadGymAndOpenMain()
	{
		// The cross button reloads the gym scene, then spawns its items and opens the main screen.
		Singleton<LoadingManager>.Instance.LoadGymScene(Singleton<GymManager>.Instance.Gym.Player.GymData.CurrentGymType, delegate
		{
			Singleton<GymDesignManager>.Instance.SpawnAllGymItems();
			Singleton<ScreensManager>.Instance.OpenMainScreen();
		});
	}
}
