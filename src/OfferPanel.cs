/*
 * Runs an offer panel that lets the player try an unbought character for a few games and then
 * offers it at half price. PlayClick stores the trial character id and a play count of 3 in
 * PlayerPrefs. Each CheckOffer call lowers that count and shows the character while it is still
 * unbought and selected. With no stored trial, CheckOffer lists the candidates from
 * GameLogic.GetTempPlayers instead. OnBuy, CloseClick and ResetTempPlayer clear the stored trial
 * by setting both keys to -1.
 */
using EZData;
using Soomla.Profile;
using System.Collections.Generic;
using UnityEngine;
using Sybetro;

public class OfferPanel:Context{
	/// <summary>
	/// Position in PlayersList read by PlayClick; nothing in this class assigns it.
	/// </summary>
	public int selectIndex;
	#region VisibleProperty

	private readonly Property<bool> _privateVisibleProperty = new Property<bool>();
	public Property<bool> VisibleProperty
	{
		get
		{
			return _privateVisibleProperty;
		}
	}

	public bool Visible
	{
		get
		{
			return VisibleProperty.GetValue();
		}
		set
		{
			VisibleProperty.SetValue(value);
			// Showing this panel hides the load panel, and hiding it shows the load panel again.
			Ngui.inst.LoadPanel.Visible = !value;
		}
	}

	#endregion

	#region PriceProperty

	private readonly Property<int> _privatePriceProperty = new Property<int>();
	public Property<int> PriceProperty
	{
		get
		{
			return _privatePriceProperty;
		}
	}

	public int Price
	{
		get
		{
			return PriceProperty.GetValue();
		}
		set
		{
			PriceProperty.SetValue(value);
		}
	}

	#endregion
	#region IsBuyProperty

	private readonly Property<bool> _privateIsBuyProperty = new Property<bool>();
	public Property<bool> IsBuyProperty
	{
		get
		{
			return _privateIsBuyProperty;
		}
	}

	public bool IsBuy
	{
		get
		{
			return IsBuyProperty.GetValue();
		}
		set
		{
			IsBuyProperty.SetValue(value);
		}
	}

	#endregion


	#region MsgLabelProperty

	private readonly Property<string> _privateMsgLabelProperty = new Property<string>();
	public Property<string> MsgLabelProperty
	{
		get
		{
			return _privateMsgLabelProperty;
		}
	}

	public string MsgLabel
	{
		get
		{
			return MsgLabelProperty.GetValue();
		}
		set
		{
			MsgLabelProperty.SetValue(value);
		}
	}

	#endregion
	#region PlayersList

	private readonly Collection<PlayerItem> _privatePlayersList = new Collection<PlayerItem>(false);
	public Collection<PlayerItem> PlayersList
	{
		get { return _privatePlayersList; }
	}
	#endregion

	public void BuyClick(){
		// Platinum is read from the players panel; if it is below the current Price, the crystal
		// message panel opens and no purchase request is sent.
		if (Ngui.inst.PlayersPanel.Platinum>=Price)
		{
			int id = GameLogic.inst.SelectPalyerId;
			GoogleAnalyticsV3.instance.LogEvent("Payment","BuyClick","BuyClick",id);
			SybetroServer.instance.BuyPlayerStarter(id);
		}else{
			Ngui.inst.MsgCristalPanel.Visible = true;
		}
	}
	public void OnBuy(){
		ResetTempPlayer();
		CloseClick();
	}
	public void CloseClick(){
		Visible = false;
		// Once the last trial game is used (count 0) and the character is still unbought, the
		// trial is cleared and the selection is set to id 999.
		int id = PlayerPrefs.GetInt("TempPlayerIndex",-1);
		int count = PlayerPrefs.GetInt("TempPlayerCountPlay",-1);
		if(id != -1&&count==0){
			Player pl = GameLogic.inst.GetPlayerByID (id);
			if(!pl.isBuy){
				ResetTempPlayer();
				GameLogic.inst.SelectPalyerId = 999;
			}
		}
	}
	public void PlayClickAfter(){
		CloseClick ();
		Ngui.inst.SummaryPanel.OnRestartClick ();
	}
	public void PlayClick(){
		CloseClick ();
		PlayerItem pl = PlayersList.GetItem(selectIndex);
		GameLogic.inst.SelectPalyerId = pl.Id;
		// Three trial games: CheckOffer lowers the count before showing, so the messages read 2,
		// then 1, then the last-game text at 0.
		PlayerPrefs.SetInt("TempPlayerCountPlay",3);
		PlayerPrefs.SetInt("TempPlayerIndex",pl.Id);
		Ngui.inst.SummaryPanel.OnRestartClick ();
	}
	public void CheckOffer(){
		int idNotBuyPlayer = PlayerPrefs.GetInt("TempPlayerIndex",-1);
		if(idNotBuyPlayer != -1){
			Player pl = GameLogic.inst.GetPlayerByID(idNotBuyPlayer);
			if(!pl.isBuy&&idNotBuyPlayer == GameLogic.inst.SelectPalyerId){
				int count = PlayerPrefs.GetInt("TempPlayerCountPlay",-1);
				count--;
				PlayerPrefs.SetInt("TempPlayerCountPlay",count);
				// Integer division, so a price string of "151" gives 75.
				Price = int.Parse(pl.price)/2;
				IsBuy = true;
				Visible = true;
				ShowCurPlayer();
				if(count!=0){
					MsgLabel = string.Format(Localization.Get("OfferCount"),count);
				}else{
					MsgLabel =  Localization.Get("OfferLastCount");
				}
			}else{
				// The stored character was bought or another one is selected, so the trial is
				// dropped and the panel stays as it was.
				ResetTempPlayer();
			}
		}else{
			IsBuy = false;
			Visible = true;
			MsgLabel = Localization.Get("OfferMsg");
			ShowPlayers();
		}
		// Scrolling is on only in list mode; the single trial character stays fixed.
		if(Visible)
			OfferPanelHelper.inst.scrollView.enabled = !IsBuy;
	}
	public void ResetTempPlayer(){
		PlayerPrefs.SetInt("TempPlayerCountPlay",-1);
		PlayerPrefs.SetInt("TempPlayerIndex",-1);
	}
	void ShowPlayers(){
		List<Player> players = GameLogic.inst.GetTempPlayers();
		PlayersList.Clear();
		for(int i = 0;i<players.Count;i++){
			Player p = players[i];
			PlayersList.Add (new PlayerItem{Id = p.id,PlayerGO = p.go});
		}
		OfferPanelHelper.inst.Recenter();
	}
	void ShowCurPlayer(){
		int idNotBuyPlayer = PlayerPrefs.GetInt("TempPlayerIndex",-1);
		Player pl = GameLogic.inst.GetPlayerByID(idNotBuyPlayer);
		PlayersList.Clear();
		PlayersList.Add (new PlayerItem{Id = pl.id,PlayerGO = pl.go});
		OfferPanelHelper.inst.Recenter();
	}

}
