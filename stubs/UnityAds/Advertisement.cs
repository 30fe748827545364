// Stand-in for Unity Ads (UnityEngine.Advertisements): supported, ready once initialized; Show plays a blank video that ends on the next frame, then hands on its result.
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
			new GameObject("Video ad").AddComponent<BlankVideo>().options = options;
		}
	}

	/// <summary>The blank video: it ends on its first Update and hands the result to the callback.</summary>
	class BlankVideo : MonoBehaviour
	{
		public ShowOptions options;

		void Update()
		{
			Debug.Log("Video ad played: " + Advertisement.result);
			if (options != null && options.resultCallback != null) options.resultCallback(Advertisement.result);
			Destroy(gameObject);
		}
	}
}
