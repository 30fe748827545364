using UnityEngine;

/// <summary>
/// Plays the tutorial hints ("tap", "left", "right") on its Animator.
/// </summary>
public class UITutorialHelper : MonoBehaviour
{
	public static UITutorialHelper inst { get; private set; }

	void Awake()
	{
		if (inst != null) return;

		inst = this;
	}

	public void Play(string hint)
	{
		GetComponent<Animator>().Play(hint);
	}
}
