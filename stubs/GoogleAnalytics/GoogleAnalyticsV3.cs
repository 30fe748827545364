// Stand-in for Google Analytics (GoogleAnalyticsV3): a session and events, each event printed to the log.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public static GoogleAnalyticsV3 instance;

	void Awake()
	{
		if (instance == null) instance = this;
	}

	public void StartSession()
	{
		Debug.Log("Analytics session started");
	}

	public void LogEvent(string category, string action, string label, long value)
	{
		Debug.Log("Analytics " + category + "/" + action + "/" + label + " " + value);
	}
}
