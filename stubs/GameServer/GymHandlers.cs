// Stand-in for the game's server: the user's countable items, the gym's gold stash and gym items (sell, place, remove).
using System.Collections.Generic;
using System.Linq;
using Common.Helpers;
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
            table[CustomOperationCode.UserCountableItems] = (p, s) => Handlers.Ok(new UserCountableItemsResponse(s.SignedIn.User.Items.Keys.Select(s.SignedIn.User.ToDTO)));
            table[CustomOperationCode.GetFromStash] = GetFromStash;
            table[CustomOperationCode.SellGymItem] = SellGymItem;
            table[CustomOperationCode.PutGymItem] = PutGymItem;
            table[CustomOperationCode.UnPutGymItem] = UnPutGymItem;
        }

        // The stash, prestige and members are counted since the stash was last counted (MemberHelper, as the client
        // counts them); the stash moves to the user's gold.
        private static OperationResponse GetFromStash(Dictionary<byte, object> parameters, ServerState state)
        {
            AccountData account = state.SignedIn;
            int countedAt = account.User.StashRegeneratedAt, prestige = account.User.Item(UserInfo.PopularityId);
            int stash = account.User.Item(GoldStashId), members = account.User.Item(UserInfo.MembersId);
            MemberHelper.Calculate((byte)account.Gym.CurrentGymType, ref countedAt, ref prestige, ref stash, ref members);
            if (stash <= 0)
            {
                return Handlers.Error(CustomErrorCode.GetFromStashFailed, "The stash is empty");
            }
            account.User.Add(GoldId, stash);
            account.User.Items[GoldStashId] = 0;
            account.User.Items[UserInfo.PopularityId] = prestige;
            account.User.Items[UserInfo.MembersId] = members;
            account.User.StashRegeneratedAt = countedAt;
            return Handlers.Ok(new GetFromStashResponse());
        }

        // A bought item is sold back for its price; one in use by a training can't be sold.
        private static OperationResponse SellGymItem(Dictionary<byte, object> parameters, ServerState state)
        {
            long id = parameters.ToDTO<SellGymItemRequest>().GymItemId;
            AccountData account = state.SignedIn;
            GymItemState item = account.GymItems.FirstOrDefault(i => i.Id == id);
            if (item == null || account.Trainings.Any(t => t.GymItemId == id))
            {
                return Handlers.Error(CustomErrorCode.SellGymItemFailed, "Gym item " + id + " can't be sold");
            }
            int price;
            state.ItemSellPrices.TryGetValue(item.StorageItemId, out price);
            account.GymItems.Remove(item);
            account.User.Add(GoldId, price);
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
            List<GymItemState> items = state.SignedIn.GymItems.Where(i => ids.Contains(i.Id)).ToList();
            if (items.Count != ids.Distinct().Count())
            {
                return Handlers.Error(error, "Unknown gym item in " + string.Join(",", ids));
            }
            items.ForEach(i => i.Placed = placed);
            return null;
        }
    }
}
