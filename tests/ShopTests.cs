/*
 * Exercises the shop side of the game end to end. Each test seeds saved preferences through
 * Play.Level, drives the panels with Play.Do commands such as clicks, carousel centring and waits,
 * and then checks panel state, the selected character and what was written back to PlayerPrefs.
 * Advertisement.result and SoomlaStore.marketPaid are set before the step that reads them, so the
 * test decides the ad outcome and whether the store pays. Tests that call Play.Level twice check
 * what carries over between runs and what starts anew.
 */
using System.Linq;
using Soomla.Store;
using Sybetro;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using Object = UnityEngine.Object;

public class ShopTests
{
	[Fact]
	public void TheAccountComesInAtStartAndTheRunsCoinsAndScoreAreSaved()
	{
		// Owned lists character ids separated by commas, so "3," marks only character 3 as bought;
		// the asserts on 3 and 4 confirm this.
		Play.Level(("Gold", "30"), ("Platinum", "7"), ("Owned", "3,"));
		Assert.Equal(30, Ngui.inst.GamePanel.Coins);
		Assert.Equal(7, Ngui.inst.PlayersPanel.Platinum);
		Assert.True(GameLogic.inst.GetPlayerByID(3).isBuy);
		Assert.False(GameLogic.inst.GetPlayerByID(4).isBuy);
		Advertisement.result = ShowResult.Skipped;
		// A money pickup placed on the player's starting cell (36, 0, 18) is collected, so the
		// summary saves 30 + 1 = 31 gold and a score list starting with 1.
		Object.Instantiate(GameLogic.inst.MoneyPrefab, new Vector3(36, 0, 18), Quaternion.identity);
		Play.Summary();
		Assert.Equal(31, PlayerPrefs.GetInt("Gold"));
		Assert.StartsWith("1,", PlayerPrefs.GetString("Scores"));

		Play.Level(("Gold", "30"));
		Advertisement.result = ShowResult.Skipped;
		Object.Instantiate(GameLogic.inst.MoneyPrefab, new Vector3(36, 0, 18), Quaternion.identity);
		// This run plays for nine seconds and is left through the resume panel rather than the
		// summary, and the coin still reaches the saved gold: 30 + 1 = 31.
		Play.Do("click MainMenuPanel.GameClick");
		Host.Run(9f);
		Play.Do("click ResumePanel.Close");
		Assert.Equal(31, PlayerPrefs.GetInt("Gold"));
	}

	[Fact]
	public void TheCarouselSelectsOwnedCharactersAndBuysWithPlatinum()
	{
		Play.Level(("Platinum", "120"));
		Play.Do("click MainMenuPanel.PlayersClick");
		// Seven entries and seven preview renderers are shown. Preview 1 uses the Standard shader
		// and preview 3 the grayscale one, and neighbouring previews share a parent rotation.
		Assert.Equal(7, Ngui.inst.PlayersPanel.PlayersList.Count);
		Renderer[] previews = UIGame.inst.grid.GetComponentsInChildren<Renderer>();
		Assert.Equal(7, previews.Length);
		Assert.Equal("Standard", previews[1].material.shader.name);
		Assert.Equal("ImageProc Grayscale", previews[3].material.shader.name);
		Assert.Equal(previews[0].transform.parent.rotation, previews[1].transform.parent.rotation);

		// Character 6 costs 300, more than the 120 platinum held, so buying opens the crystal
		// message instead.
		Play.Do("center 6");
		Assert.False(Ngui.inst.PlayersPanel.IsBuy);
		Assert.Equal("300", Ngui.inst.PlayersPanel.Price);
		Play.Do("click PlayersPanel.BuyClick");
		Assert.True(Ngui.inst.MsgCristalPanel.Visible);
		Play.Do("click MsgCristalPanel.CloseClick");

		// Buying character 3 leaves 120 - 100 = 20 platinum, and the purchase also selects it.
		Play.Do("center 3");
		Play.Do("click PlayersPanel.BuyClick");
		Assert.True(GameLogic.inst.GetPlayerByID(3).isBuy);
		Assert.Equal(20, Ngui.inst.PlayersPanel.Platinum);
		Assert.Equal(3, GameLogic.inst.SelectPalyerId);
		Play.Do("click PlayersPanel.CloseClick");
		Assert.Equal("Duck(Clone)", Play.Player.name);

		// Centring a character only previews it, so closing reverts the selection to 3. PlayClick
		// keeps character 1 and swaps the spawned character.
		Play.Do("click MainMenuPanel.PlayersClick");
		Play.Do("center 1");
		Assert.Equal(1, GameLogic.inst.SelectPalyerId);
		Play.Do("click PlayersPanel.CloseClick");
		Assert.Equal(3, GameLogic.inst.SelectPalyerId);
		Play.Do("click MainMenuPanel.PlayersClick");
		Play.Do("center 1");
		GameObject duck = Play.Player;
		Play.Do("click PlayersPanel.PlayClick");
		Assert.Equal("Hopper(Clone)", Play.Player.name);
		// Unity's overloaded == reports a destroyed object as null, so this checks that the old
		// character was destroyed.
		Assert.True(duck == null);
		Play.NoErrors();
	}

	[Fact]
	public void PlatinumBuysAContinueFromTheLastSafeRowElseTheCountdownRunsOn()
	{
		// One platinum pays for exactly one continue. The player returns to lastSafePosition
		// captured before dying and has control again within a second. The collider stays off
		// until 3.5 s, and the camera ends at the safe spot plus startCameraOffset.
		Play.Level(("Platinum", "1"));
		Play.Do("click MainMenuPanel.GameClick");
		Vector3 safe = GameLogic.inst.lastSafePosition;
		Play.Die();
		Play.Do("click ResumePanel.Resume");
		Assert.Equal(0, Ngui.inst.PlayersPanel.Platinum);
		Assert.False(Ngui.inst.ResumePanel.Visible);
		Assert.Equal(safe, Play.Player.transform.position);
		Play.Do("wait 1");
		Assert.True(Play.Player.GetComponent<PlayerController>().enabled);
		Assert.False(Play.Player.GetComponent<BoxCollider>().enabled);
		Play.Do("wait 2.5");
		Assert.True(Play.Player.GetComponent<BoxCollider>().enabled);
		Assert.Equal(safe + GameLogic.inst.startCameraOffset, Camera.main.transform.position);

		// With no platinum, resume shows the crystal message. The countdown slider holds still
		// while the message is open and moves on once it closes.
		Play.Level();
		Play.Die();
		Play.Do("click ResumePanel.Resume");
		Assert.True(Ngui.inst.MsgCristalPanel.Visible);
		float slider = Ngui.inst.ResumePanel.Slider;
		Play.Do("wait 1");
		Assert.Equal(slider, Ngui.inst.ResumePanel.Slider);
		Play.Do("click MsgCristalPanel.CloseClick");
		Assert.True(Ngui.inst.ResumePanel.Slider < slider);
	}

	[Fact]
	public void TheSlotMachineGivesACharacterNotOwnedForAHundredCoins()
	{
		// The spin is paid from the coins and leaves 10.
		Play.Level(("Gold", "90"));
		Play.Summary();
		Play.Do("click SummaryPanel.RandomClick");
		Play.Do("click RandomPanel.BuyClick");
		Assert.True(Ngui.inst.RandomPanel.IsBuy);
		Assert.Equal(10, Ngui.inst.GamePanel.Coins);
		// Exactly one character beyond the first two entries becomes owned, and the helper's first
		// child is a clone of that prize.
		Player won = GameLogic.inst.playersObject.Skip(2).Single(p => p.isBuy);
		Assert.Equal(won.go.name + "(Clone)", NewRandomPlayerHelper.inst.transform.GetChild(0).name);
		Play.Do("click RandomPanel.PlayClick");
		Play.Do("wait 1");
		Assert.Equal(won.go.name + "(Clone)", Play.Player.name);
		Play.NoErrors();
	}

	[Fact]
	public void APrizeComesEverySixHours()
	{
		// The prize adds a positive count to the 5 coins. The timer then reads 6:00 or 5:59,
		// allowing for a second ticking over, and a second claim adds nothing.
		Play.Level(("Gold", "5"));
		Advertisement.result = ShowResult.Skipped;
		Play.Summary();
		Assert.True(Ngui.inst.SummaryPanel.PrizeVisible);
		Play.Do("click SummaryPanel.PrizeClick");
		Play.Do("click PrizePanel.GetClick");
		int prize = Ngui.inst.PrizePanel.PrizeCount;
		Assert.True(prize > 0);
		Assert.True(Ngui.inst.PrizePanel.PrizeCountVisible);
		Assert.False(Ngui.inst.PrizePanel.VisibleSunduk);
		Assert.Equal(5 + prize, Ngui.inst.GamePanel.Coins);
		Play.Do("click PrizePanel.CloseClick");
		Assert.False(Ngui.inst.SummaryPanel.PrizeVisible);
		Assert.Contains(Ngui.inst.SummaryPanel.Prize, new[] { "Prize in 6:00", "Prize in 5:59" });
		Play.Do("click SummaryPanel.PrizeClick");
		Play.Do("click PrizePanel.GetClick");
		Assert.Equal(5 + prize, Ngui.inst.GamePanel.Coins);
	}

	[Fact]
	public void TheTrialOfferPlaysACharacterForThreeRunsAtHalfPrice()
	{
		// Playing the second offered character selects it for a trial. After the next run the
		// offer shows half price and two runs left. After two more runs it shows the last-run
		// message, and closing then reverts the selection to GameLogic.RANDOM_ID.
		Play.Level(("Platinum", "40"));
		Play.Summary();
		Play.Do("wait 0.5");
		Assert.True(Ngui.inst.OfferPanel.Visible);
		Assert.Equal(3, Ngui.inst.OfferPanel.PlayersList.Count);
		int id = Ngui.inst.OfferPanel.PlayersList.GetItem(1).Id;
		Play.Do("click OfferPanel.PlayClick");
		Play.Do("wait 1");
		Assert.Equal(id, GameLogic.inst.SelectPalyerId);
		Play.Summary();
		Play.Do("wait 0.5");
		Assert.True(Ngui.inst.OfferPanel.IsBuy);
		Assert.Equal(int.Parse(GameLogic.inst.GetPlayerByID(id).price) / 2, Ngui.inst.OfferPanel.Price);
		Assert.Equal("Try it, runs left: 2", Ngui.inst.OfferPanel.MsgLabel);
		Play.Do("click OfferPanel.CloseClick");
		Play.Do("click SummaryPanel.OnRestartClick");
		Play.Do("wait 1");
		Play.Summary();
		Play.Do("click SummaryPanel.OnRestartClick");
		Play.Do("wait 1");
		Play.Summary();
		Play.Do("wait 0.5");
		Assert.Equal(Localization.Get("OfferLastCount"), Ngui.inst.OfferPanel.MsgLabel);
		Play.Do("click OfferPanel.CloseClick");
		Assert.Equal(GameLogic.RANDOM_ID, GameLogic.inst.SelectPalyerId);

		// These prefs preset the trial's final run. Buying player 2 from the offer leaves 15 of 40
		// platinum, so its half price here is 25.
		Play.Level(("Platinum", "40"), ("TempPlayerIndex", "2"), ("TempPlayerCountPlay", "3"), ("PlayerID", "2"));
		Play.Summary();
		Play.Do("wait 0.5");
		Play.Do("click OfferPanel.BuyClick");
		Assert.True(GameLogic.inst.GetPlayerByID(2).isBuy);
		Assert.Equal(15, Ngui.inst.PlayersPanel.Platinum);
		Assert.False(Ngui.inst.OfferPanel.Visible);
		Play.NoErrors();
	}

	[Fact]
	public void TheLeaderboardRanksTheBestScoresOfAllTimeAndOfTheWeek()
	{
		// Scores entries are separated by semicolons, with the score first and the name last. The
		// run's own score of 1 ranks third under the name Me.
		Play.Level(("Scores", "5,0,Old;9,0,Older;"), ("UserName", "Me"));
		Play.Summary();
		Play.Do("click SummaryPanel.OnTopClick");
		Assert.Equal("Me", Ngui.inst.TopScorePanel.PlayerName);
		Assert.Equal("Me", TopScoreHelper.inst.input.defaultText);
		var units = Ngui.inst.TopScorePanel.Units.Items.Select(u => u.Id + " " + u.Name + " " + u.Score).ToArray();
		Assert.Equal(new[] { "1 Older 9", "2 Old 5", "3 Me 1" }, units);
		// The tournament view drops both seeded entries and keeps only the new one, while the
		// all-time view goes back to three.
		Play.Do("click TopScorePanel.RefreshTournamentScore");
		Assert.Equal("1 Me 1", Ngui.inst.TopScorePanel.Units.Items.Select(u => u.Id + " " + u.Name + " " + u.Score).Single());
		Play.Do("click TopScorePanel.RefreshTopScore");
		Assert.Equal(3, Ngui.inst.TopScorePanel.Units.Count);

		// Opened while the name field's helper is not there yet.
		Play.Do("escape");
		typeof(TopScoreHelper).GetProperty("inst").SetValue(null, null);
		Play.Do("click SummaryPanel.OnTopClick");
		Assert.True(Ngui.inst.TopScorePanel.Visible);
		Play.NoErrors();
	}

	[Fact]
	public void TheMarketAnswersUnpaidUnlessATestSetsItPaid()
	{
		// With marketPaid unset the purchase only logs its start and platinum stays 3. Once it is
		// set, the crystal message buy adds 100 (3 → 103) and the 200 button adds 200 (103 → 303).
		Play.Level(("Platinum", "3"));
		Play.Do("click GamePanel.BuyClick200");
		Assert.True(Play.Logged("Soomla Start purchase"));
		Assert.Equal(3, Ngui.inst.PlayersPanel.Platinum);
		SoomlaStore.marketPaid = true;
		Play.Do("click MsgCristalPanel.BuyClick");
		Assert.Equal(103, Ngui.inst.PlayersPanel.Platinum);
		Play.Do("click GamePanel.BuyClick200");
		Assert.Equal(303, Ngui.inst.PlayersPanel.Platinum);
	}
}
