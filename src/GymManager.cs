/*
 * Holds the player's gym and the fighter level tables. After UpdateData clears the load flags,
 * StartSetData fills the player's gym data from the current gym type and adds the supplied items.
 * LateUpdate watches the resulting validity flag and stamps lastLoadedDataTime when data becomes
 * valid. The skill-point helpers turn a fighter's total points into progress within its level
 * using the level caps from storage. The remaining methods send gym item sell, place and remove
 * requests and report the outcome through callbacks.
 */
using Common.Helpers;
using Common.Models.StorageModels.GridStorageItems;
using Common.Operations.DataTransferObjects;
using System;
using System.Collections.Generic;
using Zadzen.Operations.CustomOperations;
using System.Linq;
using UnityEngine;
using Zadzen.Logger;
using Zadzen.Storage;


public class GymManager : Singleton<GymManager>
{
    public DateTime lastLoadedDataTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    public bool firstTimeMain = true;

    private bool errorLoading = false;
    private bool playerDataLoaded = false;
    private bool dataValidBefore = false;

    private Dictionary<byte, int> _levelCaps;
    public Gym Gym {get; private set;}

    /// <summary>
    /// Data is valid only after StartSetData has run since the last UpdateData and no loading error
    /// is flagged.
    /// </summary>
    public bool IsDataValid
    {
        get { return !errorLoading && playerDataLoaded; }
    }

    public void Init()
    {
        Gym = new Gym();
    }

    /// <summary>
    /// Edge detection: the timestamp is set only on a change from invalid to valid, not on every
    /// frame while valid.
    /// </summary>
    void LateUpdate()
    {
        // This will allow us to detect when data is reloaded, and when any transitions should take place. 
        if (dataValidBefore != this.IsDataValid)
        {
            if(this.IsDataValid == true)
            {
                this.lastLoadedDataTime = DateTime.Now;
            }
            dataValidBefore = this.IsDataValid;
        }
    }

    /// <summary>
    /// Makes IsDataValid false, so the next StartSetData counts as a fresh load in LateUpdate.
    /// </summary>
    public void UpdateData()
    {
        errorLoading = false;
        playerDataLoaded = false;
    }

    /// <summary>
    /// Requires Gym.CurrentGymTypeGRSI and its location to be set. Items go through
    /// UpdateOrAddItem, so an item that already exists is updated, not added twice.
    /// </summary>
    public void StartSetData(IEnumerable<GymItemDTO> gymItems)
    {
			playerDataLoaded = true;

			this.Gym.Player.GymData.Name = this.Gym.CurrentGymTypeGRSI.Name;
			this.Gym.Player.GymData.Tier = this.Gym.CurrentGymTypeGRSI.Tier;
			this.Gym.Player.GymData.Description = this.Gym.CurrentGymTypeGRSI.Description;
			this.Gym.Player.GymData.MembersLimit = this.Gym.CurrentGymTypeGRSI.MembersLimit;
			this.Gym.Player.GymData.PersonnelLimit = this.Gym.CurrentGymTypeGRSI.PersonnelLimit;
			this.Gym.Player.GymData.SpaceLimit = this.Gym.CurrentGymTypeGRSI.SpaceLimit;
			this.Gym.Player.GymData.Location =    this.Gym.CurrentGymTypeGRSI.LocationGRSI.Name;
			this.Gym.Player.GymData.GoldUpkeep = this.Gym.CurrentGymTypeGRSI.GoldUpkeep;
			this.Gym.Player.GymData.LastSelectedFighters = new List<int>();

			foreach (var value in gymItems)
			{
				this.Gym.UpdateOrAddItem(value);
			}
    }

	/// <summary>
	/// Built once from the fighter level grid, mapping each level to its skill-point cap, and
	/// cached for the rest of the session. A duplicate level in the grid would make Add throw.
	/// </summary>
	public Dictionary<byte, int> LevelCaps
	{
		get
		{
			if (_levelCaps == null)
			{
				_levelCaps = new Dictionary<byte, int>();

				foreach (var fighterLevel in Storage.GetGrid<FighterLevelGSI>().Values)
				{
					_levelCaps.Add(fighterLevel.Value.Level, fighterLevel.Value.SkillPoints);
				}
			}
			return _levelCaps;
		}
		set {}
	}

	public byte GetMaxLevel ()
	{
		// Relies on the grid's key order: it returns the last key, not a computed maximum.
		return Storage.GetGrid<FighterLevelGSI>().Keys.Last();
	}

    /// <summary>
    /// With caps {1:100, 2:250}, if GetFighterLevel returns level 2 for 180 points, the result is
    /// 250 minus 100, which is 150. At the highest level in the table it returns 0.
    /// </summary>
    public int GetSkillpointsThresholdForNextLevel(int skillpoints)
	{
        byte level = FighterSkillHelper.GetFighterLevel(skillpoints);
		int levelThreshold = LevelCaps[level];

		if (level == LevelCaps.Keys.Max())
		{
			return 0;
		}

		return levelThreshold - SkillpointsForLastLevel(level);
	}

	public int SkillpointsForLastLevel(byte currentLevel)
	{
		int skillpoints = 0;
		if(currentLevel > 1)
		{
            skillpoints = LevelCaps[(byte)(currentLevel-1)];
		}
		return skillpoints;
	}

	/// <summary>
	/// Points earned inside the current level: in the same example, 180 minus 100 gives 80.
	/// </summary>
	public int GetCurrentSkillpoints(int skillpoints)
	{
        byte level = FighterSkillHelper.GetFighterLevel(skillpoints);

		if (level == 1)
		{
			return skillpoints;
		}
        int levelThreshold = LevelCaps[(byte)(level - 1)];
		return skillpoints - levelThreshold;
	}

    /// <summary>
    /// Shows progress as "current/threshold", for example "80/150". Once the threshold is 0,
    /// meaning the top level, it shows "Max Level".
    /// </summary>
    public string SkillpointsLabel (int skillpoints)
	{
		int threshold = GetSkillpointsThresholdForNextLevel(skillpoints);
		if (threshold > 0)
		{
			return GetCurrentSkillpoints(skillpoints) + "/" + threshold;
		}

        return "Max Level";
	}

    #region Gym Item Functions

    public void SellBoughtItem(long itemID, Action onSuccess, Action onFail)
    {
        Zadzen.Logger.Log.i("[GymManager] Sell gymItem: {0}", itemID);

        CustomNetwork.Operations.SellGymItemOp.SendRequest(
            (response) =>
            {
                onSuccess();
            },
            new Common.Operations.RequestAndResponse.SellGymItemRequest(itemID),
            errorCode =>
            {
                // A failed sale shows a popup to the user, while the place and remove requests
                // only log their errors.
                OperationErrorHandler.SimpleMessageShowPopup(errorCode);
                if (onFail != null)
                    onFail();
            }
        );
    }

    public void PlaceItemsRequest(List<PutGymItemDTO> itemsData, Action SuccessCallBack, Action FailCallback)
    {
        // An empty list reports success at once without sending a request.
        if(itemsData.Count == 0)
        {
            if (SuccessCallBack != null) SuccessCallBack();
            return;
        }

        CustomNetwork.Operations.PutGymItemOp.SendRequest(
            (response) =>
            {
                if(SuccessCallBack != null)
                    SuccessCallBack();
            }, 
            new Common.Operations.RequestAndResponse.PutGymItemRequest(itemsData),
            errorCode =>
            {
                OperationErrorHandler.OnlyWriteLogs(errorCode);
                if(FailCallback != null)
                    FailCallback();
            }
        );
    }

    public void UnputItemsRequest(long[] itemsData, Action SuccessCallBack, Action FailCallback)
    {
        if(itemsData.Length == 0)
        {
            if (SuccessCallBack != null) SuccessCallBack();
            return;
        }

        CustomNetwork.Operations.UnPutGymItemOp.SendRequest(
            (response) =>
            {
                if(SuccessCallBack != null)
                    SuccessCallBack();
            }, 
            new Common.Operations.RequestAndResponse.UnPutGymItemRequest(itemsData),
            errorCode =>
            {
                OperationErrorHandler.OnlyWriteLogs(errorCode);
                if(FailCallback != null)
                    FailCallback();
            }
        );
    }
    #endregion 
}
