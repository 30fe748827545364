using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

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

	public static void NoErrors()
	{
		Assert.DoesNotContain(Debug.lines, l => l.Contains("Exception"));
	}
}
