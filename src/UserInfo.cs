using System.Collections.Generic;
using Common.Operations.RequestAndResponse;
using Common.Types.Items;

/// <summary>
/// The user: identity from UserInfoResponse, currencies and counters from the countable items the server sends.
/// </summary>
public class UserInfo
{
    public delegate void CurrencyItemsUpdateDelegate();

    // Countable item ids: points, tokens and gold (a fight's rewards), then popularity, the gold stash and members.
    public const short PointsId = 1000;
    public const short TokensId = 1001;
    public const short GoldId = 1002;
    public const short PopularityId = 1003;
    public const short GoldStashId = 1004;
    public const short MembersId = 1005;

    /// <summary>Names chosen for a new account, sent to the server on the next load.</summary>
    public static string UpdateUserName { get; private set; }
    public static string UpdateGymName { get; private set; }

    /// <summary>
    /// These are static, so they outlive any UserInfo instance until set again.
    /// </summary>
    public static void SetUpdateNames(string userName, string gymName)
    {
        UpdateUserName = userName;
        UpdateGymName = gymName;
    }

    public UserInfo(UserInfoResponse response)
    {
        Id = response.Id;
        ManagerName = response.ManagerName;
        NationalityID = response.NatonalityId;
        // Cast from the response's raw value. A value outside the enum still casts without error.
        authorizationlevel = (Common.Enums.UserAuthorizationLevel)response.AuthorizationLevel;
    }

    public long Id { get; private set; }
    public string ManagerName { get; private set; }
    public byte NationalityID { get; private set; }
    public Common.Enums.UserAuthorizationLevel authorizationlevel { get; private set; }

    public int FakeGoldStash { get; set; }
    public int FakePopularity { get; set; }

    private readonly Dictionary<short, CountableItem> items = new Dictionary<short, CountableItem>();

    public CountableItem Points { get { return GetItem(PointsId); } }
    public CountableItem Tokens { get { return GetItem(TokensId); } }
    public CountableItem Gold { get { return GetItem(GoldId); } }
    public CountableItem Popularity { get { return GetItem(PopularityId); } }
    public CountableItem Members { get { return GetItem(MembersId); } }
    /// <summary>
    /// A stash sent without a regeneration time is stored as a plain CountableItem. This then
    /// returns a new zero-count RegeneratingItem on every call, separate from what is stored.
    /// </summary>
    public RegeneratingItem GoldStash { get { return GetItem(GoldStashId) as RegeneratingItem ?? new RegeneratingItem(GoldStashId, 0); } }

    public void SetManagerName(string managerName)
    {
        ManagerName = managerName;
    }

    /// <summary>The user's currencies and counters as the server sends them (regenerating ones with their time).</summary>
    public void SetCountableItems(IEnumerable<Common.Operations.DataTransferObjects.CountableItemDTO> countableItems)
    {
        foreach (var item in countableItems)
        {
            // Each id's stored object is replaced rather than updated, so items read earlier
            // through Points, Gold and the rest keep their old counts. Ids missing from the list
            // keep their previous entry.
            items[item.BaseItemId] = item.RegeneratedAt.HasValue ? new RegeneratingItem(item.BaseItemId, item.Count, item.RegeneratedAt.Value) : new CountableItem(item.BaseItemId, item.Count);
        }
        // Fires once per call, after all the items, even for an empty list.
        if (UpdateCurrencyItemsNotifier != null) UpdateCurrencyItemsNotifier();
    }

    /// <summary>Whether the user holds at least the price's count of its item.</summary>
    public bool CanBuy(Common.Types.ItemIdCount price)
    {
        // A price with a count of zero is always affordable.
        return GetItem(price.ItemId).Count >= price.Count;
    }

    /// <summary>The user's count of a countable item (a currency) by its id.</summary>
    public CountableItem GetItem(short id)
    {
        CountableItem item;
        // An unknown id is stored with a count of zero, so CanBuy fails for any positive price of
        // it until the server sends that item.
        if (!items.TryGetValue(id, out item))
        {
            item = new CountableItem(id, 0);
            items[id] = item;
        }
        return item;
    }

    /// <summary>The user's currencies changed (the server sent them).</summary>
    public event CurrencyItemsUpdateDelegate UpdateCurrencyItemsNotifier;
}
