// Stand-in for the Chartboost SDK: caches fill at once unless Chartboost.HasAdsToFill is false; a show prints one line.
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");

        private readonly string name;

        private CBLocation(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public enum CBImpressionError
    {
        Internal,
        NoAdFound
    }

    public static class Chartboost
    {
        public static bool HasAdsToFill = true;

        private static readonly HashSet<CBLocation> interstitials = new HashSet<CBLocation>();
        private static readonly HashSet<CBLocation> rewardedVideos = new HashSet<CBLocation>();

        public static event Action<bool> didInitialize;
        public static event Action<CBLocation> didCacheInterstitial;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
        public static event Action<CBLocation> didDisplayInterstitial;
        public static event Action<CBLocation> didCloseInterstitial;
        public static event Action<CBLocation> didCacheRewardedVideo;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
        public static event Action<CBLocation> didDisplayRewardedVideo;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;
        public static event Action<CBLocation> didCloseRewardedVideo;

        public static void CreateWithAppId(string appId, string appSignature)
        {
            // Both arguments are ignored and success is raised at once, whereas the real SDK
            // starts a session with its servers before didInitialize fires.
            didInitialize?.Invoke(true);
        }

        public static void cacheInterstitial(CBLocation location)
        {
            Cache(interstitials, location, didCacheInterstitial, didFailToLoadInterstitial);
        }

        public static bool hasInterstitial(CBLocation location)
        {
            return interstitials.Contains(location);
        }

        public static void showInterstitial(CBLocation location)
        {
            if (!interstitials.Remove(location))
            {
                return;
            }
            Console.WriteLine("[ads] Chartboost interstitial");
            // Display and close fire back to back in this stub; in the real SDK, close waits until
            // the viewer dismisses the ad.
            didDisplayInterstitial?.Invoke(location);
            didCloseInterstitial?.Invoke(location);
        }

        public static void cacheRewardedVideo(CBLocation location)
        {
            Cache(rewardedVideos, location, didCacheRewardedVideo, didFailToLoadRewardedVideo);
        }

        public static bool hasRewardedVideo(CBLocation location)
        {
            return rewardedVideos.Contains(location);
        }

        public static void showRewardedVideo(CBLocation location)
        {
            if (!rewardedVideos.Remove(location))
            {
                return;
            }
            Console.WriteLine("[ads] Chartboost rewarded video");
            didDisplayRewardedVideo?.Invoke(location);
            // The reward is always 1 here, not the amount set up for the location.
            didCompleteRewardedVideo?.Invoke(location, 1);
            didCloseRewardedVideo?.Invoke(location);
        }

        private static void Cache(HashSet<CBLocation> cached, CBLocation location, Action<CBLocation> didCache, Action<CBLocation, CBImpressionError> didFail)
        {
            if (!HasAdsToFill)
            {
                cached.Remove(location);
                didFail?.Invoke(location, CBImpressionError.NoAdFound);
                return;
            }
            cached.Add(location);
            didCache?.Invoke(location);
        }
    }
}
