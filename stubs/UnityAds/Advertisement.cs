// Stand-in for Unity Ads (UnityEngine.Advertisements): supported, ready once initialized; Show plays a blank video to its end.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public enum DebugLevel { NONE, ERROR, WARNING, INFO, DEBUG }

		static bool initialized;

		public static bool isSupported { get { return true; } }
		public static DebugLevel debugLevel;
		public static bool allowPrecache;

		/// <summary>The result the next videos end with; a test may set another.</summary>
		public static ShowResult result = ShowResult.Finished;

		public static void Initialize(string gameId, bool testMode)
		{
			initialized = true;
		}

		public static bool isReady(string zone)
		{
			return initialized;
		}

		public static void Show(string zone, ShowOptions options)
		{
			Debug.Log("Video ad played: " + result);
			if (options != null && options.resultCallback != null) options.resultCallback(result);
		}
	}
}
