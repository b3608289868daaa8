using UnityEngine;


public class RemotePushManager : MonoBehaviour
{
	private static RemotePushManager _instance;
	private PushNotiAndroid _notiAndroid;
	private string _openType;
	
	public static RemotePushManager Instance
	{
		get { return _instance; }
	}
	
	public string StrOpenType
	{
		get { return this._openType; }
	}
	
	public static void InitManager()
	{
		GameObject go = new GameObject("RemotePushManager");
		RemotePushManager instance = go.AddComponent<RemotePushManager>();
		if( instance == null ) {
			return;
		}
		
		// Android.
		GameObject androidGo = new GameObject("and_remote_push");
		instance._notiAndroid = androidGo.AddComponent<PushNotiAndroid>();
		androidGo.transform.parent = go.transform;
	}

	void Awake()
	{
		if( _instance ) {
			Destroy( this.gameObject );
		}
		else {
			DontDestroyOnLoad( this.gameObject );
			_instance = this;
			
			// Set listener.
			SetListener( this.gameObject.name, "openWithType" );
			
			// Opentype.
			string type = GetOpenType();
			
			if( !string.IsNullOrEmpty( type ) ) {
				this.saveLogData( type, csPushStartupLog.StartType.Start );
			}
		}
	}
	
	public void regist( string sendId )
	{
		MyDebug.Log( "Regist remote sender id = " + sendId );
		if( this._notiAndroid != null ) {
			this._notiAndroid.getDeviceToken = this.receiveToken;
			this._notiAndroid.setSenderId( sendId );
			this._notiAndroid.regist();
		}
	}
	
	private void receiveToken( string token )
	{
		MyDebug.Log( "remote push token = " + token );
		
		GameObject go = new GameObject("sender");
		go.transform.parent = this.transform;
		RemotePushAddUser sender = go.AddComponent<RemotePushAddUser>();
		sender.setToken( token );
	}

	private void saveLogData( string openType, csPushStartupLog.StartType startType )
	{
		if( string.IsNullOrEmpty( openType ) ) {
			return;
		}
		csPushStartupLog.PushType pushType = csPushStartupLog.PushType.Remote;

		string date = csTimeChecker.ConvertDateTimeToStr(csTimeChecker.getInstance.getDeviceDate());

		csPushStartupLog.Instance.saveLog(date, startType, pushType, openType);

	}
	
	private void openWithType( string type )
	{
		if( string.IsNullOrEmpty( type ) ) {
			this._openType = null;
		}
		else {
			this._openType = type;
		}
		Debug.Log("opentype = " + this._openType);
		
		if( !string.IsNullOrEmpty( this._openType ) ) {
			this.saveLogData( this._openType, csPushStartupLog.StartType.Return );
		}
	}
	
	
	public static void SetListener(string strObjName, string strFuncName)
	{
	#if UNITY_ANDROID
		using(var jCarPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using(var jActivity = jCarPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
		using(var jCarRemoteNoti = new AndroidJavaClass("com.lannelia.remotepush.RemoteNotification")) {
			jCarRemoteNoti.CallStatic( "setListener", strObjName, strFuncName );
		}
	#endif
	}
	
	public static string GetOpenType()
	{
	#if UNITY_ANDROID
		using(var jCarPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using(var jActivity = jCarPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
		using(var jCarRemoteNoti = new AndroidJavaClass("com.lannelia.remotepush.RemoteNotification")) {
			return jCarRemoteNoti.CallStatic<string>( "getOpenType", jActivity );
		}
	#endif
		return null;
	}
	
	public static void ClearOpenType()
	{
	#if UNITY_ANDROID
		using(var jCarPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using(var jActivity = jCarPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
		using(var jCarRemoteNoti = new AndroidJavaClass("com.lannelia.remotepush.RemoteNotification")) {
			jCarRemoteNoti.CallStatic( "clearOpenType" );
		}
	#endif
	}
}
