// Stand-in for the Chartboost SDK: interstitials, more apps and rewarded videos that cache at once.
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
	public enum CBImpressionError
	{
		NoAdFound
	}

	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation ("Default");

		readonly string name;

		CBLocation (string name)
		{
			this.name = name;
		}

		public override string ToString ()
		{
			return name;
		}
	}

	public static class Chartboost
	{
		/// <summary>
		/// Every video pays a fixed reward of 10, whereas the real SDK reports the amount
		/// configured for the app.
		/// </summary>
		const int Reward = 10;

		public static event Action<CBLocation> didCacheInterstitial, didDisplayInterstitial;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
		public static event Action<CBLocation> didCacheMoreApps, didCloseMoreApps;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadMoreApps;
		public static event Action<CBLocation> didCacheRewardedVideo, didDisplayRewardedVideo;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;

		// Cached ads by kind and location.
		static HashSet<(string, CBLocation)> cached = new HashSet<(string, CBLocation)> ();

		internal static void Reset ()
		{
			cached.Clear ();
			didCacheInterstitial = didDisplayInterstitial = didCacheMoreApps = didCloseMoreApps = null;
			didCacheRewardedVideo = didDisplayRewardedVideo = null;
			didFailToLoadInterstitial = didFailToLoadMoreApps = didFailToLoadRewardedVideo = null;
			didCompleteRewardedVideo = null;
		}

		// No loading view is drawn here.
		public static void setShouldDisplayLoadingViewForMoreApps (bool shouldDisplay)
		{
		}

		public static bool hasInterstitial (CBLocation location) { return cached.Contains (("interstitial", location)); }
		public static bool hasMoreApps (CBLocation location) { return cached.Contains (("more apps", location)); }
		public static bool hasRewardedVideo (CBLocation location) { return cached.Contains (("rewarded video", location)); }

		public static void cacheInterstitial (CBLocation location) { Cache ("interstitial", location, didCacheInterstitial, didFailToLoadInterstitial); }
		public static void cacheMoreApps (CBLocation location) { Cache ("more apps", location, didCacheMoreApps, didFailToLoadMoreApps); }
		public static void cacheRewardedVideo (CBLocation location) { Cache ("rewarded video", location, didCacheRewardedVideo, didFailToLoadRewardedVideo); }

		public static void showInterstitial (CBLocation location)
		{
			if (Show ("interstitial", location))
				didDisplayInterstitial?.Invoke (location);
		}

		// The user closes it at once.
		public static void showMoreApps (CBLocation location)
		{
			if (Show ("more apps", location))
				didCloseMoreApps?.Invoke (location);
		}

		public static void showRewardedVideo (CBLocation location)
		{
			// Display and completion fire together as soon as the video shows. The real SDK
			// completes only after the user has watched the video.
			if (Show ("rewarded video", location)) {
				didDisplayRewardedVideo?.Invoke (location);
				didCompleteRewardedVideo?.Invoke (location, Reward);
			}
		}

		/// <summary>
		/// Caching succeeds or fails within the call and depends only on NoFill. The real SDK
		/// fetches over the network and calls back later.
		/// </summary>
		static void Cache (string kind, CBLocation location, Action<CBLocation> didCache, Action<CBLocation, CBImpressionError> didFail)
		{
			if (AdStandIns.NoFill) {
				didFail?.Invoke (location, CBImpressionError.NoAdFound);
			} else {
				cached.Add ((kind, location));
				didCache?.Invoke (location);
			}
		}

		static bool Show (string kind, CBLocation location)
		{
			if (!cached.Remove ((kind, location)))
				return false;
			AdStandIns.Print ("Chartboost", kind, "shown");
			return true;
		}
	}
}
