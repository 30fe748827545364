/*
 * Requests Google Mobile Ads banners and interstitials and logs their lifecycle events. A scene
 * instance registers itself in the static inst on Start, and other code calls it through that
 * field, as SummaryPanel does with RequestInterstitial. Each request builds a new ad object,
 * subscribes this class's handlers to its six events and loads it with an empty AdRequest. The
 * interstitial handlers also send Google Analytics events, and the load handler shows the ad at
 * once, so a request alone is enough to display it.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;

public class AdmobAds : MonoBehaviour
{
    BannerView bannerView;
    InterstitialAd interstitial;
    /// <summary>
    /// Start sets this only while it is still null, so the first instance to start keeps the slot
    /// and later ones leave it alone.
    /// </summary>
    public static AdmobAds inst;

	// Use this for initialization
	public void Start () 
    {
        if (inst == null)
        {
            inst = this;
        }
	}

	/// <summary>
	/// Builds a top-anchored smart banner and wires the banner handlers; each call points
	/// bannerView at a new view.
	/// </summary>
	private void RequestBanner()
	{
		string adUnitId = "YOUR_BANNER_AD_UNIT_ID";
		bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Top);
		bannerView.AdLoaded += HandleAdLoaded;
		bannerView.AdFailedToLoad += HandleAdFailedToLoad;
		bannerView.AdOpened += HandleAdOpened;
		bannerView.AdClosing += HandleAdClosing;
		bannerView.AdClosed += HandleAdClosed;
		bannerView.AdLeftApplication += HandleAdLeftApplication;
		bannerView.LoadAd(createAdRequest());
	}

    /// <summary>
    /// Each call destroys the previous interstitial and builds a new one; the ad is shown as soon
    /// as it loads.
    /// </summary>
    public void RequestInterstitial()
    {
        GoogleAnalyticsV3.instance.LogEvent("Ads", "InterstitialRequest", "InterstitialRequest", 1);
        // The previous ad is destroyed before the field is overwritten, so its reference is not
        // lost while it is still alive.
        if (interstitial != null) interstitial.Destroy();
        string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
        interstitial = new InterstitialAd(adUnitId);
        interstitial.AdLoaded += HandleInterstitialLoaded;
        interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
        interstitial.AdOpened += HandleInterstitialOpened;
        interstitial.AdClosing += HandleInterstitialClosing;
        interstitial.AdClosed += HandleInterstitialClosed;
        interstitial.AdLeftApplication += HandleInterstitialLeftApplication;
        interstitial.LoadAd(createAdRequest());
    }

	/// <summary>
	/// Builds a request with no targeting or test-device settings; banners and interstitials both
	/// use it.
	/// </summary>
	private AdRequest createAdRequest()
	{
		return new AdRequest.Builder().Build();
	}

	/// <summary>
	/// Shows the ad only if the current interstitial has finished loading; otherwise it only logs a
	/// message.
	/// </summary>
	public void ShowInterstitial()
	{
		if (interstitial.IsLoaded()) {
			interstitial.Show();
		} else {
			print("Interstitial is not ready yet.");
		}
	}

	// Raised when an ad is loaded into the banner view.
	public void HandleAdLoaded(object sender, EventArgs args)
	{
		print("HandleAdLoaded event received.");
	}

	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("HandleFailedToReceiveAd event received with message: " + args.Message);
	}

	public void HandleAdOpened(object sender, EventArgs args)
	{
		print("HandleAdOpened event received");
	}

	private void HandleAdClosing(object sender, EventArgs args)
	{
		print("HandleAdClosing event received");
	}

	public void HandleAdClosed(object sender, EventArgs args)
	{
		print("HandleAdClosed event received");
	}

	public void HandleAdLeftApplication(object sender, EventArgs args)
	{
		print("HandleAdLeftApplication event received");
	}

	/// <summary>
	/// Shows the interstitial as soon as it loads, so nothing has to call ShowInterstitial after
	/// RequestInterstitial.
	/// </summary>
	public void HandleInterstitialLoaded(object sender, EventArgs args)
	{
		print("HandleInterstitialLoaded event received.");
		interstitial.Show();
        GoogleAnalyticsV3.instance.LogEvent("Ads", "InterstitialLoaded", "InterstitialLoaded", 1);
	}

	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
        // The analytics label includes the SDK failure message.
        GoogleAnalyticsV3.instance.LogEvent("Ads", "InterstitialError", "Error: " + args.Message, 1);
	}

	public void HandleInterstitialOpened(object sender, EventArgs args)
	{
		print("HandleInterstitialOpened event received");
        GoogleAnalyticsV3.instance.LogEvent("Ads", "InterstitialOpened", "InterstitialOpened", 1);
	}

	private void HandleInterstitialClosing(object sender, EventArgs args)
	{
		print("HandleInterstitialClosing event received");
        GoogleAnalyticsV3.instance.LogEvent("Ads", "InterstitialClosing", "InterstitialClosing", 1);
	}

	public void HandleInterstitialClosed(object sender, EventArgs args)
	{
		print("HandleInterstitialClosed event received");
        GoogleAnalyticsV3.instance.LogEvent("Ads", "InterstitialClosed", "InterstitialClosed", 1);
	}

	public void HandleInterstitialLeftApplication(object sender, EventArgs args)
	{
		print("HandleInterstitialLeftApplication event received");
        GoogleAnalyticsV3.instance.LogEvent("Ads", "InterstitialLeftApplication", "InterstitialLeftApplication", 1);
	}
}
