/*
 * Lists owned fighters with their tournament teams and routes a tap either to live tournament
 * preparation or to a tournament options screen. Init(pairs) stores the pairs and queues an icon
 * request. When resources report loaded, the long Init runs once and builds a
 * TournamentFighterTable child. Returning to the screen refetches teams from the owned fighters
 * and re-initialises the same table. The "LastSeenTournaments" preference supplies the last-seen
 * stamp the table receives.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.User;
using Common.Operations.DataTransferObjects.Tournament;
using UnityEngine;

public class TournamentOverview : FighterSelect
{
	private FighterInfo selectedFighter;
	private FighterInfo opponentFighter;

	private Action<FighterInformationElements, bool> ClickCallback;

	private List<KeyValuePair<FighterInfo, TournamentTeamDTO>> pairs;

	private bool alreadyLoaded;
	private TournamentFighterTable fighterTable;
	private int lastSeen;

	public void Init(List<KeyValuePair<FighterInfo, TournamentTeamDTO>> _pairs)
	{
		Singleton<ScreensManager>.Instance.GetCurrentTitleWithCross().SetNoTitleMode();
		pairs = _pairs;
		Singleton<IconManager>.Instance.QueueRequest(this);
	}

	public override void RequestResources()
	{
		Singleton<IconManager>.Instance.PreloadFightersFromList(Singleton<GymManager>.Instance.Gym.OwnedFighters);
	}

	public override void OnResourcesLoaded()
	{
		// Guards against building a second table if loading is reported again.
		if (!alreadyLoaded)
		{
			Init(OnFighterClick, null, false, true, true, MMAScreen_Type.Fight_Quick_Found);
			alreadyLoaded = true;
		}
	}

	public void Init(Action<FighterInformationElements, bool> fighterClickCallback, Action<FighterInfo, bool> fighterTickClickCallback, bool _ignoreCD, bool IsRecruit, bool isGymFighters, MMAScreen_Type navScreen)
	{
		ignoreCD = _ignoreCD;
		showRecruit = IsRecruit;
		Init();
		FighterTickClickCallback = fighterTickClickCallback;
		ClickCallback = fighterClickCallback;
		fighterTable = NGUITools.AddChild(gameObject, FightersTablePrefab.gameObject)
			.GetComponent<TournamentFighterTable>();
		// PlayerPrefs.GetInt returns 0 when the key was never set, so a first visit starts from 0.
		lastSeen = PlayerPrefs.GetInt("LastSeenTournaments");
		// Only this first setup passes ResetLastSeen; refreshes pass no callback.
		fighterTable.Init(pairs, fighterClickCallback, null, lastSeen, ResetLastSeen);
	}

	public override void ReturnTo(bool shouldAnimate = true)
	{
		// Always returns without animation, whatever shouldAnimate says.
		base.ReturnTo(false);
		// The team fetch completes later, so the scroll and status resets below act on the table
		// before it is re-initialised.
		RefreshPairs();
		fighterTable.ResetScroll();
		fighterTable.ResetStatuses();
	}

	private void OnFighterClick(FighterInformationElements theFighter, bool isLive)
	{
		var tournamentFighterInformation = theFighter as TournamentFighterInformation;
		selectedFighter = theFighter.FighterBase;
		if (isLive)
		{
			// Live fights go straight to preparation, using the bracket and the next stage period
			// (its default when unset) from the element's team.
			Singleton<FightManager>.Instance.TournamentPreparationTunnel(selectedFighter, tournamentFighterInformation.tournamentTeamDTO.BracketId, tournamentFighterInformation.tournamentTeamDTO.GetTournament().NextStagePeriod.GetValueOrDefault());
		}
		else
		{
			// Otherwise opens the options screen for just this fighter.
			var tournamentOptionsScreen = (TournamentOptionsScreen)Singleton<ScreensManager>.Instance.OpenNewBundleScreen(MMAScreen_Type.Fight_Tournament_Options, isForward: true);
			tournamentOptionsScreen.Init(new List<FighterInfo>
			{
				selectedFighter
			});
		}
	}

	public override void RefreshScreen()
	{
		base.RefreshScreen();
		Singleton<ScreensManager>.Instance.GetCurrentTitleWithCross().SetNoTitleMode();
		fighterTable.ResetScroll();
	}

	public void RefreshPairs()
	{
		Util.GetTournamentTeams(Singleton<GymManager>.Instance.Gym.OwnedFighters, delegate(List<KeyValuePair<FighterInfo, TournamentTeamDTO>> teams)
		{
			pairs = teams;
			// Keeps the lastSeen value already held rather than rereading the preference.
			fighterTable.Init(pairs, ClickCallback, null, lastSeen, null);
		});
	}

	private void ResetLastSeen()
	{
		// Keeps the previous stamp in the field before overwriting the stored one with now. For
		// example, with 1000 stored and now at 2000, lastSeen becomes 1000 and the preference
		// becomes 2000.
		lastSeen = PlayerPrefs.GetInt("LastSeenTournaments");
		PlayerPrefs.SetInt("LastSeenTournaments", Zadzen.Common.CustomDate.Now);
	}
}
