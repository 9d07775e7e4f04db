// Stand-in for the Google Analytics plugin: a component in the scene that records and logs the screens the game reports, with no network.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
	/// <summary>The one in the scene, set when it wakes.</summary>
	public static GoogleAnalytics instance;

	/// <summary>Every screen name reported, oldest first.</summary>
	public List<string> screens = new List<string>();

	void Awake()
	{
		instance = this;
	}

	public void LogScreen(string title)
	{
		screens.Add(title);
		Debug.Log("Analytics screen: " + title);
	}
}
