/*
 * Runs a leaderboard screen with two linked dropdowns: one picks a scope (global, a region, or the
 * user's country) and one picks a filter (top ranks, the user's rank, friends). A choice in either
 * dropdown updates its field, pushes the other dropdown back to a combination the rules allow, and
 * reloads the list through ResetData when asked. OnResourcesLoaded must run first, because it
 * builds the dropdowns and computes localRegion.
 */
using Common.Models.StorageModels.GridStorageItems;
using Zadzen.Storage;
using System.Collections.Generic;
using UnityEngine;
using Zadzen.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;
using Common.Operations.DataTransferObjects;
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Logger;
using I2.Loc;
using Common.Enums;
using CustomNetwork.Operations;
using Zadzen.Analytics;

public class HighscoreScreen : InfiniteGridScreen {
	[SerializeField]
	protected DropDownGrid regionDropdown;
	[SerializeField]
	protected DropDownGrid filterDropdown;
	[SerializeField]
	protected UILabel regionLabel;
	[SerializeField]
	protected UILabel filterLabel;

	protected enum RegionSituation {
		LOCAL,
		REGIONAL,
		GLOBAL
	}

	/// <summary>
	/// RegionChosen stores null for the global entry and the region key otherwise; currentFilter
	/// stays null until a filter is first chosen.
	/// </summary>
	protected byte? currentRegion;
	protected byte? currentFilter;
	/// <summary>
	/// GetModifiedStartValue reads x for the global scope, y for a regional scope and z for the
	/// national scope.
	/// </summary>
	protected Vector3 userRank = Vector3.zero;
	protected List<DropDownGrid> allDropdowns = null;
	protected byte localRegion;

	public override void OnResourcesLoaded ()
	{
		base.OnResourcesLoaded ();
		currentRegion = (byte)Regions.National;
		allDropdowns = new List<DropDownGrid>();
		// This is the region that holds the user's country, and it keeps Your Rank allowed when
		// that region is picked.
		localRegion = Storage.GetGrid<NationalityGSI>().Get(AccountState.User.NationalityID).RegionId;
		regionDropdown.Init(GetRegionDic(), RegionChosen, ShakeFilterButton);
		allDropdowns.Add(regionDropdown);
		filterDropdown.Init(GetFilterDic(), FilterChosen, null);
		allDropdowns.Add(filterDropdown);

		ResetData(true);
	}

	private Dictionary<byte, string> GetRegionDic ()
	{
		Dictionary<byte, string> returner = new Dictionary<byte, string>();
		returner.Add((byte)Regions.None, ScriptLocalization.Game_Common.region_global);
		foreach(byte key in Storage.GetGrid<RegionGSI>().Keys) {
			returner.Add(key, Storage.GetGrid<RegionGSI>().Get(key).Name);
		}
		returner.Add((byte)Regions.National, Storage.GetGrid<NationalityGSI>().Get(AccountState.User.NationalityID).Name);
		return returner;
	}

	protected virtual Dictionary<byte, string> GetFilterDic ()
	{
		Dictionary<byte, string> returner = new Dictionary<byte, string>();
		returner.Add((byte)Filters.Top, "Top Ranks");
		returner.Add((byte)Filters.Local, "Your Rank");
		returner.Add((byte)Filters.Friends, "Friends");
		return returner;
	}

	protected RegionSituation GetRegionSituation ()
	{
		if (currentRegion == null) {
			return RegionSituation.GLOBAL;
		}
		if (currentRegion == (byte)Regions.National) {
			return RegionSituation.LOCAL;
		}
		return RegionSituation.REGIONAL;
	}

	private bool MyFilterAvailable ()
	{
		// Your Rank needs a scope that contains the user: global, their own country, or the region
		// that holds their country.
		return GetRegionSituation() == RegionSituation.GLOBAL || currentRegion == localRegion || GetRegionSituation() == RegionSituation.LOCAL;
	}

	private bool FriendFilterAvailable ()
	{
		return GetRegionSituation() == RegionSituation.GLOBAL;
	}

	private void ForceOffFilters ()
	{
		if (currentFilter == null) {
			return;
		}
		// The checks run in order so a demotion cascades: Friends chosen in a region that is not
		// the user's falls to Local, then to Top.
		if (currentFilter == (byte)Filters.Friends && !FriendFilterAvailable()) {
			currentFilter = (byte)Filters.Local;
		}
		if (currentFilter == (byte)Filters.Local && !MyFilterAvailable()) {
			currentFilter = (byte)Filters.Top;
		}
		filterDropdown.ExternalSelection(currentFilter.Value);
		filterLabel.text = filterDropdown.GetSelectedValue().Value;
	}

	private void ForceOffRegions ()
	{
		// Here the filter wins, and the region resets to the global entry when the chosen filter
		// cannot apply to it.
		if (currentFilter == (byte)Filters.Local && !MyFilterAvailable()) {
			currentRegion = (byte)Regions.None;
		}
		else if (currentFilter == (byte)Filters.Friends && !FriendFilterAvailable()) {
			currentRegion = (byte)Regions.None;
		}
		else {
			return;
		}
		regionDropdown.ExternalSelection(currentRegion.Value);
		regionLabel.text = regionDropdown.GetSelectedValue().Value;
	}

	protected void RegionChosen (KeyValuePair<byte, string> _region, bool reset)
	{
		if (_region.Key == (byte)Regions.None) {
			currentRegion = null;
		}
		else {
			currentRegion = _region.Key;
		}
		regionLabel.text = _region.Value;
		ForceOffFilters();
		if (reset) {
			ResetData(true);
		}
	}

	protected virtual void FilterChosen (KeyValuePair<byte, string> _filter, bool reset)
	{
		currentFilter = _filter.Key;
		filterLabel.text = _filter.Value;
		// Only Top Ranks lets the user pick a region.
		regionDropdown.gameObject.SetActive(currentFilter == (byte)Filters.Top);
		ForceOffRegions();
		if (reset) {
			ResetData(true);
		}
	}

	[SerializeField]
	private TweenPosition filterShaker;

	protected void ShakeFilterButton ()
	{
		filterShaker.ResetToBeginning();
		filterShaker.PlayForward();
	}

	public void SeeRegions ()
	{
		// Opening one dropdown first closes the others; if this one is already open, ToggleOpen
		// just closes it.
		if (!regionDropdown.isUp) {
			CloseAllDropdowns();
		}
		regionDropdown.ToggleOpen();
	}

	public void SeeFilters ()
	{
		if (!filterDropdown.isUp) {
			CloseAllDropdowns();
		}
		filterDropdown.ToggleOpen();
	}

	public override void Close ()
	{
		CloseAllDropdowns();
		base.Close ();
	}

	protected int GetModifiedStartValue (int startPlace)
	{
		float myRank = userRank.x;
		if (GetNationality() != null) {
			myRank = userRank.z;
		}
		else if (GetRegion() != null) {
			myRank = userRank.y;
		}
		// Your Rank starts the list three places above the user's rank, clamped at zero: rank 10
		// with startPlace 0 gives 7, and rank 2 gives 0.
		return Mathf.Max(0, currentFilter == (byte)Filters.Local ? (int)myRank - 3 + startPlace : startPlace);
	}

	protected virtual byte? GetNationality ()
	{
		if (currentRegion == (byte)Regions.National) {
			// country
			return AccountState.User.NationalityID;
		}
		return null;
	}

	protected virtual byte? GetRegion ()
	{
		// Only a picked region key gets through; the country scope, the global entry and null all
		// give null.
		if (currentRegion == (byte)Regions.National || currentRegion == (byte)Regions.None) {
			return null;
		}
		return currentRegion;
	}

	protected void CloseAllDropdowns ()
	{
		// The list is null until OnResourcesLoaded runs; FindAll copies the open dropdowns, so
		// toggling never alters the list being walked.
		if (allDropdowns != null) allDropdowns.FindAll(o => o.isUp).ForEach(o => o.ToggleOpen());
	}
}
