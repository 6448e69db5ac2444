// Stand-in for the Chartboost ads SDK (ChartboostSDK): caching makes an interstitial or a rewarded
// video ready at a location; showing a ready one consumes it and raises the SDK's events at once
// (auto-cache makes it ready again); showing one that is not ready does nothing.
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");
        public static readonly CBLocation HomeScreen = new CBLocation("Home Screen");

        readonly string name;
        CBLocation(string name) { this.name = name; }
        public override string ToString() { return name; }
    }

    public static class Chartboost
    {
        /// <summary>Reward handed to didCompleteRewardedVideo for a watched video.</summary>
        const int VideoReward = 1;

        static readonly HashSet<CBLocation> interstitials = new HashSet<CBLocation>();
        static readonly HashSet<CBLocation> videos = new HashSet<CBLocation>();
        static bool autoCache;

        public static event Action<CBLocation> didDisplayInterstitial;
        public static event Action<CBLocation> didCloseInterstitial;
        public static event Action<CBLocation> didClickInterstitial;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;

        public static void setAutoCacheAds(bool autoCacheAds) { autoCache = autoCacheAds; }

        public static void cacheInterstitial(CBLocation location) { interstitials.Add(location); }
        public static void cacheRewardedVideo(CBLocation location) { videos.Add(location); }
        public static bool hasInterstitial(CBLocation location) { return interstitials.Contains(location); }
        public static bool hasRewardedVideo(CBLocation location) { return videos.Contains(location); }

        public static void showInterstitial(CBLocation location)
        {
            if (!Take(interstitials, location)) return;
            didDisplayInterstitial?.Invoke(location);
            didCloseInterstitial?.Invoke(location);
        }

        public static void showRewardedVideo(CBLocation location)
        {
            if (!Take(videos, location)) return;
            didCompleteRewardedVideo?.Invoke(location, VideoReward);
        }

        /// <summary>Host call (not SDK API): no ad ready, auto-cache off. Event handlers stay.</summary>
        public static void Reset()
        {
            interstitials.Clear();
            videos.Clear();
            autoCache = false;
        }

        static bool Take(HashSet<CBLocation> ready, CBLocation location)
        {
            if (!ready.Contains(location)) return false;
            if (!autoCache) ready.Remove(location);
            return true;
        }
    }
}
