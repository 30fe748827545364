// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): an interstitial loads a blank ad at once; Show opens and closes it.
using System;

namespace GoogleMobileAds.Api
{
	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public enum AdSize { SmartBanner }

	public enum AdPosition { Top, Bottom }

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class BannerView
	{
		public event EventHandler<EventArgs> AdLoaded, AdOpened, AdClosing, AdClosed, AdLeftApplication;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;

		public BannerView(string adUnitId, AdSize size, AdPosition position)
		{
		}

		/// <summary>
		/// Both LoadAd methods raise AdLoaded at once and never AdFailedToLoad here, unlike the
		/// Google Mobile Ads SDK, which fetches the ad over the network first.
		/// </summary>
		public void LoadAd(AdRequest request)
		{
			if (AdLoaded != null) AdLoaded(this, EventArgs.Empty);
		}
	}

	public class InterstitialAd
	{
		bool loaded;

		public event EventHandler<EventArgs> AdLoaded, AdOpened, AdClosing, AdClosed, AdLeftApplication;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;

		public InterstitialAd(string adUnitId)
		{
		}

		public void LoadAd(AdRequest request)
		{
			loaded = true;
			if (AdLoaded != null) AdLoaded(this, EventArgs.Empty);
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			if (AdOpened != null) AdOpened(this, EventArgs.Empty);
			if (AdClosing != null) AdClosing(this, EventArgs.Empty);
			if (AdClosed != null) AdClosed(this, EventArgs.Empty);
		}

		public void Destroy()
		{
			loaded = false;
		}
	}
}
