/*
 * Keeps a client-side estimate of the gold stash and popularity between server updates and lets
 * the user collect the stash. About every two minutes LateUpdate has MemberHelper advance the
 * counts from the last calculation time. It stores the difference from the server values in the
 * user's Fake fields, then notifies listeners. A successful collection clears those fake values
 * and the saved time, so the next estimate starts again from the server's regeneration time.
 */
using Common.Helpers;
using System;
using UnityEngine;
using Zadzen.Operations.CustomOperations;
using Zadzen.Logger;

public class GoldStashManager : Singleton<GoldStashManager>
{
    private const float UPDATE_INTERVAL = 120f;

    public int? lastCalculation;
	public event UserInfo.CurrencyItemsUpdateDelegate UpdateCurrencyItemsNotifier;
    private float time = 0;

    #region Public API
    /// <summary>
    /// The threshold is five times the per-minute rate times the member count, with a floor of 1.
    /// For example, a rate of 0.5 with 10 members needs more than 25; a stash of 20 plus 6 fake
    /// passes. During the tutorial it is always false.
    /// </summary>
    public bool EnoughToCollectGold()
    {
        if (GymManager.Instance.Gym == null || GymManager.Instance.Gym.CurrentGymTypeGRSI == null)
        {
            return false;
        }
        
        //If no user, we can't say if we still have to collect the storage or not
        if (AccountState.User == null)
        {
            return false;
        }

        return AccountState.User.GoldStash.Count + AccountState.User.FakeGoldStash > Mathf.Max(1f, GymManager.Instance.Gym.CurrentGymTypeGRSI.CollectPerMemberPerMinute * AccountState.User.Members.Count * 5f) && !TutorialManager.Instance.isTutorial;
    }

    public void CollectGoldStash(Action onSuccess, Action onFail)
    {
        CustomNetwork.Operations.GetFromStashOp.SendRequest(
                (response) =>
                {
                    Zadzen.Logger.Log.i("[GoldStashManager] CollectGoldStash suceded");

                    // Clearing lastCalculation makes the next estimate start from
                    // GoldStash.RegeneratedAt instead of the time of the old estimate.
                    lastCalculation = null;
                    AccountState.User.FakePopularity = 0;
                    AccountState.User.FakeGoldStash = 0;
                    
                    if (UpdateCurrencyItemsNotifier != null) UpdateCurrencyItemsNotifier();
                    if(onSuccess != null) onSuccess();
                }, 
                new Common.Operations.RequestAndResponse.GetFromStashRequest(),
                errorCode =>
                {
                    OperationErrorHandler.OnlyWriteLogs(errorCode);
                    if (onFail != null) onFail();
                }
            );
    }

    #endregion Public API

    #region Private API
    /// <summary>
    /// The timer resets before the null checks, so a skipped tick still waits a full interval
    /// before the next attempt.
    /// </summary>
    void LateUpdate()
    {
        time += Time.deltaTime;
        if (time > GoldStashManager.UPDATE_INTERVAL)
        {
            time = 0;
            if (AccountState.User == null || GymManager.Instance.Gym == null)
                return;
            
            // Calculate advances this time by reference. Its result becomes the starting point for
            // the next tick.
            var lastCalcTime  = lastCalculation ?? AccountState.User.GoldStash.RegeneratedAt;
            if (lastCalcTime <= 0) return;

            Log.w(lastCalcTime);

            int gold = AccountState.User.GoldStash.Count + AccountState.User.FakeGoldStash;
            int popularity = AccountState.User.Popularity.Count + AccountState.User.FakePopularity;
            int members = AccountState.User.Members.Count;

            // Values go in as server count plus fake and come back updated. Only the excess over
            // the server counts is written back to the Fake fields.
            if (MemberHelper.Calculate(GymManager.Instance.Gym.ChosenGymId, ref lastCalcTime, ref popularity, ref gold, ref members))
            {
                lastCalculation = lastCalcTime;
                AccountState.User.FakePopularity = popularity - AccountState.User.Popularity.Count;
                AccountState.User.FakeGoldStash = gold - AccountState.User.GoldStash.Count;

                if (UpdateCurrencyItemsNotifier != null) UpdateCurrencyItemsNotifier();
                // Can't change just FakeGold and FakePopularity. We need to actually overwrite the old values. 
                AccountState.User.Members.Count = members;
            }
        }
    }

    #endregion Private API
}
