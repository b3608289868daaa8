/*
 * A sample component that initializes Android analytics with the key set in the inspector on
 * start. It then draws three test buttons that send a screen view, send an event or initialize
 * again.
 */
using UnityEngine;
using System;

public class GoogleAnalyticsAndroidSample : MonoBehaviour {

	public string androidKey = string.Empty;

	// Use this for initialization
	void Start () {
		GoogleAnalyticsAndroidManager.Init (androidKey);
	}

	void OnGUI ()
	{
		if (GUI.Button (new Rect (0, 0, 100, 100), "SC")) {
			// The timestamp makes each screen name differ.
			GoogleAnalyticsAndroidManager.SendScreenName (" TEST ANDROID " + DateTime.Now.ToString ());
		}

		if (GUI.Button (new Rect (0, 150, 100, 100), "EV")) {
			GoogleAnalyticsAndroidManager.SendEvent ("test category", " action", " TEST ANDROID " + DateTime.Now.ToString ());
		}
		
		if (GUI.Button (new Rect (150, 150, 100, 100), "INI")) {
			GoogleAnalyticsAndroidManager.Init (androidKey);
		}		
		
	}
	
}
