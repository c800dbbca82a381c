// Stand-in for the ad network: a rewarded video is always loaded and is watched to the end at once;
// showing an ad prints that it was shown.
using System;

public static class AdNetwork
{
    public static bool IsRewardedVideoLoaded() => true;

    public static void ShowRewardedVideo(string key, Action onWatched)
    {
        Console.WriteLine("Rewarded video shown for " + key + ", watched to the end");
        onWatched();
    }

    public static void ShowInterstitial() => Console.WriteLine("Interstitial shown");
}
