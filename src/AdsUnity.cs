/*
 * Initializes Unity Ads on startup and shows a video through one shared result callback, which
 * pays out gold and updates the summary panel.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsUnity : MonoBehaviour {

    public static AdsUnity inst;
	// Use this for initialization
	void Awake () {
		if (Advertisement.isSupported) {
			Advertisement.debugLevel = Advertisement.DebugLevel.ERROR;
			Advertisement.allowPrecache = true;
			Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
		} else {
			Debug.Log ("Platform not supported");
		}
        // Every Awake overwrites this, even on unsupported platforms, so the latest instance wins.
        inst = this;
	}

    /// <summary>
    /// Finished adds 20 gold and shows the earned text; every other result, such as a skip or
    /// failure, is only logged and shows the skipped text. Both paths hide the ads button.
    /// </summary>
    static System.Action<ShowResult> showResultHandler = delegate(ShowResult result) {
        Debug.Log(result);
        switch (result)
        {
            case ShowResult.Finished:
                GoogleAnalyticsV3.instance.LogEvent("Ads", "Finished", "Finished", 1);
                SybetroServer.instance.AddGoldStarter(20);
                Ngui.inst.SummaryPanel.AdsText = Localization.Get("Earned 20");
                Ngui.inst.SummaryPanel.VisibleAdsBtn = false;
                break;
            default:
                GoogleAnalyticsV3.instance.LogEvent("Ads", result.ToString(), result.ToString(), 1);
                Ngui.inst.SummaryPanel.AdsText = Localization.Get("Skiped");
                Ngui.inst.SummaryPanel.VisibleAdsBtn = false;
                break;
        }
    };

    /// <summary>
    /// Does nothing when no ad is ready. Setting pause makes the game pause while the ad plays.
    /// </summary>
    public void Show()
    {
        if (Advertisement.isReady(null))
        {
            ShowOptions options = new ShowOptions();
            options.pause = true;
            options.resultCallback = showResultHandler;
            Advertisement.Show(null, options);
		}
	}
}
