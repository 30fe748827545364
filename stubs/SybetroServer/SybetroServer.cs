// Stand-in for the game's server and its client (SybetroServer), not rebuilt: the account lives on this device in PlayerPrefs and each request is answered in the game.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Sybetro;

public class SybetroServer : MonoBehaviour
{
	public static SybetroServer instance;

	public bool isOnline = true;

	public string userName
	{
		get { return PlayerPrefs.GetString("UserName", "Player"); }
	}

	/// <summary>Seconds since the last prize.</summary>
	public int prizeTime
	{
		get { return (int)Math.Min(int.MaxValue, Now() - long.Parse(PlayerPrefs.GetString("PrizeLast", "0"))); }
	}

	static long Now()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	int gold
	{
		get { return PlayerPrefs.GetInt("Gold", 0); }
		set { PlayerPrefs.SetInt("Gold", value); Ngui.inst.GamePanel.Coins = value; }
	}

	int platinum
	{
		get { return PlayerPrefs.GetInt("Platinum", 0); }
		set { PlayerPrefs.SetInt("Platinum", value); Ngui.inst.PlayersPanel.Platinum = value; }
	}

	void Awake()
	{
		if (instance == null) instance = this;
	}

	/// <summary>Puts the account into the game.</summary>
	void Start()
	{
		if (instance != this) return;
		Ngui.inst.GamePanel.Coins = gold;
		Ngui.inst.PlayersPanel.Platinum = platinum;
		foreach (string id in PlayerPrefs.GetString("Owned", "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
		{
			Player p = GameLogic.inst.GetPlayerByID(int.Parse(id));
			if (p != null) p.isBuy = true;
		}
	}

	void Own(Player p)
	{
		p.isBuy = true;
		PlayerPrefs.SetString("Owned", PlayerPrefs.GetString("Owned", "") + p.id + ",");
	}

	public IEnumerator AddGold(int count)
	{
		gold += count;
		yield break;
	}

	public void AddGoldStarter(int count)
	{
		gold += count;
	}

	public void AddPlatinumStarter(int count)
	{
		platinum += count;
	}

	public void BuyPlayerStarter(int id)
	{
		Player p = GameLogic.inst.GetPlayerByID(id);
		int price = int.Parse(p.price);
		if (PlayerPrefs.GetInt("TempPlayerIndex", -1) == id) price /= 2;
		if (platinum < price)
		{
			Ngui.inst.MsgCristalPanel.Visible = true;
			return;
		}
		platinum -= price;
		Own(p);
		Ngui.inst.PlayersPanel.UpdatePlayersList();
		if (Ngui.inst.OfferPanel.Visible) Ngui.inst.OfferPanel.OnBuy();
		else Ngui.inst.PlayersPanel.OnBuyPlayer(id);
	}

	/// <summary>A spin of the slot machine: 100 gold for a character not owned.</summary>
	public void GetRandomPlayerStarter()
	{
		if (gold < 100)
		{
			Debug.Log("Not enough gold for a spin");
			return;
		}
		gold -= 100;
		Player p = GameLogic.inst.GetRandomPlayer(false);
		Own(p);
		Ngui.inst.RandomPanel.OnBuyPlayer(p.id);
	}

	/// <summary>After six hours a random gold prize; the chest opens and its end shows the count.</summary>
	public void GetPrizeStarter()
	{
		if (prizeTime < 21600)
		{
			Debug.Log("No prize yet");
			return;
		}
		int prize = UnityEngine.Random.Range(20, 101);
		PlayerPrefs.SetString("PrizeLast", Now().ToString());
		gold += prize;
		Ngui.inst.PrizePanel.PrizeCount = prize;
		PrizeHelper.inst.GetComponent<Animator>().Play("Open");
		if (PrizeHelper.inst.particles != null) PrizeHelper.inst.particles.Play();
	}

	/// <summary>Pays platinum to continue the run from the last safe row.</summary>
	public IEnumerator SpinPlatinum(int count)
	{
		if (platinum < count)
		{
			Ngui.inst.MsgCristalPanel.Visible = true;
			yield break;
		}
		platinum -= count;
		Ngui.inst.ResumePanel.resume = true;
		Ngui.inst.ResumePanel.Visible = false;
		GameLogic.inst.Regenerate();
	}

	public IEnumerator SaveScore(int score, string name)
	{
		PlayerPrefs.SetString("Scores", PlayerPrefs.GetString("Scores", "") + score + "," + Now() + "," + Uri.EscapeDataString(name) + ";");
		GetTopPlayers();
		yield break;
	}

	/// <summary>The best ten scores of all time and of this week.</summary>
	public void GetTopPlayers()
	{
		var scores = PlayerPrefs.GetString("Scores", "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
			.Select(s => s.Split(','))
			.Select(f => new { score = int.Parse(f[0]), time = long.Parse(f[1]), name = Uri.UnescapeDataString(f[2]) })
			.OrderByDescending(s => s.score).ToList();
		TopScorePanel panel = Ngui.inst.TopScorePanel;
		panel.topScores = scores.Take(10).Select(s => new TopScorePanel.ScoreData { name = s.name, score = s.score.ToString() }).ToList();
		panel.tournamentScores = scores.Where(s => s.time > Now() - 7 * 24 * 3600).Take(10)
			.Select(s => new TopScorePanel.ScoreData { name = s.name, score = s.score.ToString() }).ToList();
		panel.RefreshTopScore();
	}
}
