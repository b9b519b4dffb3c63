// Stand-in for the Google Mobile Ads (AdMob) SDK: ads load when requested; showing a loaded ad
// displays nothing and reports it watched to the end (a rewarded video raises its reward event).
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    /// <summary>Not part of the SDK: what the stand-in did, and whether the network has ads to fill requests.</summary>
    public static class AdMob
    {
        public static bool fill = true;
        public static int interstitialsShown, videosShown;
        internal static void Reset() { fill = true; interstitialsShown = videosShown = 0; }
    }

    public enum Gender { Unknown, Male, Female }
    public enum AdPosition { Top, Bottom }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";

        public class Builder
        {
            readonly List<string> parts = new List<string>();
            public Builder AddTestDevice(string deviceId) { parts.Add(deviceId); return this; }
            public Builder AddKeyword(string keyword) { parts.Add(keyword); return this; }
            public Builder SetGender(Gender gender) { return this; }
            public Builder TagForChildDirectedTreatment(bool tag) { return this; }
            public Builder AddExtra(string key, string value) { return this; }
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class InterstitialAd
    {
        public readonly string adUnitId;
        bool loaded;
        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
        public void LoadAd(AdRequest request) { loaded = AdMob.fill; }
        public bool IsLoaded() { return loaded; }
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            AdMob.interstitialsShown++;
        }
    }

    public class RewardBasedVideoAd
    {
        /// <summary>One for the app's lifetime, as the SDK's: its reward handlers stay set.</summary>
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        bool loaded;
        public event EventHandler<Reward> OnAdRewarded;
        public void LoadAd(AdRequest request, string adUnitId) { loaded = AdMob.fill; }
        public bool IsLoaded() { return loaded; }
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            AdMob.videosShown++;
            OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 250 });
        }
    }

    public class BannerView
    {
        public bool loaded, shown, destroyed;
        public BannerView(string adUnitId, AdSize size, AdPosition position) { }
        public void LoadAd(AdRequest request) { loaded = AdMob.fill; }
        public void Show() { shown = loaded && !destroyed; }
        public void Hide() { shown = false; }
        public void Destroy() { destroyed = true; shown = false; }
    }
}
