using UnityEngine;

public class PushNotiAndroid : MonoBehaviour
{
	private string _senderId;

	public System.Action<string> getDeviceToken;


	public void setSenderId( string val )
	{
		this._senderId = val;
	}
	
	private void Awake()
	{
	#if UNITY_ANDROID
		using(var jCarPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using(var jActivity = jCarPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
		using(var jCarRemoteNoti = new AndroidJavaClass("com.lannelia.remotepush.RemoteNotification")) {
			jCarRemoteNoti.CallStatic( "clearRemoteNotification", jActivity );
		}
	#endif
	}
	
	public void regist()
	{
	#if UNITY_ANDROID
		using(var jCarPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using(var jActivity = jCarPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
		using(var jCarRemoteNoti = new AndroidJavaClass("com.lannelia.remotepush.RemoteNotification")) {
			jCarRemoteNoti.CallStatic( "regist", jActivity, this._senderId, this.gameObject.name, "setToken" );
		}
	#endif
	}
	
	
	public void setToken( string token )
	{
		if( this.getDeviceToken != null ) {
			this.getDeviceToken( token );
		}
	}
}
