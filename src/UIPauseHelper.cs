using UnityEngine;

/// <summary>
/// While enabled, counts three seconds down in unscaled time, then resumes the game.
/// </summary>
public class UIPauseHelper : MonoBehaviour
{
	public static UIPauseHelper inst { get; private set; }

	float timer;

	void Awake()
	{
		if (inst != null) return;

		inst = this;
	}

	void OnEnable()
	{
		timer = 3;
		Ngui.inst.PausaPanel.Count = "3";
	}

	void Update()
	{
		timer -= Time.unscaledDeltaTime;
		if (timer > 0)
		{
			Ngui.inst.PausaPanel.Count = Mathf.CeilToInt(timer).ToString();
			return;
		}

		Ngui.inst.PausaPanel.ResumePausa();
	}
}
