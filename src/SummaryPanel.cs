/*
 * Drives the end-of-run summary screen as an EZData context, where each Property pair below is a
 * bindable value the UI reads and writes. ShowSummary is the entry point: it triggers ads, saves
 * the score in a coroutine, fills in the coins-left and prize-timer texts, and decides whether to
 * show the rating prompt before it makes the panel visible. The click handlers then lead to the
 * restart fog animation chain, the random and prize panels, ads, rating, screenshot sharing or the
 * top-score list. The play count and the rating flag are stored in PlayerPrefs, so they last
 * across sessions.
 */
using UnityEngine;
using System.Collections;
using EZData;
using System.IO;
using System;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

public class SummaryPanel : Context
{
	/// <summary>
	/// Gold gathered during the run; RecordAndSave credits it to the server only when it is between
	/// 1 and 99.
	/// </summary>
	public int collectedMoney;
	/// <summary>
	/// Counts summaries since the last interstitial request and is compared with adsplay in
	/// ShowSummary.
	/// </summary>
	int adscounter;

	/// <summary>
	/// Each readonly Property is exposed twice: as the Property object for binding, and as a plain
	/// value property that reads and writes through it.
	/// </summary>
	readonly Property<float> _privateScreenshotRotationProperty = new Property<float>();
	public Property<float> ScreenshotRotationProperty {
		get { return _privateScreenshotRotationProperty; }
	}

	public float ScreenshotRotation {
		get { return ScreenshotRotationProperty.GetValue(); }
		set { ScreenshotRotationProperty.SetValue(value); }
	}

	readonly Property<bool> _privateVisibleProperty = new Property<bool>();
	public Property<bool> VisibleProperty {
		get { return _privateVisibleProperty; }
	}

	public bool Visible {
		get { return VisibleProperty.GetValue(); }
		set { VisibleProperty.SetValue(value); }
	}

	readonly Property<bool> _privateScreenshotVisibleProperty = new Property<bool>();
	public Property<bool> ScreenshotVisibleProperty {
		get { return _privateScreenshotVisibleProperty; }
	}

	public bool ScreenshotVisible {
		get { return ScreenshotVisibleProperty.GetValue(); }
		set { ScreenshotVisibleProperty.SetValue(value); }
	}

	readonly Property<Texture2D> _privateScreenshotTextureProperty = new Property<Texture2D>();
	public Property<Texture2D> ScreenshotTextureProperty {
		get { return _privateScreenshotTextureProperty; }
	}

	public Texture2D ScreenshotTexture {
		get { return ScreenshotTextureProperty.GetValue(); }
		set { ScreenshotTextureProperty.SetValue(value); }
	}

	readonly Property<string> _privateToRandomProperty = new Property<string>();
	public Property<string> ToRandomProperty {
		get { return _privateToRandomProperty; }
	}

	public string ToRandom {
		get { return ToRandomProperty.GetValue(); }
		set { ToRandomProperty.SetValue(value); }
	}

	readonly Property<bool> _privateToRandomVisibleProperty = new Property<bool>();
	public Property<bool> ToRandomVisibleProperty {
		get { return _privateToRandomVisibleProperty; }
	}

	public bool ToRandomVisible {
		get { return ToRandomVisibleProperty.GetValue(); }
		set { ToRandomVisibleProperty.SetValue(value); }
	}

	readonly Property<bool> _privatePrizeVisibleProperty = new Property<bool>();
	public Property<bool> PrizeVisibleProperty {
		get { return _privatePrizeVisibleProperty; }
	}

	public bool PrizeVisible {
		get { return PrizeVisibleProperty.GetValue(); }
		set { PrizeVisibleProperty.SetValue(value); }
	}

	readonly Property<string> _privateAdsTextProperty = new Property<string>();
	public Property<string> AdsTextProperty {
		get { return _privateAdsTextProperty; }
	}

	public string AdsText {
		get { return AdsTextProperty.GetValue(); }
		set { AdsTextProperty.SetValue(value); }
	}

	readonly Property<string> _privatePrizeProperty = new Property<string>();
	public Property<string> PrizeProperty {
		get { return _privatePrizeProperty; }
	}

	public string Prize {
		get { return PrizeProperty.GetValue(); }
		set { PrizeProperty.SetValue(value); }
	}

	readonly Property<bool> _privateAdsVisibleProperty = new Property<bool>();
	public Property<bool> AdsVisibleProperty {
		get { return _privateAdsVisibleProperty; }
	}

	public bool AdsVisible {
		get { return AdsVisibleProperty.GetValue(); }
		set { AdsVisibleProperty.SetValue(value); }
	}

	readonly Property<bool> _privateRatioVisibleProperty = new Property<bool>();
	public Property<bool> RatioVisibleProperty {
		get { return _privateRatioVisibleProperty; }
	}

	public bool RatioVisible {
		get { return RatioVisibleProperty.GetValue(); }
		set { RatioVisibleProperty.SetValue(value); }
	}

	readonly Property<bool> _privateVisibleAdsBtnProperty = new Property<bool>();
	public Property<bool> VisibleAdsBtnProperty {
		get { return _privateVisibleAdsBtnProperty; }
	}

	public bool VisibleAdsBtn {
		get { return VisibleAdsBtnProperty.GetValue(); }
		set { VisibleAdsBtnProperty.SetValue(value); }
	}

	readonly Property<bool> _privateIsOnlineProperty = new Property<bool>();
	public Property<bool> IsOnlineProperty {
		get { return _privateIsOnlineProperty; }
	}

	public bool IsOnline {
		get { return IsOnlineProperty.GetValue(); }
		set { IsOnlineProperty.SetValue(value); }
	}

    /// <summary>
    /// Threshold for adscounter: with 4, the counter reaches 5 on every fifth summary, which
    /// requests an interstitial and resets the counter to 0.
    /// </summary>
    int adsplay = 4;

	public void ShowSummary()
	{
        // Every summary tries a Unity Ads video; AdsUnity.Show skips it when none is ready.
        AdsUnity.inst.Show();
        adscounter++;

        if (adscounter > adsplay) 
        {
            AdmobAds.inst.RequestInterstitial();
            adscounter = 0;
        }

        SummaryHelper.inst.StartFX();
        Sybetro.UIGame.inst.resume = 0;
        ScreenshotVisible = false;
		Ngui.inst.GamePanel.PausaBtn = false;
        GoogleAnalyticsV3.instance.LogEvent("Game", "ShowSummary", "ShowSummary", 1);

        IsOnline = SybetroServer.instance.isOnline;

        // The ads panel and button start visible on every summary; the rating prompt below or the
        // ad result callback can hide them again.
        AdsVisible = true;
        VisibleAdsBtn = true;

        // Saving runs as a coroutine hosted on the analytics object, so ShowSummary goes on
        // without waiting for the server.
        GoogleAnalyticsV3.instance.StartCoroutine(RecordAndSave());

        // Below 100 coins the panel shows how many are still missing, e.g. 30 coins gives Left:
        // 70.
        if (Ngui.inst.GamePanel.Coins >= 100)
        {
            Ngui.inst.SummaryPanel.ToRandomVisible = false;
        }
        else
        {
            Ngui.inst.SummaryPanel.ToRandomVisible = true;
            Ngui.inst.SummaryPanel.ToRandom = Localization.Get("Left") +": " + (100 - Ngui.inst.GamePanel.Coins).ToString();
        }

        // Below 21600 seconds the prize stays hidden and the remaining time is shown as hours and
        // two-digit minutes, e.g. prizeTime 18000 leaves 3600 seconds and shows 1:00.
        if (SybetroServer.instance.prizeTime < 21600)
        {
            PrizeVisible = false;
            DateTime d = SecondsToDateTime(21600 - SybetroServer.instance.prizeTime);
            Prize = Localization.Get("Up prize") + " " + d.Hour + ":" + d.Minute.ToString("00");
        }
        else
        {
            PrizeVisible = true;
        }

        // The count is incremented and saved before the check, so the prompt appears on the 20th,
        // 40th and later multiples of 20 until IsRate is 1.
        int countPlay = PlayerPrefs.GetInt("CountPlay", 0);
        PlayerPrefs.SetInt("CountPlay", ++countPlay);
        int isRate = PlayerPrefs.GetInt("IsRate", 0);

        RatioVisible = isRate == 0 && countPlay % 20 == 0;

        // The rating prompt takes the place of the ads panel, so both ad elements are hidden while
        // it shows.
        if (RatioVisible)
        {
            AdsVisible = false;
            VisibleAdsBtn = false;
        }

        Ngui.inst.SummaryPanel.Visible = true;

        OfferPanelHelper.inst.CheckOffer();
	}

	/// <summary>
	/// Logs and saves the final score, waits until SaveScore completes, then logs the collected
	/// money and adds it as gold only when it is between 1 and 99.
	/// </summary>
	private IEnumerator RecordAndSave()
	{
        Debug.Log("RecordAndSave : " + Ngui.inst.GamePanel.Score + " : " + SybetroServer.instance.userName);
        GoogleAnalyticsV3.instance.LogEvent("Game", "Record", "Record", Ngui.inst.GamePanel.Score);
        yield return SybetroServer.instance.StartCoroutine(SybetroServer.instance.SaveScore(Ngui.inst.GamePanel.Score, SybetroServer.instance.userName));
        GoogleAnalyticsV3.instance.LogEvent("Game", "CollectMoney", "CollectMoney", collectedMoney);
        if (collectedMoney > 0 && collectedMoney < 100)
        {
            SybetroServer.instance.StartCoroutine(SybetroServer.instance.AddGold(collectedMoney));
        }
	}

    /// <summary>
    /// Adds the seconds to a default DateTime, whose time of day starts at 00:00, so Hour and
    /// Minute read as the elapsed time; a day or more wraps Hour back to 0.
    /// </summary>
    public static DateTime SecondsToDateTime(double seconds)
    {
        System.DateTime dateTime = new System.DateTime();
        dateTime = dateTime.AddSeconds(seconds);
        return dateTime;
    }

	/// <summary>
	/// Hides the summary, shows the load panel and plays the fog in reverse; when that finishes,
	/// CompliteAnimFog reloads the scene.
	/// </summary>
	public void OnRestartClick()
	{
        GoogleAnalyticsV3.instance.LogEvent("Game", "OnRestartClick", "OnRestartClick", 1);
        Visible = false;
        Ngui.inst.LoadPanel.Visible = true;
        Ngui.inst.LoadPanel.VisibleSprite = true;
        ActiveAnimation ani = ActiveAnimation.Play(Ngui.animator.LoadPanelFog, "LoadPanelFog", AnimationOrTween.Direction.Reverse, AnimationOrTween.EnableCondition.DoNothing, AnimationOrTween.DisableCondition.DoNotDisable);
        ani.onFinished.Add(new EventDelegate(CompliteAnimFog));

        ActiveAnimation.Play(Ngui.animator.FollyText, "FollyTextEnter", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.DoNothing, AnimationOrTween.DisableCondition.DoNotDisable);

        Debug.Log("OnRestartClick");
	}

    /// <summary>
    /// Loads scene index 0, shows the main menu and starts PlayFogForward on Core so the fog plays
    /// forward again after the load.
    /// </summary>
    public void CompliteAnimFog()
    {
        Application.LoadLevel(0);
        ActiveAnimation ani = ActiveAnimation.Play(Ngui.animator.LoadPanelFog, "LoadPanelFog", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.DoNothing, AnimationOrTween.DisableCondition.DoNotDisable);
        ani.onFinished.Remove(new EventDelegate(CompliteAnimFog));
        Core.inst.StartCoroutine(PlayFogForward());
        Ngui.inst.MainMenuPanel.Visible = true;
    }

    /// <summary>
    /// Waits one frame, then plays the fog forward and hooks CompliteAnimFog2 to hide the load
    /// sprite when it ends.
    /// </summary>
    IEnumerator PlayFogForward()
    {
        yield return null;
        ActiveAnimation anim = ActiveAnimation.Play(Ngui.animator.LoadPanelFog, "LoadPanelFog", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.DoNothing, AnimationOrTween.DisableCondition.DoNotDisable);
        anim.onFinished.Add(new EventDelegate(CompliteAnimFog2));
    }

    public void CompliteAnimFog2()
    {
        Ngui.inst.LoadPanel.VisibleSprite = false;
    }

	public void RandomClick()
	{
        GoogleAnalyticsV3.instance.LogEvent("Game", "RandomClick", "RandomClick", 1);
        Ngui.inst.RandomPanel.VisibleBandit = true;
        Ngui.inst.RandomPanel.Visible = true;
    }

	public void PrizeClick()
	{
        GoogleAnalyticsV3.instance.LogEvent("Game", "PrizeClick", "PrizeClick", 1);
        Ngui.inst.PrizePanel.Visible = true;
        Ngui.inst.PrizePanel.VisibleGift = true;
        Ngui.inst.PrizePanel.VisibleSunduk = true;
        Visible = false;
	}

	public void AdsClick()
	{
        GoogleAnalyticsV3.instance.LogEvent("Game", "AdsClick", "AdsClick", 1);
		AdsUnity.inst.Show();
	}

	public void RatioClick()
	{
        // Setting IsRate to 1 makes the rating condition in ShowSummary false on every later
        // summary.
        RatioVisible = false;
        PlayerPrefs.SetInt("IsRate", 1);
        Ngui.inst.MsgPanel.Show(Localization.Get("MsgRatio"));
    }

    /// <summary>
    /// Same as RatioClick, but also opens a store link on the device.
    /// </summary>
    public void RatioClick5()
    {
        RatioVisible = false;
        PlayerPrefs.SetInt("IsRate", 1);
        Application.OpenURL("market://search/?q=pname:com.EvleNia.FollyRoadRun");
        Ngui.inst.MsgPanel.Show(Localization.Get("MsgRatio"));
    }

    public void OnSharedClick()
    {
        // The button toggles the screenshot view; turning it off returns without saving.
        ScreenshotVisible = !ScreenshotVisible;

        if (!ScreenshotVisible)
            return;

        // The JPG is written to persistent storage before PostScreenshot is invoked on Core one
        // second later; the tilt is a random value between -4 and 4.
        byte[] b = ScreenshotTexture.EncodeToJPG();
        File.WriteAllBytes(Application.persistentDataPath + "/screenshot.jpg", b);
        ScreenshotRotation = Random.Range(-4.0f, 4.0f);
        Core.inst.Invoke("PostScreenshot", 1);
    }

    public void OnTopClick()
    {
        Ngui.inst.TopScorePanel.Visible = true;
    }
}
