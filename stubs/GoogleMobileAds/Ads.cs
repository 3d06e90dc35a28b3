// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api), an ad service: nothing is fetched or shown.
// An ad loads at once when asked (OnAdLoaded); Show raises the events in the order a shown ad would, and a
// rewarded video grants its reward (OnAdRewarded). Written from what the game's scripts call; not the plug-in's
// code. See README.
using System;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top }
    public enum Gender { Male }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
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

    /// <summary>The events every ad kind raises, and its loaded state.</summary>
    public abstract class Ad
    {
        protected bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        protected void Load()
        {
            loaded = true;
            if (OnAdLoaded != null)
                OnAdLoaded(this, EventArgs.Empty);
        }

        protected void Open()
        {
            if (OnAdOpening != null)
                OnAdOpening(this, EventArgs.Empty);
        }

        protected void Close()
        {
            if (OnAdClosed != null)
                OnAdClosed(this, EventArgs.Empty);
        }

        public bool IsLoaded() { return loaded; }
    }

    public class BannerView : Ad
    {
        public BannerView(string adUnitId, AdSize size, AdPosition position) { }
        public void LoadAd(AdRequest request) { Load(); }
        public void Show() { Open(); }
        public void Destroy() { Close(); }
    }

    /// <summary>Shown once per load.</summary>
    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) { Load(); }

        public void Show()
        {
            loaded = false;
            Open();
            Close();
        }

        public void Destroy() { loaded = false; }
    }

    /// <summary>Shown once per load; watched to the end, it rewards.</summary>
    public class RewardBasedVideoAd : Ad
    {
        static RewardBasedVideoAd instance;

        public static RewardBasedVideoAd Instance
        {
            get { return instance ?? (instance = new RewardBasedVideoAd()); }
        }

        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) { Load(); }

        public void Show()
        {
            loaded = false;
            Open();
            if (OnAdRewarded != null)
                OnAdRewarded(this, new Reward { Type = "boosters", Amount = 1 });
            Close();
        }
    }
}
