/*
 * Covers the first moments of a game: the opening screens and the level generated ahead, starting
 * a run, hopping by keys, taps and swipes, trees blocking a hop, and the tutorial shown only on
 * the very first start. Tests build the scene with Play.Level or Play.Fresh, add fixed rows with
 * Play.Row, and inspect objects through EngineLoop.SceneObjects.
 */
using System.Linq;
using Sybetro;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class StartTests
{
	[Fact]
	public void StartShowsTheFirstScreenAndGeneratesTheLevelAhead()
	{
		Play.Level();
		Assert.True(Ngui.inst.MainMenuPanel.Visible && Ngui.inst.GamePanel.Visible && Ngui.inst.LoadPanel.Visible);
		Assert.Single(EngineLoop.SceneObjects(), g => g.GetComponent<Core>() != null);
		// Rows must already reach past 9 * 20 = 180 on z, with trees beyond the start row at z 18
		// and a car or log under the spawner.
		Assert.True(GridBlockSpawner.inst.lastPos.z > 9 * 20);
		Assert.Contains(EngineLoop.SceneObjects(), g => g.name.StartsWith("Tree") && g.transform.position.z > 18);
		Assert.Contains(Spawner.inst.GetComponentsInChildren<Transform>(), t => t.name.StartsWith("Car") || t.name.StartsWith("Log"));
		Play.NoErrors();
	}

	[Fact]
	public void PlayEnablesTheCharacterHopsAndTheIntroHidesTheLoadPanel()
	{
		Play.Level();
		Assert.False(Play.Player.GetComponent<PlayerMovent>().enabled);
		Play.Do("click MainMenuPanel.GameClick");
		Assert.True(Play.Player.GetComponent<PlayerController>().enabled);
		Assert.Equal(new Vector3(36, 0, 18), Play.Player.transform.position);
		Assert.True(Ngui.inst.GamePanel.PausaBtn);
		Assert.False(Ngui.inst.MainMenuPanel.Visible);
		Assert.False(Ngui.inst.LoadPanel.Visible);
		Assert.True(Play.Logged("OnLoadAnimation"));
	}

	[Fact]
	public void KeysTouchesAndSwipesHopOneCellTreesBlockAndTheBestScoreIsKept()
	{
		Play.Level();
		// A Glade row at z 27 keeps the way ahead clear. Each hop moves 9 units: left takes x from
		// 36 to 27, s takes z to 9, and w then tap return it through 18 to 27.
		Play.Row("Glade", 27);
		Play.Do("click MainMenuPanel.GameClick");
		Play.Do("left");
		Assert.Equal(27, Play.Player.transform.position.x);
		Play.Do("d");
		Play.Do("s");
		Assert.Equal(new Vector3(36, 0, 9), Play.Player.transform.position);
		Play.Do("w");
		Play.Do("tap");
		Assert.Equal(27, Play.Player.transform.position.z);
		Assert.Equal(2, Ngui.inst.GamePanel.Score);
		// A mostly horizontal swipe hops right (x 36 → 45), and a mostly vertical downward one
		// hops back (z 27 → 18).
		Play.Do("swipe 200 20");
		Assert.Equal(45, Play.Player.transform.position.x);
		Play.Do("swipe -10 -100");
		Assert.Equal(18, Play.Player.transform.position.z);

		// A tree at x 54 beside the player blocks the right hop, so x stays 45. Two forward hops
		// then reach score 3, which is saved as TopScore.
		GameObject treePrefab = GridBlockSpawner.inst.Prefabs[0].prefab.GetComponent<ObjetcSpawner>().ObjectsCenter[0].Prefab;
		GameObject tree = (GameObject)Object.Instantiate(treePrefab, new Vector3(54, 0, 18), Quaternion.identity);
		tree.AddComponent<GridObject>();
		Play.Do("right");
		Assert.Equal(45, Play.Player.transform.position.x);
		Play.Do("up");
		Play.Do("up");
		Assert.Equal(3, Ngui.inst.GamePanel.Score);
		Assert.Equal(3, PlayerPrefs.GetInt("TopScore"));

		Play.Level(("TopScore", "3"));
		Play.Do("click MainMenuPanel.GameClick");
		Assert.Equal("TOP 3", Ngui.inst.GamePanel.TopScore);
		Play.NoErrors();
	}

	[Fact]
	public void TheFirstRunEverUsesTheTutorialSkinAndShowsItsHints()
	{
		// On the first start the Tutorial exists. Its hints switch from tap to left only on the
		// third forward hop, and then Tutorial is stored as 1.
		Play.Fresh();
		Assert.NotNull(Tutorial.inst);
		Animator hints = UITutorialHelper.inst.GetComponent<Animator>();
		Assert.Equal("tap", hints.state);
		Play.Row("Glade", 27);
		Play.Row("Glade", 45);
		Play.Do("click MainMenuPanel.GameClick");
		Assert.True(Ngui.inst.TutorialPanel.Visible);
		Play.Do("up");
		Play.Do("up");
		Assert.Equal("tap", hints.state);
		Play.Do("up");
		Assert.Equal("left", hints.state);
		Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));

		// Because Tutorial is now stored, the next level has no Tutorial and uses the classic
		// skin.
		Play.Level();
		Assert.Null(Tutorial.inst);
		Assert.Equal("ClassicSkin(Clone)", GridBlockSpawner.inst.name);
	}
}
