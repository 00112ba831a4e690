/*
 * Stand-in for the analytics plug-in GoogleAnalyticsNewPlugin (used by the Amazon flavour's
 * analytics): Instance, LogEvent and LogPageView. Nothing is sent; each call is logged.
 */
using UnityEngine;

public class GoogleAnalyticsNewPlugin
{
	private static GoogleAnalyticsNewPlugin instance;

	public static GoogleAnalyticsNewPlugin Instance
	{
		get
		{
			if (instance == null)
				instance = new GoogleAnalyticsNewPlugin();
			return instance;
		}
	}

	public void LogEvent(string category, string action, string label, long value)
	{
		Debug.Log("GoogleAnalyticsNewPlugin.LogEvent " + category + " " + action + " " + label + " " + value);
	}

	public void LogPageView(string page)
	{
		Debug.Log("GoogleAnalyticsNewPlugin.LogPageView " + page);
	}
}
