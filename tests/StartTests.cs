using System.Linq;
using Sybetro;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartShowsTheFirstScreenAndGeneratesTheLevelAhead()
	{
		Play.Level();
		Assert.True(Ngui.inst.MainMenuPanel.Visible && Ngui.inst.GamePanel.Visible && Ngui.inst.LoadPanel.Visible);
		Assert.Single(EngineLoop.SceneObjects(), g => g.GetComponent<Core>() != null);
		Assert.True(GridBlockSpawner.inst.lastPos.z > 9 * 20, Host.Screen() + string.Join("\n", Debug.lines));
		Play.NoErrors();
	}
}
