using UnityEngine;

/// <summary>
/// Class responsible for playing rewarded videos.
/// </summary>
public class StreamVideo : MonoBehaviour
{
    #region Public Fields
    public static StreamVideo Instance;

    public AdType adType;
    #endregion

    #region Private Fields
    [SerializeField] private PurchaseSuccess m_PurchaseSuccess;
    #endregion

    #region MonoBehaviour Methods
    private void Awake()
    {
        Instance = this;
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// Plays a video and gives its reward when it ends.
    /// </summary>
    /// <param name="cash">Cash rewarded.</param>
    /// <param name="rewardedVideoType">Kind of reward.</param>
    public void PlayVideo(int cash, RewardedVideoType rewardedVideoType)
    {
        AmazonVideoAds.PlayVideo(() => OnVideoAdFinished(cash, rewardedVideoType));
    }
    #endregion

    #region Private Methods
    private void OnVideoAdFinished(int cash, RewardedVideoType rewardedVideoType)
    {
        if (rewardedVideoType == RewardedVideoType.CashPurchase)
        {
            m_PurchaseSuccess.OnPurchaseSuccess(cash);
            UIManager.Instance.ToggleScreen(ScreenType.PurchaseSuccess, true);

            // Records that the player has taken an ad reward.
            PlayerPrefs.SetInt("ads", 1);
        }
    }
    #endregion
}
