// Stand-in for Unity Ads (UnityEngine.Advertisements): placements are ready once initialized.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Finished,
		Skipped,
		Failed
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isInitialized { get; private set; }

		public static bool isSupported {
			get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer; }
		}

		internal static void Reset ()
		{
			isInitialized = false;
		}

		public static void Initialize (string gameId, bool testMode)
		{
			if (isSupported)
				isInitialized = true;
		}

		public static bool IsReady (string placementId)
		{
			return isInitialized && !AdStandIns.NoFill;
		}

		// A placement whose id names "rewarded" shows a rewarded video; it stays ready.
		public static void Show (string placementId, ShowOptions options)
		{
			if (!IsReady (placementId))
				return;
			bool rewarded = placementId != null && placementId.IndexOf ("rewarded", StringComparison.OrdinalIgnoreCase) >= 0;
			AdStandIns.Print ("UnityAds", rewarded ? "rewarded video" : "video", "shown");
			// This stub reports Finished at once, unlike Unity Ads, which calls back when the ad
			// closes and can report Skipped or Failed.
			options?.resultCallback?.Invoke (ShowResult.Finished);
		}
	}
}
