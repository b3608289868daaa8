/*
 * Keeps one persistent object that talks to an Android local notification plugin through JNI and
 * logs how the app was opened from a notification. In Awake, the first instance survives scene
 * loads and registers its GameObject name and openWithType as the Java callback target. It then
 * reads the launch open type and logs it as a start, while later callbacks log returns. The static
 * methods schedule and cancel notifications. Each opens the UnityPlayer class, the current
 * activity and the Java plugin class in turn, and disposes them afterward.
 */
using UnityEngine;

public class csLocalPushManager : MonoBehaviour {
	
	private static csLocalPushManager _instance;
	
	private string _openType;
	public string StrOpenType{
		get{
			return _openType;
		}
	}
	
	public static csLocalPushManager Instance{
		get{
			return _instance;
		}
	}
	
	void Awake()
	{
		// Any later instance destroys its own GameObject, so only the first one stays; InitManager
		// creates instances this way.
		if(_instance)
		{
			GameObject.Destroy (gameObject);
			return;
		}
		 
		GameObject.DontDestroyOnLoad(gameObject);
		_instance = this;
		// Callbacks find the handler by this string, so it must keep matching the name
		// openWithType.
		SetListener (gameObject.name, "openWithType");
		string openType = GetOpenType();
		if(!string.IsNullOrEmpty(openType)) saveLogData(openType, csPushStartupLog.StartType.Start);
	}
	
	void openWithType(string type)
	{
		// Empty input is stored as null, so StrOpenType returns either null or a non-empty string.
		if(string.IsNullOrEmpty(type))
			_openType = null;
		else
			_openType = type;
		
		Debug.Log("opentype = " + _openType);
		
		if(!string.IsNullOrEmpty(_openType)) saveLogData(_openType, csPushStartupLog.StartType.Return);
	}
	
	void saveLogData(string openType, csPushStartupLog.StartType startType)
	{
		if(string.IsNullOrEmpty(openType)) return;
		
		csPushStartupLog.PushType pushType = csPushStartupLog.PushType.Local;
		
		// The timestamp comes from the device clock and is turned into a string before it goes to
		// the startup log, with the push type fixed to Local.
		string strDatetime = csTimeChecker.ConvertDateTimeToStr(csTimeChecker.getInstance.getDeviceDate());
		csPushStartupLog.Instance.saveLog(strDatetime, startType, pushType, openType);
	}
	
	public static void InitManager()
	{
		var go = new GameObject ("csLocalPushManager");
		go.AddComponent<csLocalPushManager>();
	}
	
	public static void Register()
	{
        // empty
	    Debug.Log ("Android Push Notification Register - Empty");
	}
	
	public static void SetListener(string strObjName, string strFuncName)
	{		
		using(AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				using(AndroidJavaClass jc = new AndroidJavaClass("com.lannelia.localpush.LocalNotification"))
				{
					jc.CallStatic ("setListener", strObjName, strFuncName);
				}
			}
		}
	}
	
	public static string GetOpenType()
	{
		using(AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				using(AndroidJavaClass jc = new AndroidJavaClass("com.lannelia.localpush.LocalNotification"))
				{
					// Returns the Java string as is; Awake treats null or empty as no open type.
					return jc.CallStatic<string>("getOpenType", activity);
				}
			}
		}
	}
	
	public static void ClearOpenType()
	{
		using(AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				using(AndroidJavaClass jc = new AndroidJavaClass("com.lannelia.localpush.LocalNotification"))
				{
					jc.CallStatic ("clearOpenType");
				}
			}
		}
	}
	
	public static void SetLocalPush(string title, string message, string strDateTime)
	{
		using(AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				using(AndroidJavaClass jc = new AndroidJavaClass("com.lannelia.localpush.LocalNotification"))
				{
					jc.CallStatic ("setLocalPush", activity, title, message, strDateTime);
				}
			}
		}
	}
	
	public static void SetLocalPush(string title, string message, string strDateTime, int notificationId)
	{
		// An empty string fills the last argument, so this overload always calls setLocalPushId
		// rather than setLocalPush.
		SetLocalPush (title, message, strDateTime, notificationId, string.Empty);
	}
	
	public static void SetLocalPush(string title, string message, string strDateTime, int notificationId, string ud)
	{
		using(AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				using(AndroidJavaClass jc = new AndroidJavaClass("com.lannelia.localpush.LocalNotification"))
				{
					// This id is the same value that ClearLocalPush(int) passes to
					// clearLocalPushId.
					jc.CallStatic ("setLocalPushId", activity, title, message, strDateTime, notificationId, ud);
				}
			}
		}
	}
	
	public static void ClearLocalPush()
	{
		using(AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				using(AndroidJavaClass jc = new AndroidJavaClass("com.lannelia.localpush.LocalNotification"))
				{
					jc.CallStatic ("clearLocalPush", activity);
				}
			}
		}
	}
	
	public static void ClearLocalPush(int notificationId)
	{
		using(AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				using(AndroidJavaClass jc = new AndroidJavaClass("com.lannelia.localpush.LocalNotification"))
				{
					jc.CallStatic ("clearLocalPushId", activity, notificationId);
				}
			}
		}
	}
}
