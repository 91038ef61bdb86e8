// Stand-in for the game's server: what an answer changed of the signed-in account's own (its countable items, fighters
// and gym items), sent with the answer as the ChangePropertiesDTO's parameters so that the client shows it at once.
using System.Collections.Generic;
using System.Linq;
using Common.Operations.DataTransferObjects;
using Newtonsoft.Json;
using Zadzen.Operations.Types;

namespace GameServerStandIn
{
    public class Changes
    {
        private readonly long accountId;
        private readonly Dictionary<short, string> items;
        private readonly Dictionary<long, string> fighters;
        private readonly Dictionary<long, string> gymItems;

        /// <summary>What the signed-in account owns before the answer.</summary>
        public Changes(ServerState state)
        {
            AccountData account = state.SignedIn;
            accountId = account.User.Id;
            items = Snapshot(account.User.Items.Keys, id => id, account.User.ToDTO);
            fighters = Snapshot(account.Fighters, f => f.Id, f => f);
            gymItems = Snapshot(account.GymItems, i => i.Id, i => i);
        }

        private static Dictionary<TKey, string> Snapshot<T, TKey>(IEnumerable<T> owned, System.Func<T, TKey> key, System.Func<T, object> value)
        {
            return owned.ToDictionary(key, o => JsonConvert.SerializeObject(value(o)));
        }

        private static IEnumerable<T> Changed<T, TKey>(Dictionary<TKey, string> before, IEnumerable<T> owned, System.Func<T, TKey> key, System.Func<T, object> value)
        {
            string was;
            return owned.Where(o => !before.TryGetValue(key(o), out was) || was != JsonConvert.SerializeObject(value(o))).ToList();
        }

        /// <summary>Adds to the answer's parameters what the account's items, fighters and gym items became, and the gym items it lost.</summary>
        public void AddTo(ServerState state, Dictionary<byte, object> parameters)
        {
            AccountData account = state.SignedIn;
            if (account.User.Id != accountId)
            {
                return;
            }
            var changes = new ChangePropertiesDTO();
            var changedItems = Changed(items, account.User.Items.Keys, id => id, account.User.ToDTO).Select(account.User.ToDTO);
            var changedFighters = Changed(fighters, account.Fighters, f => f.Id, f => f).Select(FightHandlers.ToDTO);
            var changedGymItems = Changed(gymItems, account.GymItems, i => i.Id, i => i).Select(i => new GymItemDTO(i.Id, i.StorageItemId));
            long[] deletedGymItems = gymItems.Keys.Where(id => account.GymItems.All(i => i.Id != id)).ToArray();
            changes.ChangedCountableItems = changedItems.Any() ? changedItems.ToDictionaryList() : null;
            changes.ChangedFighters = changedFighters.Any() ? changedFighters.ToDictionaryList() : null;
            changes.ChangedGymItems = changedGymItems.Any() ? changedGymItems.ToDictionaryList() : null;
            changes.DeletedGymItemIds = deletedGymItems.Length > 0 ? deletedGymItems : null;
            foreach (KeyValuePair<byte, object> change in changes.ToDictionary())
            {
                parameters[change.Key] = change.Value;
            }
        }
    }
}
