/*
 * Test buttons that log two analytics events and two screen views through the GoogleAnalyticsV4
 * instance.
 */
using UnityEngine;

public class gasamplesource : MonoBehaviour {
	
	/// <summary>
	/// Fetched again on every use rather than kept in a field.
	/// </summary>
	private GoogleAnalyticsV4 GA {
		get {
			return GoogleAnalyticsV4.getInstance();
		}
	}
	
	void OnGUI ()
	{
		if (GUI.Button (new Rect (0, 0, 100, 100), "FF")) {
			GA.LogEvent("test", "testAction", "testlabel", 0);
		}

		if (GUI.Button (new Rect (0, 100, 100, 100), "FF")) {
			GA.LogEvent ("test", "testAction1", "testlabel2", 0);
		}

		if (GUI.Button (new Rect (0, 300, 100, 100), "vvv")) {
			GA.LogScreen("teset screen");
		}

		if (GUI.Button (new Rect (0, 400, 100, 100), "vvv")) {
			GA.LogScreen("teset screen 2");
		}	

	}
}
