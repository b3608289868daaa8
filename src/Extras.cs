/*
 * Wraps static calls into an Android Java helper class, giving each call the current Unity
 * activity as its context. Nested using blocks dispose every Java handle once the call returns.
 */
using UnityEngine;

public class Extras
{
	/**
	* return android version ex. 1.27
	* 	 */
	public static string GetAppVersion(){
		// The activity is read from UnityPlayer.currentActivity, so these calls only work on an
		// Android player.
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
			using(AndroidJavaObject context = jc.GetStatic<AndroidJavaObject>("currentActivity")){
				using(AndroidJavaClass jo = new AndroidJavaClass("com.lannelia.extras.Extras")){
					return jo.CallStatic<string>("GetAppVersion", context);
				}
			}
		}
	}

	public static string GetAppVersionCode(){
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
			using(AndroidJavaObject context = jc.GetStatic<AndroidJavaObject>("currentActivity")){
				using(AndroidJavaClass jo = new AndroidJavaClass("com.lannelia.extras.Extras")){
					return jo.CallStatic<string>("GetAppVersionCode", context);
				}
			}
		}
	}

	public static int GetFreeSpaceAtMB(){
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
			using(AndroidJavaObject context = jc.GetStatic<AndroidJavaObject>("currentActivity")){
				using(AndroidJavaClass jo = new AndroidJavaClass("com.lannelia.extras.Extras")){
					// This call also passes Application.persistentDataPath, and the method returns
					// whatever int the Java side reports for that path.
					return jo.CallStatic<int>("getFreeSpaceAtMB", context, Application.persistentDataPath);
				}
			}
		}
	}


	public static bool AddSkipBackupDirectory(){
		return false;
	}

}
