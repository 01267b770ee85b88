// Stand-in for the Google Mobile Ads plugin for Unity, which can't be had here: no network and no
// real ads. Loading makes an ad ready at once; showing one raises its events in order and uses it up.
#pragma warning disable 0067
using System;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top }

    public enum Gender { Male }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize(0, 0);

        public AdSize(int width, int height) { }
    }

    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";

        public class Builder
        {
            public Builder AddTestDevice(string deviceId) { return this; }
            public Builder AddKeyword(string keyword) { return this; }
            public Builder SetGender(Gender gender) { return this; }
            public Builder SetBirthday(DateTime birthday) { return this; }
            public Builder TagForChildDirectedTreatment(bool tag) { return this; }
            public Builder AddExtra(string key, string value) { return this; }
            public AdRequest Build() { return new AdRequest(); }
        }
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

    /// <summary>
    /// What every ad shares: its events, and whether one is ready.
    /// </summary>
    public class Ad
    {
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        bool loaded;

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>
        /// Releases the ad: it is no longer ready and can't be shown.
        /// </summary>
        public void Destroy()
        {
            loaded = false;
        }

        /// <summary>
        /// Uses the ad up: raises OnAdOpening, then what the ad plays, then OnAdClosed.
        /// </summary>
        protected void Play(Action playing)
        {
            loaded = false;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            playing();
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class BannerView : Ad
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        public void Show()
        {
            Console.WriteLine("Banner shown");
        }

        public void Hide()
        {
            Console.WriteLine("Banner hidden");
        }
    }

    public class NativeExpressAdView : Ad
    {
        public NativeExpressAdView(string adUnitId, AdSize adSize, AdPosition position) { }
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId) { }

        public void Show()
        {
            Play(() => { });
        }
    }

    public class RewardBasedVideoAd : Ad
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            LoadAd(request);
        }

        public void Show()
        {
            Play(() =>
            {
                OnAdStarted?.Invoke(this, EventArgs.Empty);
                OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 1 });
            });
        }
    }
}
