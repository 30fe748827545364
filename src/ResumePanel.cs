/*
 * Offers to continue a run on a countdown. ShowResume starts a Timer coroutine that drains Slider
 * from 1 to 0, then shows the summary through EndTimer. Pause freezes the countdown and resume
 * ends it early.
 */
using UnityEngine;
using Sybetro;
using System.Collections;
using EZData;

public class ResumePanel:Context {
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
	#region SliderProperty

	private readonly Property<float> _privateSliderProperty = new Property<float>();
	public Property<float> SliderProperty
	{
		get
		{
			return _privateSliderProperty;
		}
	}

	public float Slider
	{
		get
		{
			return SliderProperty.GetValue();
		}
		set
		{
			SliderProperty.SetValue(value);
		}
	}

	#endregion

	#region PauseProperty

	private readonly Property<bool> _privatePauseProperty = new Property<bool>();
	public Property<bool> PauseProperty
	{
		get
		{
			return _privatePauseProperty;
		}
	}

	public bool Pause
	{
		get
		{
			return PauseProperty.GetValue();
		}
		set
		{
			PauseProperty.SetValue(value);
		}
	}

	#endregion


	public bool resume;
	public void Resume(){
		Pause = true;
		// Freezes the countdown while the server coroutine runs with argument 1.
		SybetroServer.instance.StartCoroutine(SybetroServer.instance.SpinPlatinum(1));

	}
	public void ShowResume(){
		ResumeHelper.inst.StartFX ();
		Slider = 1;
		Pause = false;
		resume = false;
		Visible = true;
		UIGame.inst.StartCoroutine(Timer());
	}
	IEnumerator Timer(){
		Slider = 1;
		while (true) {
			// Each tick removes 0.004, so about 250 ticks of at least 0.01 s each empty the
			// slider, roughly 2.5 s or more.
			yield return new WaitForSeconds(0.01f);
			if (resume){
				yield break;
			}
			if (!Pause){
				if (Slider>0)
				{
					Slider-=0.004f;
				}else{
					EndTimer();
					Slider = 0;
					yield break;
				}
			}
		}
	}

	public void EndTimer(){
		Visible = false;
		Debug.Log("EndTimer");
		Ngui.inst.SummaryPanel.ShowSummary();
	}
	public void Close(){
		// Makes Timer exit at its next tick without calling EndTimer, so the summary is shown from
		// here instead of by the countdown.
		resume = true;
		UIGame.inst.StopCoroutine(Timer());
		EndTimer();
	}
}
