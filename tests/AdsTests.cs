/*
 * Checks the ad manager's fallback order: with Unity Ads filling, it serves the first request;
 * once its fill is turned off, each later request moves on to AdMob, then Chartboost, and after
 * that no network serves. Each test starts play, waits three seconds, then reads the printed lines
 * to check which network showed what.
 */
using System.Linq;
using UnityEngine.Advertisements;
using Xunit;

public class AdsTests
{
    [Fact]
    public void InterstitialsFallBackFromUnityAdsToAdMobToChartboostThenJustGoOn()
    {
        Play.Start();
        Play.Wait(3);
        Play.Printed();
        var closed = 0;
        Assert.True(ManagerAds.Instance.ShowInterstitial(() => closed++));
        Advertisement.HasAdsToFill = false;
        Assert.True(ManagerAds.Instance.ShowInterstitial(() => closed++));
        Assert.True(ManagerAds.Instance.ShowInterstitial(() => closed++));
        Assert.False(ManagerAds.Instance.ShowInterstitial(() => closed++));
        // Four callbacks but only three ads: the fourth, failed call still runs the close
        // callback, so play can go on.
        Assert.Equal(4, closed);
        Assert.Equal(new[] { "[ads] Unity Ads video", "[ads] AdMob interstitial", "[ads] Chartboost interstitial" },
            Play.Printed().Where(line => line.StartsWith("[ads]")));
    }

    [Fact]
    public void RewardedVideosFallBackTheSameWayAndPayOnlyForAWatchedOne()
    {
        Play.Start();
        Play.Wait(3);
        Play.Printed();
        var rewarded = 0;
        Assert.True(ManagerAds.Instance.ShowRewardBasedVideo(() => rewarded++));
        Advertisement.HasAdsToFill = false;
        Assert.True(ManagerAds.Instance.ShowRewardBasedVideo(() => rewarded++));
        Assert.True(ManagerAds.Instance.CanShowRewardBasedVideo());
        Assert.True(ManagerAds.Instance.ShowRewardBasedVideo(() => rewarded++));
        Assert.False(ManagerAds.Instance.CanShowRewardBasedVideo());
        Assert.False(ManagerAds.Instance.ShowRewardBasedVideo(() => rewarded++));
        // Three rewards for four calls: the failed fourth call, which CanShowRewardBasedVideo
        // already reported, pays nothing.
        Assert.Equal(3, rewarded);
        Assert.Equal(new[] { "[ads] Unity Ads rewardedVideo", "[ads] AdMob rewarded video", "[ads] Chartboost rewarded video" },
            Play.Printed().Where(line => line.StartsWith("[ads]")));
    }
}
