/*
 * Forwards analytics calls from C# to a Java GAManager class on Android through JNI. Every method
 * opens three disposable handles in turn: the UnityPlayer class, its current activity and the Java
 * manager class. It disposes them when the call returns. Init hands over the activity and key,
 * then sends one event of its own.
 */
using UnityEngine;

public class GoogleAnalyticsAndroidManager : MonoBehaviour {

	public static void Init (string key)
	{
		using (AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				using (AndroidJavaClass jc = new AndroidJavaClass("com.lannelia.ga.GAManager"))
				{
					// The key is passed on as given, so an empty key still reaches the Java side.
					jc.CallStatic("Init", activity, key);
				}
			}
		}
		// This runs after the using blocks close, so SendEvent opens its own fresh handles; the
		// event label is an empty string.
		SendEvent ("Google Analytics", "Auto Instrumentation", string.Empty);
	}

	public static void SendUserId (string userId)
	{
		using (AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				using (AndroidJavaClass jc = new AndroidJavaClass("com.lannelia.ga.GAManager"))
				{
					jc.CallStatic("SendUserId", userId);
				}
			}
		}
	}

	public static void SendScreenName (string screenName)
	{
		using (AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				using (AndroidJavaClass jc = new AndroidJavaClass("com.lannelia.ga.GAManager"))
				{
					jc.CallStatic("SendScreenName", screenName);
				}
			}
		}
	}

	public static void SendEvent (string category, string action, string label)
	{
		using (AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				using (AndroidJavaClass jc = new AndroidJavaClass("com.lannelia.ga.GAManager"))
				{
					jc.CallStatic("SendCustomEvent", category, action, label);
				}
			}
		}
	}
}
