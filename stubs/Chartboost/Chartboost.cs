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
			interstitials.Add(location);
			if (didCacheInterstitial != null)
			{
				didCacheInterstitial(location);
			}
		}

		public static bool hasInterstitial(CBLocation location)
		{
			return interstitials.Contains(location);
		}

		public static void showInterstitial(CBLocation location)
		{
			if (shouldDisplayInterstitial != null && !shouldDisplayInterstitial(location))
			{
				return;
			}
			interstitials.Remove(location);
			Console.WriteLine("[ad] Chartboost: interstitial shown at " + location);
			if (didDisplayInterstitial != null)
			{
				didDisplayInterstitial(location);
			}
			if (didDismissInterstitial != null)
			{
				didDismissInterstitial(location);
			}
			if (didCloseInterstitial != null)
			{
				didCloseInterstitial(location);
			}
		}

		public static void cacheRewardedVideo(CBLocation location)
		{
			rewardedVideos.Add(location);
			if (didCacheRewardedVideo != null)
			{
				didCacheRewardedVideo(location);
			}
		}

		public static bool hasRewardedVideo(CBLocation location)
		{
			return rewardedVideos.Contains(location);
		}

		public static void showRewardedVideo(CBLocation location)
		{
			if (shouldDisplayRewardedVideo != null && !shouldDisplayRewardedVideo(location))
			{
				return;
			}
			rewardedVideos.Remove(location);
			Console.WriteLine("[ad] Chartboost: rewarded video shown at " + location + " and watched to the end");
			if (didDisplayRewardedVideo != null)
			{
				didDisplayRewardedVideo(location);
			}
			if (didCompleteRewardedVideo != null)
			{
				didCompleteRewardedVideo(location, VideoReward);
			}
			if (didDismissRewardedVideo != null)
			{
				didDismissRewardedVideo(location);
			}
			if (didCloseRewardedVideo != null)
			{
				didCloseRewardedVideo(location);
			}
		}

		public static void cacheMoreApps(CBLocation location)
		{
			moreApps.Add(location);
			if (didCacheMoreApps != null)
			{
				didCacheMoreApps(location);
			}
		}

		public static bool hasMoreApps(CBLocation location)
		{
			return moreApps.Contains(location);
		}

		public static void showMoreApps(CBLocation location)
		{
			if (shouldDisplayMoreApps != null && !shouldDisplayMoreApps(location))
			{
				return;
			}
			moreApps.Remove(location);
			Console.WriteLine("[ad] Chartboost: more apps page shown at " + location);
			if (didDisplayMoreApps != null)
			{
				didDisplayMoreApps(location);
			}
			if (didDismissMoreApps != null)
			{
				didDismissMoreApps(location);
			}
			if (didCloseMoreApps != null)
			{
				didCloseMoreApps(location);
			}
		}
	}
}
