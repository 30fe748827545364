/*
 * Runs a random character draw. BuyClick plays the one-armed bandit animation and only then asks
 * the server for a random character. That character's id comes back through OnBuyPlayer and is
 * shown until PlayClick selects it and restarts the game.
 */
using EZData;
using UnityEngine;
using Sybetro;

public class RandomPanel:Context
{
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

	#region VisibleBinding
	/// <summary>
	/// Id of the drawn character; it stays -1 until OnBuyPlayer runs.
	/// </summary>
	int buyPlayerID =-1;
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
			// Opening the panel clears the buy flag and the shown character, so each visit starts
			// a fresh draw.
			if(value){
				IsBuy = false;
				NewRandomPlayerHelper.inst.ResetPlayer();
			}
		}
	}

	#endregion
	#region VisibleBanditProperty

	private readonly Property<bool> _privateVisibleBanditProperty = new Property<bool>();
	public Property<bool> VisibleBanditProperty
	{
		get
		{
			return _privateVisibleBanditProperty;
		}
	}

	public bool VisibleBandit
	{
		get
		{
			return VisibleBanditProperty.GetValue();
		}
		set
		{
			VisibleBanditProperty.SetValue(value);
		}
	}

	#endregion


	public void BuyClick(){
		var banditAnimation = ActiveAnimation.Play(Ngui.animator.AneArmedBandit,"OneArmedBandit", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.DoNothing, AnimationOrTween.DisableCondition.DoNotDisable);
		// The server request is tied to the animation's finish event, so it is only sent once the
		// animation has ended.
		banditAnimation.onFinished.Add(new EventDelegate(CompliteBinding));
	}
	public void CompliteBinding(){
		SybetroServer.instance.GetRandomPlayerStarter();
	}
	public void OnBuyPlayer(int id){
		VisibleBandit = false;
		buyPlayerID = id;
		NewRandomPlayerHelper.inst.ShowPlayer(buyPlayerID);
	}
	public void CloseClick(){
		Visible = false;
	}
	public void PlayClick(){
		GameLogic.inst.SelectPalyerId = buyPlayerID;
		Visible = false;
		Ngui.inst.SummaryPanel.OnRestartClick();
	}
	#endregion
}
