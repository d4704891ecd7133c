using UnityEngine;

/// <summary>
/// Class Responsible for creating an in app purchase Items.
/// </summary>
public class IAPScreen : MonoBehaviour
{

    #region Private Fields

    [SerializeField] private PurchaseSuccess m_PurchaseSuccess;
    #endregion

    #region MonoBehaviour Methods
    private void OnEnable()
    {
        // Subscribed only while the screen is open, so purchases finishing after it closes show no
        // popup here.
        InAppPurchase.OnPurchaseSuccess += OnPurchasSuccess;
    }
    private void OnDisable()
    {
        InAppPurchase.OnPurchaseSuccess -= OnPurchasSuccess;
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Message from gun store to buy 1000 cash.
    /// </summary>
    public void On1000CashClick()
    {
        // The product id must match the one set up in the store; cashPurchased is what the player
        // receives.
        InAppProduct _1000Cash = new InAppProduct();
        _1000Cash.itemName = "1000 Cash";
        _1000Cash.itemId = "com.example.app.cash1000";
        _1000Cash.cashPurchased = 1000;
        InAppPurchase.Instance.OnPurchaseClicked(_1000Cash);
    }

    /// <summary>
    /// Message from gun store to buy 4999 Cash.
    /// </summary>
    public void On4999CashClick()
    {
        InAppProduct _4999Cash = new InAppProduct();
        _4999Cash.itemName = "4999 Cash";
        _4999Cash.itemId = "com.example.app.cash4999";
        _4999Cash.cashPurchased = 4999;
        InAppPurchase.Instance.OnPurchaseClicked(_4999Cash);
    }

    /// <summary>
    /// Message from gun store to buy 10000 Cash.
    /// </summary>
    public void On10000CashClick()
    {
        InAppProduct _10000Cash = new InAppProduct();
        _10000Cash.itemName = "10000 Cash";
        _10000Cash.itemId = "com.example.app.cash10000";
        _10000Cash.cashPurchased = 10000;
        InAppPurchase.Instance.OnPurchaseClicked(_10000Cash);
    }

    /// <summary>
    /// Checks for ad availability, and plays it.
    /// </summary>
    public void OnWatchVideoClick()
    {
        // The Amazon path hands the reward to StreamVideo; the ironSource path grants it here.
        if (StreamVideo.Instance.adType == AdType.Amazon)
        {
            StreamVideo.Instance.PlayVideo(1000,RewardedVideoType.CashPurchase);
        }
        else if (StreamVideo.Instance.adType == AdType.IronSource)
        {
            if (IronSource.Agent.isRewardedVideoAvailable())
            {
                // The reward is given right after the show call, without waiting for the video to
                // end.
                IronSource.Agent.showRewardedVideo();
                OnVideoAdFinished(1000,RewardedVideoType.CashPurchase);
            }
        }
    }
    

    void OnVideoAdFinished(int cash,RewardedVideoType rewardedVideoType)
    {
        // Only cash rewards are handled; other reward types do nothing.
        if (rewardedVideoType == RewardedVideoType.CashPurchase)
        {
            m_PurchaseSuccess.OnPurchaseSuccess(cash);
            UIManager.Instance.ToggleScreen(ScreenType.PurchaseSuccess, true);

            // Records that the player has taken an ad reward.
            PlayerPrefs.SetInt("ads", 1);           
        }
    }
    #endregion

    #region Delegate Events
    /// <summary>
    /// Triggered when purchase is successfull. Consumable triggers this event after completion consuming.
    /// Non-Consumables triggers it after making a purchase.
    /// </summary>
    /// <param name="inAppProduct">Product that was purchased.</param>
    public void OnPurchasSuccess(InAppProduct inAppProduct)
    {
        // Shows the cash from the purchased product, then opens the success popup.
        m_PurchaseSuccess.OnPurchaseSuccess(inAppProduct.cashPurchased);
        UIManager.Instance.ToggleScreen(ScreenType.PurchaseSuccess,true);
    }
    #endregion
}
