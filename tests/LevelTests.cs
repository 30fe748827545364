/*
 * Level and run tests start a level through Play and advance game time with Host.Run, given in
 * seconds. They then check the scene objects, panels, scores and coins that result. Rows() gives
 * the grid rows sorted by z, so a test can compare each row with the one before it. Most tests end
 * with Play.NoErrors once their own checks pass.
 */
using System.Linq;
using Sybetro;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class LevelTests
{
	/// <summary>
	/// The rows are the GameObjects that carry GridBlock under the current GridBlockSpawner,
	/// ordered from nearest to farthest along z.
	/// </summary>
	static GameObject[] Rows()
	{
		return GridBlockSpawner.inst.GetComponentsInChildren<GridBlock>().Select(b => b.gameObject)
			.OrderBy(g => g.transform.position.z).ToArray();
	}

	[Fact]
	public void RoadLanesMoveCarsFromThePoolAndGiveThemBack()
	{
		Play.Level();
		GameObject road = Play.Row("Road", 27);
		Host.Run(0.5f);
		// A car or truck counts as this lane's only when it is active, lies exactly at z 27 and is
		// a direct child of the Spawner.
		Transform car = Spawner.inst.GetComponentsInChildren<Transform>().First(t => (t.name.StartsWith("Car") || t.name.StartsWith("Truck")) && t.position.z == 27 && t.gameObject.activeSelf);
		Assert.Same(Spawner.inst.transform, car.parent);
		float x = car.position.x;
		Host.Run(0.5f);
		Assert.NotEqual(x, car.position.x);
		// The loop gives the car up to 300 steps of 0.1 s, which is 30 s of game time, to leave.
		// It stops early once the car is deactivated, which means it went back to the pool.
		for (int i = 0; i < 300 && car.gameObject.activeSelf; i++) Host.Run(0.1f);
		Assert.False(car.gameObject.activeSelf);

		// A second Spawner going leaves the first one's pools; a lane turned off and on again moves none of the cars it gave back.
		Object.Destroy(new GameObject("Spawner").AddComponent<Spawner>());
		// One frame lets the destroy take effect. Spawner.inst must still be set afterwards.
		Host.Run(Host.Frame);
		Assert.True(Spawner.inst != null);
		TrafficSpawner lane = road.GetComponent<TrafficSpawner>();
		Transform given = Spawner.inst.GetComponentsInChildren<Transform>().First(t => (t.name.StartsWith("Car") || t.name.StartsWith("Truck")) && t.position.z == 27 && t.gameObject.activeSelf);
		// Turning the lane off must at once deactivate the car it had out.
		lane.enabled = false;
		Assert.False(given.gameObject.activeSelf);
		x = given.position.x;
		lane.enabled = true;
		// After a frame with the lane back on, the returned car must not have moved.
		Host.Run(Host.Frame);
		Assert.Equal(x, given.position.x);

		// A lane whose whole speed range lies within 3 of the last lane's speed still starts.
		GameObject[] cars = { Spawner.inst.cash[0].Prefab };
		TrafficSpawner fixedSpeed = new GameObject("Lane").AddComponent<TrafficSpawner>();
		fixedSpeed.Prefabs = cars;
		// With both ends of the range at 10, the lane's speed range is the single value 10.
		fixedSpeed.speedRand = new Vector2(10, 10);
		new GameObject("Lane").AddComponent<TrafficSpawner>().Prefabs = cars;
		// Wait gives false if the frame has not finished within 10 s. A frame that never returns
		// therefore fails the test instead of hanging the run.
		Assert.True(System.Threading.Tasks.Task.Run(() => Host.Run(Host.Frame)).Wait(10000));
		Play.NoErrors();
	}

	[Fact]
	public void ATrainClosesTheSignalAndItOpensThreeSecondsLater()
	{
		Play.Level();
		Animator signal = Play.Row("Railway", 27).GetComponentInChildren<TrainSignal>().GetComponent<Animator>();
		// The signal gets at most 1500 frames to close. The closing is then timed from that frame.
		for (int i = 0; i < 1500 && signal.state != "Close"; i++) Host.Run(Host.Frame);
		Assert.Equal("Close", signal.state);
		Host.Run(2.5f);
		Assert.Equal("Close", signal.state);
		// The signal is still closed after 2.5 s and open by 3.1 s, which brackets the three
		// seconds in the test name.
		Host.Run(0.6f);
		Assert.Equal("Open", signal.state);
	}

	[Fact]
	public void RowsBehindTheCameraGoAndTheLevelGrowsAheadWithGladesFromScore60AndMarkingsAfterRoads()
	{
		Play.Level();
		GameObject first = Rows()[0];
		// Keys are the row objects themselves, so each row keeps the last position, name and
		// parent name seen for it even after it is destroyed.
		var seen = new System.Collections.Generic.Dictionary<GameObject, (float z, string name, string block)>();
		for (int i = 0; i < 40; i++)
		{
			// Each of the 40 steps moves the camera 27 forward, 1080 in all, so rows fall behind
			// it and new ones appear ahead.
			Camera.main.transform.position += Vector3.forward * 27;
			Host.Run(0.2f);
			foreach (GameObject r in Rows()) seen[r] = (r.transform.position.z, r.name, r.transform.parent.name);
		}
		// Unity-style equality makes a destroyed row compare equal to null, so this checks that
		// the first row is gone.
		Assert.True(first == null);
		Assert.True(Rows().Length >= 25);
		var rows = seen.Values.OrderBy(r => r.z).ToArray();
		// Before the score is raised, no row seen so far may sit under a block whose name starts
		// with Glade.
		Assert.DoesNotContain(rows, r => r.block.StartsWith("Glade"));
		Assert.Contains(rows, r => r.name == "RoadMarking(Clone)");
		// A row must be named RoadMarking(Clone) exactly when its name and the previous row's name
		// both start with Road. RoadMarking itself starts with Road, so a road row that follows a
		// road or a marking must be a marking.
		for (int i = 1; i < rows.Length; i++)
			Assert.Equal(rows[i].name == "RoadMarking(Clone)", rows[i].name.StartsWith("Road") && rows[i - 1].name.StartsWith("Road"));

		// After the score is set to 60, the camera keeps moving for up to 60 more steps until a
		// Glade block appears.
		Ngui.inst.GamePanel.Score = 60;
		bool glade = false;
		for (int i = 0; i < 60 && !glade; i++)
		{
			Camera.main.transform.position += Vector3.forward * 27;
			Host.Run(0.2f);
			glade = Rows().Any(r => r.transform.parent.name.StartsWith("Glade"));
		}
		Assert.True(glade);

		// Weights of one each: the last prefab is picked as often as the first.
		GridBlockSpawner skin = GameLogic.inst.skins[1].Prefab.GetComponent<GridBlockSpawner>();
		// The skin keeps only its first and third entries, each with chance 1, so the two are
		// equally likely.
		skin.Prefabs = new System.Collections.Generic.List<ChancePrefab> { new ChancePrefab { prefab = skin.Prefabs[0].prefab, chance = 1 }, new ChancePrefab { prefab = skin.Prefabs[2].prefab, chance = 1 } };
		// The current spawner is destroyed, and a frame passes for that to take effect before Init
		// runs again on the edited skin.
		Object.Destroy(GridBlockSpawner.inst.gameObject);
		Host.Run(Host.Frame);
		GameLogic.inst.Init();
		Host.Run(0.2f);
		// At least one Water(Clone) row must appear among the rows built after Init.
		Assert.Contains(Rows(), r => r.name == "Water(Clone)");
		Play.NoErrors();
	}
}

/// <summary>
/// Run tests start each game from a fresh level and the main menu's game button, then drive the
/// player through Play.Do commands and the hosted frames.
/// </summary>
public class RunTests
{
	/// <summary>
	/// Go is called again inside a test to start each case from a new level.
	/// </summary>
	static void Go()
	{
		Play.Level();
		Play.Do("click MainMenuPanel.GameClick");
	}

	[Fact]
	public void HoppingOntoALogRidesItAndIntoWaterSinks()
	{
		Go();
		Play.Row("Water", 27);
		Host.Run(0.2f);
		// The test waits up to 300 frames until the grid reports a log at x 36, z 27, before
		// hopping onto it.
		for (int i = 0; i < 300 && !Grid.IsLog(new Vector3(36, 0, 27)); i++) Host.Run(Host.Frame);
		Play.Do("up");
		// Landing on a log must make the log the player's parent. The x comparison below then
		// shows the player being carried along.
		LogObject log = Play.Player.transform.parent.GetComponent<LogObject>();
		Assert.NotNull(log);
		float x = Play.Player.transform.position.x;
		Play.Do("show");
		Host.Run(0.2f);
		Assert.NotEqual(x, Play.Player.transform.position.x);

		Go();
		Play.Row("Water", 27);
		Host.Run(0.2f);
		// A LogLong is placed by hand at x 54 facing +x, so the landing does not depend on the
		// lane's timing.
		log = Spawner.Spawn(Spawner.inst.cash.First(c => c.Prefab.name == "LogLong").Prefab).GetComponent<LogObject>();
		log.transform.position = new Vector3(54, 0, 27);
		log.transform.LookAt(new Vector3(90, 0, 27));
		Play.Do("up");
		Assert.Same(log.transform, Play.Player.transform.parent);
		// The score must be 2 after this hop.
		Assert.Equal(2, Ngui.inst.GamePanel.Score);

		Go();
		// With the water lane's spawner off no log comes, so the hop lands in water. That must
		// leave a splash, put the player below y -5 and open the countdown.
		Play.Row("Water", 27).GetComponent<TrafficSpawner>().enabled = false;
		Host.Run(0.2f);
		Play.Do("up");
		Assert.Contains(EngineLoop.SceneObjects(), g => g.name == "WaterSplashing(Clone)");
		Assert.True(Play.Player.transform.position.y < -5);
		Assert.True(Ngui.inst.ResumePanel.Visible);
		Play.NoErrors();
	}

	[Fact]
	public void RidingALongLogOffTheLeftEdgeOnItsRearmostCellOpensTheCountdown()
	{
		Go();
		LogObject log = null;
		// Up to 20 fresh water rows are tried until an active log of size 3 at z 27 that faces -x
		// shows up. If none does, log stays null and the next line fails the test.
		for (int i = 0; i < 20 && log == null; i++)
		{
			Play.Row("Water", 27);
			Host.Run(0.2f);
			log = EngineLoop.SceneObjects().Select(g => g.GetComponent<LogObject>())
				.FirstOrDefault(l => l != null && l.gameObject.activeInHierarchy && l.size == 3 && l.transform.position.z == 27 && l.transform.forward.x < 0);
		}
		// With the log at x -18 facing -x, the player at x 0 sits 18 behind it, which the test
		// name calls its rearmost cell.
		log.transform.position = new Vector3(-18, log.transform.position.y, 27);
		Play.Player.transform.position = new Vector3(0, 0, 27);
		log.Atach(Play.Player.transform);
		Host.Run(1f);
		Assert.True(Ngui.inst.ResumePanel.Visible);
		Play.NoErrors();
	}

	[Fact]
	public void ACoinAddsToTheCoinsAndTheRunAndABonusRaisesTheCount()
	{
		// The Gold preference starts the coins at 5. The coin is placed at x 36, z 18 before the
		// game starts, so starting gives 6.
		Play.Level(("Gold", "5"));
		Object.Instantiate(GameLogic.inst.MoneyPrefab, new Vector3(36, 0, 18), Quaternion.identity);
		Play.Do("click MainMenuPanel.GameClick");
		Assert.Equal(6, Ngui.inst.GamePanel.Coins);
		// The bonus is taken from the first block prefab's central objects by its Bonus tag.
		GameObject bonus = GridBlockSpawner.inst.Prefabs[0].prefab.GetComponent<ObjetcSpawner>().ObjectsCenter.First(o => o.Prefab.tag == "Bonus").Prefab;
		Object.Instantiate(bonus, new Vector3(27, 0, 18), Quaternion.identity);
		Host.Run(0.1f);
		Play.Do("left");
		Assert.Equal("1 / 10", Ngui.inst.BonusPanel.Num);
		// Moving the player to x -9 ends the run. collectedMoney must count only the one coin
		// picked up in this run, not the 5 already saved.
		Play.Player.transform.position = new Vector3(-9, 0, 18);
		Host.Run(0.5f);
		Assert.Equal(1, Ngui.inst.SummaryPanel.collectedMoney);
	}

	[Fact]
	public void ACarFlattensThePlayerOrPinsItWhenHitFromTheSide()
	{
		Go();
		GameObject car = Spawner.Spawn(Spawner.inst.cash[0].Prefab);
		// A car placed on the player must flatten it below 0.2 on y, open the countdown and take a
		// screenshot for the summary.
		car.transform.position = Play.Player.transform.position;
		Host.Run(0.5f);
		Assert.True(Play.Player.transform.localScale.y < 0.2f);
		Assert.True(Ngui.inst.ResumePanel.Visible);
		Assert.NotNull(Ngui.inst.SummaryPanel.ScreenshotTexture);

		Go();
		car = Spawner.Spawn(Spawner.inst.cash[0].Prefab);
		car.transform.position = new Vector3(36, 0, 27);
		// Turned 90 degrees around y, the car faces +x across the row the player hops into. The
		// player must end up pinned to it, with a z scale of 0.1 to 3 decimals.
		car.transform.rotation = Quaternion.Euler(0, 90, 0);
		Play.Do("up");
		Assert.Same(car.transform, Play.Player.transform.parent);
		Assert.Equal(0.1f, Play.Player.transform.localScale.z, 3);
		Play.NoErrors();
	}

	[Fact]
	public void OffTheBoardOrLeftBehindByTheCameraEndsTheRun()
	{
		Go();
		Play.Die();
		Assert.True(Ngui.inst.ResumePanel.Visible);
		// Dying must also remove the PlayerController from the player.
		Assert.Null(Play.Player.GetComponent<PlayerController>());

		Go();
		// Left idle, the run is still going after 6 s but has ended, with an Anvil in the scene,
		// by 9 s.
		Host.Run(6f);
		Assert.False(Ngui.inst.ResumePanel.Visible);
		Host.Run(3f);
		Assert.True(Ngui.inst.ResumePanel.Visible);
		Assert.Contains(EngineLoop.SceneObjects(), g => g.tag == "Anvil");

		Go();
		Play.Do("down");
		// After stepping back and waiting 4.15 s, one hop forward does not save the player. Within
		// a second the countdown opens and an Anvil is present.
		Play.Do("wait 4.15");
		Play.Do("up");
		Host.Run(1f);
		Assert.True(Ngui.inst.ResumePanel.Visible);
		Assert.Contains(EngineLoop.SceneObjects(), g => g.tag == "Anvil");
		Play.NoErrors();
	}

	[Fact]
	public void TheFirstDeathOpensTheCountdownThenTheSummaryAndASecondGoesStraightThere()
	{
		Go();
		Play.Die();
		Host.Run(2f);
		Assert.True(Ngui.inst.ResumePanel.Visible);
		Assert.False(Ngui.inst.SummaryPanel.Visible);
		Host.Run(1f);
		Assert.False(Ngui.inst.ResumePanel.Visible);
		Assert.True(Ngui.inst.SummaryPanel.Visible);

		Play.Level(("Platinum", "1"));
		Play.Die();
		Play.Do("click ResumePanel.Resume");
		Assert.False(Ngui.inst.ResumePanel.Visible);
		Host.Run(1f);
		Play.Die();
		Assert.False(Ngui.inst.ResumePanel.Visible);
		Assert.True(Ngui.inst.SummaryPanel.Visible);
		Play.NoErrors();
	}

	[Fact]
	public void ClosingTheCountdownShowsTheSummaryAndRestartReloadsTheLevel()
	{
		// CountPlay starts at 19. The summary below must then show the rating prompt and the
		// "Left: 100" text.
		Play.Level(("CountPlay", "19"));
		Play.Do("click MainMenuPanel.GameClick");
		Play.Do("up");
		// Moving the player to x 81 ends the run, so the countdown can be closed.
		Play.Player.transform.position = new Vector3(81, 0, 27);
		Host.Run(0.5f);
		Play.Do("click ResumePanel.Close");
		SummaryPanel summary = Ngui.inst.SummaryPanel;
		Assert.True(summary.Visible);
		Assert.True(summary.RatioVisible);
		Assert.Equal("Left: 100", summary.ToRandom);
		Assert.True(summary.PrizeVisible);

		GameObject oldPlayer = Play.Player;
		// Back on the summary, followed by a second's wait, restarts the game. The old player is
		// destroyed, the score is back at 0 and the main menu is open.
		Play.Do("escape");
		Play.Do("wait 1");
		Assert.True(oldPlayer == null);
		Assert.Equal(0, Ngui.inst.GamePanel.Score);
		Assert.True(Ngui.inst.MainMenuPanel.Visible);
		Assert.False(summary.Visible);
		// A restart must leave exactly one Core and one Grid in the scene, and a new player at x
		// 36, z 9.
		Assert.Single(EngineLoop.SceneObjects(), g => g.GetComponent<Core>() != null);
		Assert.Single(EngineLoop.SceneObjects(), g => g.GetComponent<Sybetro.Grid>() != null);
		Assert.Equal(new Vector3(36, 0, 9), Play.Player.transform.position);

		// A second GameLogic, made during a frame, restarts the game through the first and goes.
		GameLogic second = null;
		// The null yield lets a frame pass, so the copy is made while a frame is running rather
		// than at once.
		System.Collections.IEnumerator Duplicate() { yield return null; second = (GameLogic)Object.Instantiate(GameLogic.inst); }
		GameLogic.inst.StartCoroutine(Duplicate());
		Host.Run(0.1f);
		// The reference is set but compares equal to null, which means the copy was destroyed. One
		// root player with PlayerMovent must remain.
		Assert.True(!ReferenceEquals(second, null) && second == null);
		Assert.Single(EngineLoop.SceneObjects(), g => g.GetComponent<PlayerMovent>() != null && g.transform.parent == null);
		Play.NoErrors();
	}
}
