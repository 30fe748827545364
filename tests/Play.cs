using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game afresh, as a new process would: every static back to its start, a new data
/// folder, scene 0 built by the host.
/// </summary>
public static class Play
{
	public static string DataPath { get; private set; }

	public static void Fresh(params (string key, string value)[] prefs)
	{
		ResetStatics();
		DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(DataPath);
		Environment.SetEnvironmentVariable("GAME_DATA", DataPath);
		foreach (var p in prefs) PlayerPrefs.SetString(p.key, p.value);
		UnityEngine.Random.rng = new System.Random(7);
		Host.Start();
	}

	/// <summary>A game past its first run, so the level skin is used.</summary>
	public static void Level(params (string key, string value)[] prefs)
	{
		Fresh(prefs.Append(("Tutorial", "1")).ToArray());
	}

	static Dictionary<FieldInfo, object> initial;

	/// <summary>Puts every static field back to the value it had before the first game of this process.</summary>
	static void ResetStatics()
	{
		if (initial == null)
			initial = typeof(Host).Assembly.GetTypes()
				.Where(t => !t.Name.Contains("<") && !t.ContainsGenericParameters)
				.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				.Where(f => !f.IsLiteral)
				.ToDictionary(f => f, f => f.GetValue(null));
		foreach (var pair in initial)
		{
			if (!pair.Key.IsInitOnly) pair.Key.SetValue(null, pair.Value);
			if (pair.Value is ICollection c && !(c is Array)) pair.Value.GetType().GetMethod("Clear").Invoke(c, null);
		}
	}

	/// <summary>Runs one typed command of the start and returns the screen.</summary>
	public static string Do(string command)
	{
		return Host.Command(command);
	}

	public static GameObject Player { get { return Sybetro.GameLogic.inst.player; } }

	/// <summary>Replaces the rows from z on with a clone of the skin's row prefab of that name; the grid window stays where it was.</summary>
	public static GameObject Row(string name, float z)
	{
		GameObject prefab = Sybetro.GridBlockSpawner.inst.Prefabs.First(c => c.prefab.name == name).prefab;
		int rows = prefab.GetComponentsInChildren<Sybetro.GridBlock>().Length;
		var old = Sybetro.GridBlockSpawner.inst.GetComponentsInChildren<Sybetro.GridBlock>()
			.Where(b => b.transform.position.z >= z && b.transform.position.z < z + 9 * rows).ToArray();
		foreach (Sybetro.GridBlock b in old) Object.Destroy(b.gameObject);
		Host.Run(Host.Frame);
		Sybetro.Grid.inst.RemoveRows(-old.Length);
		GameObject row = (GameObject)Object.Instantiate(prefab, new Vector3(0, 0, z), Quaternion.identity);
		row.transform.parent = Sybetro.GridBlockSpawner.inst.transform;
		return row;
	}

	/// <summary>Starts a run and ends it off the board; the countdown opens.</summary>
	public static void Die()
	{
		if (!Player.GetComponent<Sybetro.PlayerController>().enabled) Do("click MainMenuPanel.GameClick");
		Player.transform.position = new Vector3(81, 0, Player.transform.position.z);
		Host.Run(0.5f);
	}

	/// <summary>Starts a run, ends it and closes the countdown: the summary opens.</summary>
	public static void Summary()
	{
		Die();
		Do("click ResumePanel.Close");
	}

	public static bool Logged(string text)
	{
		return Debug.lines.Any(l => l.Contains(text));
	}

	public static void NoErrors()
	{
		Assert.DoesNotContain(Debug.lines, l => l.Contains("Exception"));
	}
}
