// Stand-in for NGUI: the widgets, tweens and animation player that the panels use.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UIInput : MonoBehaviour
{
	public string defaultText = "";
}

/// <summary>The carousel: the index of the child at its centre.</summary>
public class UICenterOnChild : MonoBehaviour
{
	public int selectedIndex;

	public void CenterById(int id)
	{
		selectedIndex = id;
	}
}

/// <summary>
/// This is empty here. NGUI's UIDragScrollView passes drag events on to a scroll view.
/// </summary>
public class UIDragScrollView : MonoBehaviour
{
}

public class TweenPosition : MonoBehaviour
{
	public Vector3 from;
	public Vector3 to;
	/// <summary>
	/// The duration defaults to 0.3 s in this stub, while NGUI's tweens default to 1 s.
	/// </summary>
	public float duration = 0.3f;
	float factor = 1f;

	public void ResetToBeginning()
	{
		factor = 0f;
		transform.localPosition = from;
	}

	public void PlayForward()
	{
		enabled = true;
	}

	void Update()
	{
		if (factor >= 1f) return;
		factor = Mathf.Clamp01(factor + Time.unscaledDeltaTime / duration);
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}
}

namespace AnimationOrTween
{
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
	public enum EnableCondition { DoNothing = 0, EnableThenPlay, IgnoreDisabledState }
	public enum DisableCondition { DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1 }
}

public class EventDelegate
{
	readonly Action callback;

	public EventDelegate(Action callback)
	{
		this.callback = callback;
	}

	public void Execute()
	{
		callback();
	}

	public override bool Equals(object obj)
	{
		EventDelegate other = obj as EventDelegate;
		return other != null && other.callback.Equals(callback);
	}

	public override int GetHashCode()
	{
		return callback.GetHashCode();
	}
}

/// <summary>Plays a clip on an Animator and runs onFinished when the clip ends.</summary>
public class ActiveAnimation : MonoBehaviour
{
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	Animator animator;
	bool playing;

	public static ActiveAnimation Play(Animator anim, string clipName, AnimationOrTween.Direction playDirection, AnimationOrTween.EnableCondition enableBeforePlay, AnimationOrTween.DisableCondition disableCondition)
	{
		ActiveAnimation active = anim.GetComponent<ActiveAnimation>();
		if (active == null) active = anim.gameObject.AddComponent<ActiveAnimation>();
		active.animator = anim;
		active.onFinished.Clear();
		active.playing = true;
		anim.Play(clipName);
		return active;
	}

	void Update()
	{
		if (!playing || !animator.isFinished) return;
		playing = false;
		foreach (EventDelegate d in onFinished.ToArray())
			d.Execute();
	}
}
