/*
 * Pages the gym's owned fighters' fight histories into an infinite grid: GetData requests the same
 * skip-and-count page of each fighter's history, gathers every answer and hands the grid one list
 * of fight and fighter-id pairs, newest first. The offset lives in nextSkip and restarts at zero
 * whenever the grid asks from place 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.User;
using Common.Operations.DataTransferObjects;
using Common.Operations.RequestAndResponse;

namespace Zadzen.Analytics
{
    /// <summary>
    /// The manager's fight schedule: the gym's own fighters' fights, newest first; each page holds a page of every
    /// fighter's history.
    /// </summary>
    public class AllFightersHistory : InfiniteGridScreen
    {
        private int nextSkip;

        public override void GetData(int startPlace, int count, Action<List<object>> receivedCallback)
        {
            base.GetData(startPlace, count, receivedCallback);
            // With count 20, the call from place 0 requests skip 0 and stores 20; the next call
            // requests skip 20 and stores 40.
            int skip = startPlace == 0 ? 0 : nextSkip;
            nextSkip = skip + count;
            List<FighterInfo> fighters = Singleton<GymManager>.Instance.Gym.OwnedFighters.Values.ToList();
            var rows = new List<KeyValuePair<FightHistoryDTO, long>>();
            int answers = 0;
            Action answered = () =>
            {
                if (++answers == fighters.Count) receivedCallback(rows.OrderByDescending(r => r.Key.Date).Cast<object>().ToList());
            };
            if (fighters.Count == 0) receivedCallback(new List<object>());
            foreach (FighterInfo fighter in fighters)
            {
                long id = fighter.ID;
                CustomNetwork.Operations.FightHistoryOp.SendRequest(response =>
                {
                    rows.AddRange(response.GetFights().Select(f => new KeyValuePair<FightHistoryDTO, long>(f, id)));
                    answered();
                }, new FightHistoryRequest(id, (short)skip, (byte)count), errorCode =>
                {
                    // A failed request still counts as answered, so the callback fires with the
                    // other fighters' rows.
                    OperationErrorHandler.OnlyWriteLogs(errorCode);
                    answered();
                });
            }
        }
    }
}
