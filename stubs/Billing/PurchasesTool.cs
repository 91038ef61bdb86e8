// Stand-in for the store billing the game buys products through (PurchasesTool): no store here, so every
// purchase answers unpaid with the game's PurchaseFailed error code.
using System;

public class PurchasesTool
{
    // The game's CustomErrorCode.PurchaseFailed.
    public const short PurchaseFailed = 32511;

    public static readonly PurchasesTool Instance = new PurchasesTool();

    public void BuyProduct(string productId, Action onPurchased, Action<short> onFailed)
    {
        UnityEngine.Debug.Log("[PurchasesTool] " + productId + " unpaid");
        if (onFailed != null) onFailed(PurchaseFailed);
    }
}
