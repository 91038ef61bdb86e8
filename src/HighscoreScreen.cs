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

	protected byte? currentRegion;
	protected byte? currentFilter;
	protected Vector3 userRank = Vector3.zero;
	protected List<DropDownGrid> allDropdowns = null;
	protected byte localRegion;

	public override void OnResourcesLoaded ()
	{
		base.OnResourcesLoaded ();
		currentRegion = 0;
		allDropdowns = new List<DropDownGrid>();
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
		returner.Add(0xff, ScriptLocalization.Game_Common.region_global);
		foreach(byte key in Storage.GetGrid<RegionGSI>().Keys) {
			returner.Add(key, Storage.GetGrid<RegionGSI>().Get(key).Name);
		}
		returner.Add(0, Storage.GetGrid<NationalityGSI>().Get(AccountState.User.NationalityID).Name);
		return returner;
	}

	protected virtual Dictionary<byte, string> GetFilterDic ()
	{
		Dictionary<byte, string> returner = new Dictionary<byte, string>();
		returner.Add(0, "Top Ranks");
		returner.Add(1, "Your Rank");
		returner.Add(2, "Friends");
		return returner;
	}

	protected RegionSituation GetRegionSituation ()
	{
		if (currentRegion == null) {
			return RegionSituation.GLOBAL;
		}
		if (currentRegion == 0) {
			return RegionSituation.LOCAL;
		}
		return RegionSituation.REGIONAL;
	}

	private bool MyFilterAvailable ()
	{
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
		if (currentFilter == 2 && !FriendFilterAvailable()) {
			currentFilter = 1;
		}
		if (currentFilter == 1 && !MyFilterAvailable()) {
			currentFilter = 0;
		}
		filterDropdown.ExternalSelection(currentFilter.Value);
		filterLabel.text = filterDropdown.GetSelectedValue().Value;
	}

	private void ForceOffRegions ()
	{
		if (currentFilter == 1 && !MyFilterAvailable()) {
			currentRegion = 0xff;
		}
		else if (currentFilter == 2 && !FriendFilterAvailable()) {
			currentRegion = 0xff;
		}
		else {
			return;
		}
		regionDropdown.ExternalSelection(currentRegion.Value);
		regionLabel.text = regionDropdown.GetSelectedValue().Value;
	}

	protected void RegionChosen (KeyValuePair<byte, string> _region, bool reset)
	{
		if (_region.Key == 0xff) {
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
		regionDropdown.gameObject.SetActive(currentFilter == 0);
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
		return Mathf.Max(0, currentFilter == 1 ? (int)myRank - 3 + startPlace : startPlace);
	}

	protected virtual byte? GetNationality ()
	{
		if (currentRegion == 0) {
			// country
			return AccountState.User.NationalityID;
		}
		return null;
	}

	protected virtual byte? GetRegion ()
	{
		if (currentRegion == 0 || currentRegion == 0xff) {
			return null;
		}
		return currentRegion;
	}

	protected void CloseAllDropdowns ()
	{
		if (allDropdowns != null) allDropdowns.FindAll(o => o.isUp).ForEach(o => o.ToggleOpen());
	}
}
