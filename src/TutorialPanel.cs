/*
 * EZData context holding a single bindable Visible flag for the tutorial panel.
 */
using UnityEngine;
using EZData;

public class TutorialPanel : Context
{
	readonly Property<bool> _privateVisibleProperty = new Property<bool>();

	public Property<bool> VisibleProperty {
		get { return _privateVisibleProperty; }
	}

	public bool Visible {
		get { return VisibleProperty.GetValue(); }
		set { VisibleProperty.SetValue(value); }
	}
}
