// Stands in for the Google Analytics v4 plug-in: screen hits are logged and kept here, not sent.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public static GoogleAnalyticsV4 Instance;
	public List<string> Screens = new List<string>();

	void Awake()
	{
		Instance = this;
	}

	public void LogScreen(string title)
	{
		Debug.Log("Analytics screen hit: " + title);
		Screens.Add(title);
	}
}
