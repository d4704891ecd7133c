// Stand-in for the app store's billing service behind InAppPurchase. It answers unpaid: no
// purchase goes through, unless a test's own call to PayNextPurchase makes the next one pay.
using UnityEngine;

public static class AppStore
{
    private static bool s_PayNext;

    /// <summary>
    /// For tests only: the next purchase is paid.
    /// </summary>
    public static void PayNextPurchase() { s_PayNext = true; }

    /// <summary>
    /// Asks the store for a product; true when it was paid for.
    /// </summary>
    public static bool Purchase(string productId)
    {
        bool paid = s_PayNext;
        s_PayNext = false;
        Debug.Log("AppStore: " + productId + (paid ? " paid" : " not paid"));
        return paid;
    }
}
