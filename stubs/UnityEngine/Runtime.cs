// Stand-in for Unity's engine (UnityEngine): Time, Input, Screen, Application, Debug and PlayerPrefs, fed by the host.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float timeScale = 1f;
		public static float maximumDeltaTime = 1f / 3f;
		public static int frameCount { get; private set; }

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			deltaTime = Math.Min(dt, maximumDeltaTime) * timeScale;
			time += deltaTime;
		}
	}

	public enum KeyCode { Escape, UpArrow, DownArrow, LeftArrow, RightArrow, W, A, S, D }

	public static class Input
	{
		static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

		public static Vector3 mousePosition;

		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }

		/// <summary>The host releases a key; it reads as released for the next frame.</summary>
		public static void Release(KeyCode key) { keysUp.Add(key); }

		internal static void EndFrame() { keysUp.Clear(); }
	}

	public static class Screen
	{
		public static int width = 1080;
		public static int height = 1920;
	}

	public enum SystemLanguage { English, Russian, Unknown }

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		public static bool quitRequested { get; private set; }

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".hopgame");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = Environment.GetEnvironmentVariable("LC_ALL");
				if (string.IsNullOrEmpty(lang)) lang = Environment.GetEnvironmentVariable("LC_MESSAGES");
				if (string.IsNullOrEmpty(lang)) lang = Environment.GetEnvironmentVariable("LANG");
				if (string.IsNullOrEmpty(lang)) lang = CultureInfo.CurrentUICulture.Name;
				// The result is only ever Russian or English, never Unknown, unlike Unity, which
				// reports the device's own language.
				return lang.StartsWith("ru", StringComparison.OrdinalIgnoreCase) ? SystemLanguage.Russian : SystemLanguage.English;
			}
		}

		/// <summary>
		/// The index is ignored, unlike Unity, which loads the level with that index.
		/// </summary>
		public static void LoadLevel(int index) { EngineLoop.RequestLoad(); }

		/// <summary>
		/// This only logs the address, where Unity would open it. That log line is what the tests
		/// look for.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

		/// <summary>
		/// This only sets a flag the host can read, where Unity's Quit closes the player.
		/// </summary>
		public static void Quit() { quitRequested = true; }

		internal static void Log(string message, string stack, LogType type)
		{
			Debug.lines.Add(message);
			if (logMessageReceived != null) logMessageReceived(message, stack, type);
		}
	}

	public static class Debug
	{
		/// <summary>Every line logged; the host prints the new ones on each screen.</summary>
		public static readonly List<string> lines = new List<string>();

		public static void Log(object message) { Application.Log(message == null ? "Null" : message.ToString(), "", LogType.Log); }
		public static void LogWarning(object message) { Application.Log(message.ToString(), "", LogType.Warning); }
		public static void LogError(object message) { Application.Log(message.ToString(), "", LogType.Error); }
		public static void LogException(Exception e) { Application.Log(e.GetType().Name + ": " + e.Message, e.StackTrace, LogType.Exception); }
	}

	/// <summary>Keys and values kept in a text file under Application.persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string file;

		static Dictionary<string, string> Values
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
				if (values != null && file == path) return values;
				file = path;
				values = new Dictionary<string, string>();
				if (File.Exists(path))
					foreach (string line in File.ReadAllLines(path))
					{
						int eq = line.IndexOf('=');
						if (eq > 0) values[line.Substring(0, eq)] = Uri.UnescapeDataString(line.Substring(eq + 1));
					}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			string v;
			return Values.TryGetValue(key, out v) && int.TryParse(v, out int i) ? i : defaultValue;
		}

		public static void SetInt(string key, int value) { SetString(key, value.ToString(CultureInfo.InvariantCulture)); }

		public static string GetString(string key, string defaultValue = "")
		{
			string v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
			// Every set rewrites the whole file at once, while Unity writes preferences on Save or
			// on quit.
			File.WriteAllLines(file, values.Select(p => p.Key + "=" + Uri.EscapeDataString(p.Value)));
		}
	}
}
