// Stand-in for the game's server: the user's countable items, the gym's gold stash and gym items (sell, place, remove).
using System.Collections.Generic;
using System.Linq;
using Common.Operations;
using Common.Operations.DataTransferObjects;
using Common.Operations.RequestAndResponse;
using Photon;
using Zadzen.Operations.Types;

namespace GameServerStandIn
{
    public static class GymHandlers
    {
        public const short GoldId = 1002;
        public const short GoldStashId = 1004;

        public static void Register(Dictionary<CustomOperationCode, OperationHandler> table)
        {
            table[CustomOperationCode.UserCountableItems] = (p, s) => Handlers.Ok(new UserCountableItemsResponse(
                s.User.Items.Select(i => new CountableItemDTO(i.Key, i.Value, i.Key == GoldStashId ? s.User.StashRegeneratedAt : (int?)null))));
            table[CustomOperationCode.GetFromStash] = GetFromStash;
            table[CustomOperationCode.SellGymItem] = SellGymItem;
            table[CustomOperationCode.PutGymItem] = PutGymItem;
            table[CustomOperationCode.UnPutGymItem] = UnPutGymItem;
        }

        // The stash moves to the user's gold.
        private static OperationResponse GetFromStash(Dictionary<byte, object> parameters, ServerState state)
        {
            int stash = state.User.Item(GoldStashId);
            if (stash <= 0)
            {
                return Handlers.Error(CustomErrorCode.GetFromStashFailed, "The stash is empty");
            }
            state.User.Add(GoldId, stash);
            state.User.Items[GoldStashId] = 0;
            state.User.StashRegeneratedAt = Handlers.Now();
            return Handlers.Ok(new GetFromStashResponse());
        }

        // A bought item is sold back for its price; one in use by a training can't be sold.
        private static OperationResponse SellGymItem(Dictionary<byte, object> parameters, ServerState state)
        {
            long id = parameters.ToDTO<SellGymItemRequest>().GymItemId;
            GymItemState item = state.GymItems.FirstOrDefault(i => i.Id == id);
            if (item == null || state.Trainings.Any(t => t.GymItemId == id))
            {
                return Handlers.Error(CustomErrorCode.SellGymItemFailed, "Gym item " + id + " can't be sold");
            }
            int price;
            state.ItemSellPrices.TryGetValue(item.StorageItemId, out price);
            state.GymItems.Remove(item);
            state.User.Add(GoldId, price);
            return Handlers.Ok(new SellGymItemResponse());
        }

        private static OperationResponse PutGymItem(Dictionary<byte, object> parameters, ServerState state)
        {
            var ids = parameters.ToDTO<PutGymItemRequest>().GymItems.ToDTOEnumerable<PutGymItemDTO>().Select(i => i.GymItemId).ToArray();
            return Place(state, ids, true, CustomErrorCode.PutGymItemFailed) ?? Handlers.Ok(new PutGymItemResponse());
        }

        private static OperationResponse UnPutGymItem(Dictionary<byte, object> parameters, ServerState state)
        {
            long[] ids = parameters.ToDTO<UnPutGymItemRequest>().GymItemIds;
            return Place(state, ids, false, CustomErrorCode.UnPutGymItemFailed) ?? Handlers.Ok(new UnPutGymItemResponse());
        }

        // Every named item must be the user's; then all are placed (or removed) at once. Null when done.
        private static OperationResponse Place(ServerState state, long[] ids, bool placed, CustomErrorCode error)
        {
            List<GymItemState> items = state.GymItems.Where(i => ids.Contains(i.Id)).ToList();
            if (items.Count != ids.Distinct().Count())
            {
                return Handlers.Error(error, "Unknown gym item in " + string.Join(",", ids));
            }
            items.ForEach(i => i.Placed = placed);
            return null;
        }
    }
}
