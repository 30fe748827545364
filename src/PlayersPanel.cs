/*
 * Backs the character selection screen. PlayersClick fills PlayersList from
 * GameLogic.playersObject and remembers the selection at opening in oldSelectPlayerId. Purchases
 * go to the server instance with the id of the grid's selected item, and OnBuyPlayer selects the
 * bought character. On leaving, scene 0 reloads when a character was bought or a different one was
 * chosen; otherwise the earlier selection is restored.
 */
using UnityEngine;
using EZData;
using Pathfinding;
using Sybetro;
using Soomla.Store;

public class PlayersPanel : Context
{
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


	#region PriceProperty

	private readonly Property<string> _privatePriceProperty = new Property<string>();
	public Property<string> PriceProperty
	{
		get
		{
			return _privatePriceProperty;
		}
	}

	public string Price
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

	#region PlatinumProperty

	private readonly Property<int> _privatePlatinumProperty = new Property<int>();
	public Property<int> PlatinumProperty
	{
		get
		{
			return _privatePlatinumProperty;
		}
	}

	public int Platinum
	{
		get
		{
			return PlatinumProperty.GetValue();
		}
		set
		{
			PlatinumProperty.SetValue(value);
		}
	}

	#endregion


	/// <summary>
	/// Set by OnBuyPlayer and cleared by PlayersClick; it makes CloseClick reload the scene instead
	/// of restoring the old selection.
	/// </summary>
	bool newPlayer;

	#region IsOnlineProperty

	private readonly Property<bool> _privateIsOnlineProperty = new Property<bool>();
	public Property<bool> IsOnlineProperty
	{
		get
		{
			return _privateIsOnlineProperty;
		}
	}

	public bool IsOnline
	{
		get
		{
			return IsOnlineProperty.GetValue();
		}
		set
		{
			IsOnlineProperty.SetValue(value);
		}
	}

	#endregion
	/// <summary>
	/// Turns a list position, such as the grid's selected index, into a character id.
	/// </summary>
	public int GetPlayerID(int index){
		return PlayersList.GetItem(index).Id;
	}
	public int GetPlayerIndex(int id){
		for (int i=0;i<PlayersList.Count;i++)
		{
			if(PlayersList.GetItem(i).Id == id){
				return i;
			}
		}
		// An id that is not in the list falls back to the first position.
		return 0;
	}
	public void CloseClick(){
		Visible = false;
		Ngui.inst.MainMenuPanel.Visible = true;
		Ngui.inst.LoadPanel.Visible = true;
		Ngui.inst.GamePanel.Visible = true;
		if(newPlayer){
			Application.LoadLevel(0);
		}else{
			GameLogic.inst.SelectPalyerId = GameLogic.inst.oldSelectPlayerId;
		}

	}
	public void PlayClick(){
		Visible = false;
		Ngui.inst.MainMenuPanel.Visible = true;
		Ngui.inst.GamePanel.Visible = true;
		Ngui.inst.LoadPanel.Visible = true;
		// The scene reloads only when the selection differs from the one remembered in
		// PlayersClick.
		if(GameLogic.inst.oldSelectPlayerId!=GameLogic.inst.SelectPalyerId){
			Application.LoadLevel(0);
		}
	}
	public void PlayersClick(){
		newPlayer = false;
		GameLogic.inst.oldSelectPlayerId = GameLogic.inst.SelectPalyerId;
		PlayersList.Clear();
		foreach (Player p in GameLogic.inst.playersObject)
		{
			// Characters without a game object are left out, so list positions can differ from
			// positions in playersObject; GetPlayerIndex and GetPlayerID convert between them.
			if(p.go==null)
				continue;
			PlayerItem item = new PlayerItem {PlayerGO = p.go,IsBuy = p.isBuy,Name = p.name,IsAction=p.isAction,Price = p.price,PriceAction = p.priceAction,Id = p.id};
			PlayersList.Add(item);
		}
		GameLogic.inst.Recenter(GetPlayerIndex(GameLogic.inst.SelectPalyerId));
	}
	public void OnBuyPlayer(int id){
		GoogleAnalyticsV3.instance.LogEvent("Payment","OnBuyPlayer","OnBuyPlayer",id);
		newPlayer = true;
		GameLogic.inst.SelectPalyerId = id;
		GameLogic.inst.Recenter(GetPlayerIndex(GameLogic.inst.SelectPalyerId));
	}
	public void BuyClick(){
		// Price is kept as a string and parsed here; int.Parse throws FormatException on text that
		// is not a number.
		if(Platinum>=int.Parse(Price))
		{
			GoogleAnalyticsV3.instance.LogEvent("Payment","BuyClick","BuyClick",UIGame.inst.grid.selectedIndex);
			SybetroServer.instance.BuyPlayerStarter(GetPlayerID(UIGame.inst.grid.selectedIndex));
		}else{
			Ngui.inst.MsgCristalPanel.Visible = true;
		}

	}
	public void UpdatePlayersList(){
		foreach (Player p in GameLogic.inst.playersObject)
		{
			foreach (PlayerItem i in PlayersList.Items)
			{
				if(i.Id == p.id){
					i.IsBuy = p.isBuy;
					// After each matched id, the panel's IsBuy is refreshed from the item at the
					// grid's selected index, so the on-screen buy state follows a purchase.
					Ngui.inst.PlayersPanel.IsBuy = Ngui.inst.PlayersPanel.PlayersList.GetItem(UIGame.inst.grid.selectedIndex).IsBuy;
					break;
				}
			}
		}
	}
	public void PlatinumClick(){
		Debug.Log("PlatinumClick");
		Debug.Log("BuyClick100");
		GoogleAnalyticsV3.instance.LogEvent("Payment","PlatinumClick","PlatinumClick",1);
		// Starts the store purchase of platinum through MySoomlaStore.
		MySoomlaStore.inst.Buy100();
	}
}
