// Stand-in for the outside ad network SDK (ironSource): a rewarded video is ready unless the scene
// or a test says otherwise; showing one only logs it.
using UnityEngine;

public class IronSource
{
    private static IronSource s_Agent = new IronSource();

    /// <summary>
    /// Whether a rewarded video has loaded.
    /// </summary>
    public bool rewardedVideoReady = true;

    public static IronSource Agent { get { return s_Agent; } }

    public bool isRewardedVideoAvailable() { return rewardedVideoReady; }

    public void showRewardedVideo() { Debug.Log("IronSource: rewarded video shown"); }
}
