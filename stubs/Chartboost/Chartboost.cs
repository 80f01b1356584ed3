// Stand-in for the Chartboost SDK (ChartboostSDK): caching always fills, and a shown ad is displayed, completed and closed.
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
	public static class Chartboost
	{
		// The reward a completed rewarded video reports (set on the Chartboost dashboard).
		private const int VideoReward = 1;

		private static readonly HashSet<CBLocation> interstitials = new HashSet<CBLocation>();
		private static readonly HashSet<CBLocation> rewardedVideos = new HashSet<CBLocation>();
		private static readonly HashSet<CBLocation> moreApps = new HashSet<CBLocation>();

		// A fill never fails and nobody taps an ad here, so the failure, click and in-play events are never raised.
#pragma warning disable 0067
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
		public static event Action<CBLocation> didCacheInterstitial;
		public static event Func<CBLocation, bool> shouldDisplayInterstitial;
		public static event Action<CBLocation> didDisplayInterstitial;
		public static event Action<CBLocation> didClickInterstitial;
		public static event Action<CBLocation> didDismissInterstitial;
		public static event Action<CBLocation> didCloseInterstitial;

		public static event Action<CBLocation, CBImpressionError> didFailToLoadMoreApps;
		public static event Action<CBLocation> didCacheMoreApps;
		public static event Func<CBLocation, bool> shouldDisplayMoreApps;
		public static event Action<CBLocation> didDisplayMoreApps;
		public static event Action<CBLocation> didClickMoreApps;
		public static event Action<CBLocation> didDismissMoreApps;
		public static event Action<CBLocation> didCloseMoreApps;

		public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
		public static event Action<CBLocation> didCacheRewardedVideo;
		public static event Func<CBLocation, bool> shouldDisplayRewardedVideo;
		public static event Action<CBLocation> didDisplayRewardedVideo;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;
		public static event Action<CBLocation> didClickRewardedVideo;
		public static event Action<CBLocation> didDismissRewardedVideo;
		public static event Action<CBLocation> didCloseRewardedVideo;

		public static event Action<CBLocation> didCacheInPlay;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInPlay;
		public static event Action didPauseClickForConfirmation;
#pragma warning restore 0067

		public static void cacheInterstitial(CBLocation location)
		{
			Cache(interstitials, location, didCacheInterstitial);
		}

		public static bool hasInterstitial(CBLocation location)
		{
			return interstitials.Contains(location);
		}

		public static void showInterstitial(CBLocation location)
		{
			if (Show(interstitials, location, shouldDisplayInterstitial, "interstitial shown at " + location))
			{
				didDisplayInterstitial?.Invoke(location);
				didDismissInterstitial?.Invoke(location);
				didCloseInterstitial?.Invoke(location);
			}
		}

		public static void cacheRewardedVideo(CBLocation location)
		{
			Cache(rewardedVideos, location, didCacheRewardedVideo);
		}

		public static bool hasRewardedVideo(CBLocation location)
		{
			return rewardedVideos.Contains(location);
		}

		public static void showRewardedVideo(CBLocation location)
		{
			if (Show(rewardedVideos, location, shouldDisplayRewardedVideo, "rewarded video shown at " + location + " and watched to the end"))
			{
				didDisplayRewardedVideo?.Invoke(location);
				didCompleteRewardedVideo?.Invoke(location, VideoReward);
				didDismissRewardedVideo?.Invoke(location);
				didCloseRewardedVideo?.Invoke(location);
			}
		}

		public static void cacheMoreApps(CBLocation location)
		{
			Cache(moreApps, location, didCacheMoreApps);
		}

		public static bool hasMoreApps(CBLocation location)
		{
			return moreApps.Contains(location);
		}

		public static void showMoreApps(CBLocation location)
		{
			if (Show(moreApps, location, shouldDisplayMoreApps, "more apps page shown at " + location))
			{
				didDisplayMoreApps?.Invoke(location);
				didDismissMoreApps?.Invoke(location);
				didCloseMoreApps?.Invoke(location);
			}
		}

		private static void Cache(HashSet<CBLocation> cached, CBLocation location, Action<CBLocation> didCache)
		{
			// The Chartboost SDK fetches an ad over the network and reports the cache or a load
			// failure later. This stub marks the location cached and raises the cache event at
			// once, inside the call, so the load always succeeds.
			cached.Add(location);
			didCache?.Invoke(location);
		}

		// Unless the game's shouldDisplay handler says no, the cached ad is used up and shown (returns true).
		private static bool Show(HashSet<CBLocation> cached, CBLocation location, Func<CBLocation, bool> shouldDisplay, string shown)
		{
			if (shouldDisplay != null && !shouldDisplay(location))
			{
				return false;
			}
			// The Chartboost SDK puts the ad on screen and raises its display, complete, dismiss
			// and close events later, as the user watches and closes it. This stub raises them all
			// in order before the show call returns.
			cached.Remove(location);
			Console.WriteLine("[ad] Chartboost: " + shown);
			return true;
		}
	}
}
