/*
 * Runs the prize dialog. GetClick hides the gift and asks the server for a prize.
 * OnAnimationComplite swaps the animated object for the prize count, and CloseClick hands control
 * to the summary panel.
 */
using UnityEngine;
using EZData;

public class PrizePanel:Context {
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
	#region VisibleGiftProperty

	private readonly Property<bool> _privateVisibleGiftProperty = new Property<bool>();
	public Property<bool> VisibleGiftProperty
	{
		get
		{
			return _privateVisibleGiftProperty;
		}
	}

	public bool VisibleGift
	{
		get
		{
			return VisibleGiftProperty.GetValue();
		}
		set
		{
			VisibleGiftProperty.SetValue(value);
		}
	}

	#endregion

	#region VisibleSundukProperty

	private readonly Property<bool> _privateVisibleSundukProperty = new Property<bool>();
	public Property<bool> VisibleSundukProperty
	{
		get
		{
			return _privateVisibleSundukProperty;
		}
	}

	public bool VisibleSunduk
	{
		get
		{
			return VisibleSundukProperty.GetValue();
		}
		set
		{
			VisibleSundukProperty.SetValue(value);
		}
	}

	#endregion
	#region PrizeCountProperty

	private readonly Property<int> _privatePrizeCountProperty = new Property<int>();
	public Property<int> PrizeCountProperty
	{
		get
		{
			return _privatePrizeCountProperty;
		}
	}

	public int PrizeCount
	{
		get
		{
			return PrizeCountProperty.GetValue();
		}
		set
		{
			PrizeCountProperty.SetValue(value);
		}
	}

	#endregion
	#region PrizeCountVisibleProperty

	/// <summary>
	/// Keeps the count hidden until the animation finishes; OnAnimationComplite sets it and
	/// CloseClick clears it.
	/// </summary>
	private readonly Property<bool> _privatePrizeCountVisibleProperty = new Property<bool>();
	public Property<bool> PrizeCountVisibleProperty
	{
		get
		{
			return _privatePrizeCountVisibleProperty;
		}
	}

	public bool PrizeCountVisible
	{
		get
		{
			return PrizeCountVisibleProperty.GetValue();
		}
		set
		{
			PrizeCountVisibleProperty.SetValue(value);
		}
	}

	#endregion
	public void CloseClick(){
		// The summary is shown before this panel hides, and the count is hidden and set to zero so
		// the next opening starts blank.
		Ngui.inst.SummaryPanel.ShowSummary();
		Visible = false;
		PrizeCountVisible = false;
		PrizeCount = 0;
	}
	public void GetClick(){
		VisibleGift = false;
		// This method does not set PrizeCount itself; the result comes back later through the
		// server.
		SybetroServer.instance.GetPrizeStarter();
	}
	public void OnAnimationComplite(){
		// Goes through the shared Ngui instance rather than this object, then shows the count now
		// that the animation has ended.
		Ngui.inst.PrizePanel.VisibleSunduk = false;
		PrizeCountVisible = true;
		Debug.Log("Animation Complite");
	}
}
