/// <summary>
/// Rewards given by a video.
/// </summary>
public enum RewardedVideoType
{
    CashPurchase
}
