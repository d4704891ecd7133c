// Stand-in for the outside Amazon video ads SDK: a video ad plays and ends at once.
using System;
using UnityEngine;

public static class AmazonVideoAds
{
    public static void PlayVideo(Action onVideoEnded)
    {
        Debug.Log("Amazon: video ad played");
        onVideoEnded();
    }
}
