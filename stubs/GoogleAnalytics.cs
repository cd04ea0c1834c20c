// Stand-in for the Google Analytics plugin (GoogleAnalytics): sends nothing; each call prints one log line.
using UnityEngine;

public class GoogleAnalytics
{
	static GoogleAnalytics instance;

	// Lazily created plain object.
	public static GoogleAnalytics Instance
	{
		get
		{
			if (instance == null)
				instance = new GoogleAnalytics();
			return instance;
		}
	}

	public void LogEvent(string category, string action, string label, long value)
	{
		Debug.Log("Analytics event: " + category + "/" + action);
	}

	public void LogScreen(string name)
	{
		Debug.Log("Analytics screen: " + name);
	}
}
