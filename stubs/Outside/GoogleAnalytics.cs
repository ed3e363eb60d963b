// Stand-in for the Google Analytics plugin: records and prints screens and events.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
	public static readonly List<string> Recorded = new List<string>();

	private static GoogleAnalytics instance;

	public static GoogleAnalytics Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("GoogleAnalytics");
				instance = go.AddComponent<GoogleAnalytics>();
			}
			return instance;
		}
	}

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}

	public void LogScreen(string title)
	{
		Record("screen: " + title);
	}

	public void LogEvent(string category, string action, string label, long value = 0)
	{
		Record("event: " + category + " / " + action + " / " + label + " / " + value);
	}

	/// <summary>
	/// Unlike the plugin, no hit goes to Google Analytics: screens and events only reach Recorded
	/// and the log.
	/// </summary>
	private static void Record(string line)
	{
		Recorded.Add(line);
		Debug.Log("GoogleAnalytics " + line);
	}
}
