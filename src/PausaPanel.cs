/*
 * Holds the state of the pause overlay: Visible and StartResume are bound flags, and UIPauseHelper
 * is enabled only from ResumeClick until ResumePausa runs or Visible is set.
 */
using UnityEngine;
using EZData;

public class PausaPanel:Context {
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
			// Any change of visibility cancels a pending resume, so reopening the panel never
			// starts with the helper running.
			StartResume = false;
			UIPauseHelper.inst.enabled = false;
		}
	}

	#endregion

	#region CountProperty

	private readonly Property<string> _privateCountProperty = new Property<string>();
	public Property<string> CountProperty
	{
		get
		{
			return _privateCountProperty;
		}
	}

	public string Count
	{
		get
		{
			return CountProperty.GetValue();
		}
		set
		{
			CountProperty.SetValue(value);
		}
	}

	#endregion
	#region StartResumeProperty

	private readonly Property<bool> _privateStartResumeProperty = new Property<bool>();
	public Property<bool> StartResumeProperty
	{
		get
		{
			return _privateStartResumeProperty;
		}
	}

	public bool StartResume
	{
		get
		{
			return StartResumeProperty.GetValue();
		}
		set
		{
			StartResumeProperty.SetValue(value);
		}
	}

	#endregion
	public void ResumeClick(){
		// Starts the resume step, which ResumePausa later completes.
		StartResume = true;
		UIPauseHelper.inst.enabled = true;
	}
	public void ResumePausa(){
		UIPauseHelper.inst.enabled = false;
		StartResume = false;
		Visible = false;
		Ngui.inst.GamePanel.Visible = true;
		// Restores normal game speed at the same time as the game panel comes back.
		Time.timeScale = 1;
	}
}
