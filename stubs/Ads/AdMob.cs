// Stand-in for the AdMob SDK (GoogleMobileAds): banners and interstitials that load at once.
using System;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Common
{
	// What banners and interstitials share: loading an ad.
	public abstract class AdLoader
	{
		protected bool loaded;

		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;

		/// <summary>
		/// Loading finishes within the call and depends only on NoFill, with the event raised at
		/// once. The real SDK loads over the network and raises the event later.
		/// </summary>
		public void LoadAd (AdRequest request)
		{
			loaded = !AdStandIns.NoFill;
			if (loaded)
				AdLoaded?.Invoke (this, EventArgs.Empty);
			else
				AdFailedToLoad?.Invoke (this, new AdFailedToLoadEventArgs { Message = "No fill" });
		}

		public void Destroy ()
		{
			loaded = false;
		}
	}
}

namespace GoogleMobileAds.Api
{
	public enum AdPosition
	{
		Bottom
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize ();
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build ()
			{
				return new AdRequest ();
			}
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	// Stays loaded while shown or hidden.
	public class BannerView : AdLoader
	{
		public BannerView (string adUnitId, AdSize size, AdPosition position)
		{
		}

		public void Show ()
		{
			if (loaded)
				AdStandIns.Print ("AdMob", "banner", "shown");
		}

		public void Hide ()
		{
			if (loaded)
				AdStandIns.Print ("AdMob", "banner", "hidden");
		}
	}

	public class InterstitialAd : AdLoader
	{
		public InterstitialAd (string adUnitId)
		{
		}

		public bool IsLoaded ()
		{
			return loaded;
		}

		public void Show ()
		{
			if (loaded) {
				loaded = false;
				AdStandIns.Print ("AdMob", "interstitial", "shown");
			}
		}
	}
}
