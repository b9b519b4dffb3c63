// Stand-in for the Chartboost SDK: caching loads an ad; showing a cached ad displays nothing and
// reports it watched to the end (a rewarded video completes with its reward).
using System;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation();
    }

    public enum CBImpressionError { Internal, NoAdFound }

    public static class Chartboost
    {
        public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
        public static event Action<CBLocation> didDismissRewardedVideo, didCloseRewardedVideo, didClickRewardedVideo,
            didCacheRewardedVideo, didDisplayRewardedVideo, willDisplayVideo;
        public static event Func<CBLocation, bool> shouldDisplayRewardedVideo;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;

        /// <summary>Not part of the SDK: what the stand-in holds and did.</summary>
        public static bool interstitialCached, videoCached;
        public static int interstitialsShown, videosShown;
        internal static void Reset() { interstitialCached = videoCached = false; interstitialsShown = videosShown = 0; }

        public static void cacheInterstitial(CBLocation location) { interstitialCached = true; }
        public static void cacheRewardedVideo(CBLocation location)
        {
            videoCached = true;
            didCacheRewardedVideo?.Invoke(location);
        }

        public static void showInterstitial(CBLocation location)
        {
            if (!interstitialCached) return;
            interstitialCached = false;
            interstitialsShown++;
        }

        public static void showRewardedVideo(CBLocation location)
        {
            if (!videoCached) { didFailToLoadRewardedVideo?.Invoke(location, CBImpressionError.NoAdFound); return; }
            if (shouldDisplayRewardedVideo != null && !shouldDisplayRewardedVideo(location)) return;
            videoCached = false;
            videosShown++;
            willDisplayVideo?.Invoke(location);
            didDisplayRewardedVideo?.Invoke(location);
            // The reward is a fixed 250 in this stub, whereas the real SDK reports the amount
            // configured for the rewarded video in the Chartboost dashboard.
            didCompleteRewardedVideo?.Invoke(location, 250);
            didCloseRewardedVideo?.Invoke(location);
        }
    }
}
