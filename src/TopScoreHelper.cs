using UnityEngine;

/// <summary>
/// The leaderboard's name field.
/// </summary>
public class TopScoreHelper : MonoBehaviour
{
	public static TopScoreHelper inst { get; private set; }

	public UIInput input;

	void Awake()
	{
		if (inst != null) return;

		inst = this;
	}
}
