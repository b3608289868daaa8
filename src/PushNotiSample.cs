/*
 * Sample component that passes a sender id to a PushNotiAndroid component at Start and logs
 * whichever device token that component later hands back.
 */
using UnityEngine;

public class PushNotiSample : MonoBehaviour
{
	[SerializeField] private PushNotiIOS _notiIOS;
	[SerializeField] private PushNotiAndroid _notiAndroid;

	
	private void Start()
	{
		this.regist( "YOUR_PUSH_SENDER_ID" );
	}
	
	public void regist( string sendId )
	{
		if( this._notiAndroid != null ) {
			this._notiAndroid.setSenderId( sendId );
			this._notiAndroid.regist();
			this._notiAndroid.getDeviceToken = this.receiveToken;
		}
	}
	
	
	
	/// <summary>
	/// Receives the token from PushNotiAndroid.setToken through getDeviceToken.
	/// </summary>
	private void receiveToken( string token )
	{
		Debug.Log( token );
	}
}
