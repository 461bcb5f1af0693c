// Stand-in for the Google Mobile Ads SDK: loads fill at once unless MobileAds.HasAdsToFill is false; shows print one line.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static bool HasAdsToFill = true;

        /// <summary>
        /// Does nothing in this stub; the real call starts the SDK.
        /// </summary>
        public static void Initialize(string appId)
        {
        }

        internal static void RaiseLoad(object ad, bool filled, EventHandler<EventArgs> loaded, EventHandler<AdFailedToLoadEventArgs> failed)
        {
            if (filled)
            {
                loaded?.Invoke(ad, EventArgs.Empty);
            }
            else
            {
                failed?.Invoke(ad, new AdFailedToLoadEventArgs { Message = "No fill" });
            }
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            /// <summary>
            /// Each builder method here ignores its argument, and Build returns an empty request,
            /// so keywords, targeting and test devices have no effect in this stub.
            /// </summary>
            public Builder AddKeyword(string keyword)
            {
                return this;
            }

            public Builder SetGender(Gender gender)
            {
                return this;
            }

            public Builder SetBirthday(DateTime birthday)
            {
                return this;
            }

            public Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment)
            {
                return this;
            }

            public Builder AddExtra(string key, string value)
            {
                return this;
            }

            public Builder AddTestDevice(string deviceId)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }

        public double Amount { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    public class BannerView
    {
        private bool loaded;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        /// <summary>
        /// These accessors discard every handler, so opening, closing and leaving the app are never
        /// reported for banners in this stub.
        /// </summary>
        public event EventHandler<EventArgs> OnAdOpening { add { } remove { } }
        public event EventHandler<EventArgs> OnAdClosed { add { } remove { } }
        public event EventHandler<EventArgs> OnAdLeavingApplication { add { } remove { } }

        public void LoadAd(AdRequest request)
        {
            // Fill is decided and reported at once, inside LoadAd, instead of later when a network
            // request completes.
            loaded = MobileAds.HasAdsToFill;
            MobileAds.RaiseLoad(this, loaded, OnAdLoaded, OnAdFailedToLoad);
        }

        public void Show()
        {
            if (loaded)
            {
                Console.WriteLine("[ads] AdMob banner");
            }
        }

        public void Hide()
        {
        }

        public void Destroy()
        {
            loaded = false;
        }
    }

    public class InterstitialAd
    {
        private bool loaded;

        public InterstitialAd(string adUnitId)
        {
        }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication { add { } remove { } }

        public void LoadAd(AdRequest request)
        {
            loaded = MobileAds.HasAdsToFill;
            MobileAds.RaiseLoad(this, loaded, OnAdLoaded, OnAdFailedToLoad);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            Console.WriteLine("[ads] AdMob interstitial");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            loaded = false;
        }
    }

    public class RewardBasedVideoAd
    {
        private bool loaded;

        private RewardBasedVideoAd()
        {
        }

        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication { add { } remove { } }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = MobileAds.HasAdsToFill;
            MobileAds.RaiseLoad(this, loaded, OnAdLoaded, OnAdFailedToLoad);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            Console.WriteLine("[ads] AdMob rewarded video");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            // The reward is fixed at type "reward" and amount 1, instead of the values set up for
            // the ad unit.
            OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
