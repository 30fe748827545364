using UnityEngine;

namespace Sybetro
{
	/// <summary>
	/// The game screen: the characters carousel, the continues used this run, and touches that
	/// reach the player.
	/// </summary>
	public class UIGame : MonoBehaviour
	{
		public static UIGame inst { get; private set; }

		public UICenterOnChild grid;

		/// <summary>
		/// Continues used this run; the summary resets it.
		/// </summary>
		public int resume;

		void Awake()
		{
			if (inst != null) return;

			inst = this;
		}

		void Start()
		{
			if (inst != this) return;

			Ngui.inst.MainMenuPanel.Visible = true;
			Ngui.inst.GamePanel.Visible = true;
			Ngui.inst.LoadPanel.Visible = true;
		}

		void Update()
		{
			if (Ngui.inst.PlayersPanel.Visible)
				GameLogic.inst.Recentered();
		}

		/// <summary>
		/// After a death: the first of a run opens the continue countdown, a later one the summary.
		/// </summary>
		public void ShowSummary()
		{
			if (resume == 0)
			{
				resume++;
				Ngui.inst.ResumePanel.ShowResume();
			}
			else
			{
				Ngui.inst.SummaryPanel.ShowSummary();
			}
		}

		/// <summary>
		/// A touch on the game screen.
		/// </summary>
		void OnPress(bool isDown)
		{
			GameObject player = GameLogic.inst.player;
			PlayerController controller = player != null ? player.GetComponent<PlayerController>() : null;
			if (controller == null) return;

			if (isDown)
				controller.OnPress();
			else
				controller.OnRelease();
		}
	}
}
