/*
 * Menu tests drive the panels through Play.Do clicks, key commands and waits, and check what each
 * action shows, logs or stores. Log checks use Play.Logged on lines passed through the stub Debug,
 * including the URLs given to OpenURL. Preferences such as CountPlay and IsRate are seeded through
 * Play.Level to pick which summary prompts appear.
 */
using System;
using System.IO;
using Sybetro;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class MenuTests
{
	[Fact]
	public void PauseStopsTimeAndResumeCountsThreeTwoOne()
	{
		Play.Level();
		Play.Do("click MainMenuPanel.GameClick");
		Play.Do("click GamePanel.PausaClick");
		// Pausing sets timeScale to 0. Resuming counts 3, then 2 after one second, and by three
		// seconds timeScale is 1 again and the game panel is back.
		Assert.Equal(0, Time.timeScale);
		Assert.True(Ngui.inst.PausaPanel.Visible);
		Play.Do("click PausaPanel.ResumeClick");
		Assert.Equal("3", Ngui.inst.PausaPanel.Count);
		Play.Do("wait 1");
		Assert.Equal("2", Ngui.inst.PausaPanel.Count);
		Play.Do("wait 2");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Ngui.inst.PausaPanel.Visible);
		Assert.True(Ngui.inst.GamePanel.Visible);

		// Losing focus during a run opens the pause panel. After a death, losing focus must not
		// open it.
		Play.Do("focus off");
		Assert.True(Ngui.inst.PausaPanel.Visible);
		Play.Do("click PausaPanel.ResumeClick");
		Play.Do("wait 3");
		Play.Die();
		Play.Do("focus off");
		Assert.False(Ngui.inst.PausaPanel.Visible);
		Play.NoErrors();
	}

	[Fact]
	public void BackClosesTheFirstOpenPanelInOrderAndQuitsWhenNoneIsOpen()
	{
		Play.Level();
		Play.Do("click MainMenuPanel.PlayersClick");
		// With both panels open, each escape closes only the message panel first and then the
		// players panel.
		Ngui.inst.MsgCristalPanel.Visible = true;
		Play.Do("escape");
		Assert.False(Ngui.inst.MsgCristalPanel.Visible);
		Assert.True(Ngui.inst.PlayersPanel.Visible);
		Play.Do("escape");
		Assert.False(Ngui.inst.PlayersPanel.Visible);
		Assert.False(Application.quitRequested);
		// With no panel left open, escape sets quitRequested.
		Play.Do("escape");
		Assert.True(Application.quitRequested);

		Play.Level();
		Play.Die();
		// Escape on the countdown after a death skips to the summary.
		Play.Do("escape");
		Assert.False(Ngui.inst.ResumePanel.Visible);
		Assert.True(Ngui.inst.SummaryPanel.Visible);
	}

	[Fact]
	public void LogLinesReachTheConsoleAndTheFpsLabelCountsFrames()
	{
		Play.Level();
		Play.Do("click ConsolePanel.OpenClick");
		Assert.True(Ngui.inst.ConsolePanel.Visible);
		Debug.Log("hello console");
		// The logged line must be the last item in the open console's list.
		Assert.Equal("hello console", Ngui.inst.ConsolePanel.ConsoleList.GetItem(Ngui.inst.ConsolePanel.ConsoleList.Count - 1).Text);
		Play.Do("click ConsolePanel.OpenClick");
		Assert.False(Ngui.inst.ConsolePanel.Visible);
		Play.Do("wait 2");
		// Substring(5) skips the label's first five characters. The number after them must lie
		// between 99 and 101 after a two-second wait.
		Assert.InRange(int.Parse(Scene0.fpsLabel.text.Substring(5)), 99, 101);
	}

	[Fact]
	public void ARussianLocaleGivesTheRussianTexts()
	{
		string lang = Environment.GetEnvironmentVariable("LANG");
		// The stub checks LC_ALL and LC_MESSAGES before LANG, so this setting picks Russian only
		// when those two are unset.
		Environment.SetEnvironmentVariable("LANG", "ru_RU.UTF-8");
		try
		{
			Play.Level();
			Assert.Equal("Осталось", Localization.Get("Left"));
		}
		finally
		{
			// LANG is restored even if the assertion fails, so the level loaded next reads
			// English.
			Environment.SetEnvironmentVariable("LANG", lang);
		}
		Play.Level();
		Assert.Equal("Left", Localization.Get("Left"));
		// A key with no text comes back unchanged.
		Assert.Equal("NoSuchKey", Localization.Get("NoSuchKey"));
	}

	[Fact]
	public void ShareWritesTheScreenshotAndBuildsTheIntentASecondLater()
	{
		Play.Level();
		Play.Do("click MainMenuPanel.GameClick");
		Play.Summary();
		Play.Do("click SummaryPanel.OnSharedClick");
		Assert.True(Ngui.inst.SummaryPanel.ScreenshotVisible);
		Assert.InRange(Ngui.inst.SummaryPanel.ScreenshotRotation, -4f, 4f);
		byte[] jpeg = File.ReadAllBytes(Path.Combine(Play.DataPath, "screenshot.jpg"));
		// The file must start with FF D8, the JPEG start-of-image marker.
		Assert.Equal(new byte[] { 0xFF, 0xD8 }, jpeg[..2]);
		Assert.False(Play.Logged("Share"));
		Play.Do("wait 1");
		// The share text and the stream extra are logged only after a second has passed, not at
		// the click.
		Assert.True(Play.Logged("I hopped 1 rows, my best is 1!"));
		Assert.True(Play.Logged("android.intent.extra.STREAM: file://" + Play.DataPath + "/screenshot.jpg"));
		Play.Do("escape");
		Assert.False(Ngui.inst.SummaryPanel.ScreenshotVisible);
		Assert.True(Ngui.inst.SummaryPanel.Visible);
	}

	[Fact]
	public void RatingOpensTheMarketOrOnlyThanksAndStopsThePromptForGood()
	{
		Play.Level(("CountPlay", "19"));
		Play.Summary();
		Assert.True(Ngui.inst.SummaryPanel.RatioVisible);
		Assert.False(Ngui.inst.SummaryPanel.AdsVisible);
		Play.Do("click SummaryPanel.RatioClick5");
		Assert.True(Play.Logged("OpenURL market://"));
		Assert.Equal(Localization.Get("MsgRatio"), Ngui.inst.MsgPanel.Text);
		Play.Do("click MsgPanel.CloseClick");
		Assert.False(Ngui.inst.MsgPanel.Visible);

		// With IsRate at 1, the prompt stays hidden even at a later play count.
		Play.Level(("CountPlay", "39"), ("IsRate", "1"));
		Play.Summary();
		Assert.False(Ngui.inst.SummaryPanel.RatioVisible);

		Play.Level(("CountPlay", "19"));
		Play.Summary();
		Play.Do("click SummaryPanel.RatioClick");
		Assert.False(Play.Logged("OpenURL"));
		Assert.True(Ngui.inst.MsgPanel.Visible);
		// The plain rating button opens no address. It still shows the message and stores IsRate
		// as 1, which keeps the prompt away after that.
		Assert.Equal(1, PlayerPrefs.GetInt("IsRate"));
	}

	[Fact]
	public void EachSummaryShowsTheVideoAndEveryFifthAnInterstitial()
	{
		Play.Level();
		Play.Summary();
		// A fresh summary gives 20 coins and hides the video button.
		Assert.Equal(20, Ngui.inst.GamePanel.Coins);
		Assert.Equal("Earned 20", Ngui.inst.SummaryPanel.AdsText);
		Assert.False(Ngui.inst.SummaryPanel.VisibleAdsBtn);
		// A skipped video changes the text to Skipped, adds no coins and logs the Skipped
		// analytics event.
		Advertisement.result = ShowResult.Skipped;
		Play.Do("click SummaryPanel.AdsClick");
		Assert.Equal("Skipped", Ngui.inst.SummaryPanel.AdsText);
		Assert.Equal(20, Ngui.inst.GamePanel.Coins);
		Assert.True(Play.Logged("Analytics Ads/Skipped/Skipped"));
		Assert.False(Play.Logged("InterstitialRequest"));
		// These four summaries and the one before make five, which must log an interstitial being
		// loaded and closed.
		for (int i = 0; i < 4; i++) Ngui.inst.SummaryPanel.ShowSummary();
		Assert.True(Play.Logged("Analytics Ads/InterstitialLoaded"));
		Assert.True(Play.Logged("Analytics Ads/InterstitialClosed"));
		Play.NoErrors();
	}
}
