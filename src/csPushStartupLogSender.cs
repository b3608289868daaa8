/*
 * Uploads the whole startup log once as a PushStartUpType request, then destroys itself on any
 * response. send() creates at most one sender at a time; a destroyed component compares equal to
 * null in Unity, so send() can start a new sender after the previous one finishes. When there is
 * no log, Start destroys the object without sending.
 */
using UnityEngine;

public class csPushStartupLogSender : MonoBehaviour
{
	private static csPushStartupLogSender _instance;
	private string _sentText;

	public static void send()
	{
		if( _instance != null ) {
			return;
		}
		
		GameObject go = new GameObject("PushStartupLogSender");
		_instance = go.AddComponent<csPushStartupLogSender>();
	}

	private void Start()
	{
		if( csPushStartupLog.Instance.isHaveLog() ) {
			this.sendLog( csPushStartupLog.Instance.getText() );
		}
		else {
			this.DeleteGameObject();
		}
	}

	private void DeleteGameObject()
	{
		DestroyObject( this.gameObject );
	}

	private void sendLog( string text )
	{
		MyDebug.Log( text );
		// The exact text sent is kept so that removeLogs can strip only that prefix and keep
		// records appended meanwhile.
		this._sentText = text;
		string[] uriStr = {
			"data", text
		};
		
		
		C.GM().NetMgr.SendBackgroundPacket(
		                         uriStr,
		                         csNetManager.Url_Type.PushStartUpType,
		                         this.gameObject,
		                         receiveData,
		                         receiveErrorData
		                     );
	}
	
	private bool receiveData(csNetManager.Url_Type type, string jsonStr)
	{
		if( jsonStr == null || jsonStr.Equals( string.Empty ) ) {
			return false;
		}
		JSONObject json = new JSONObject( jsonStr );
		if( jsoUtil.jsoResultCheck( json ) ) {
			switch( type ) {
			case csNetManager.Url_Type.PushStartUpType:
				// The sent log is deleted only on a confirmed result. A rejected or failed upload
				// keeps it for the next send().
				csPushStartupLog.Instance.removeLogs( this._sentText );
				break;
			}
		}
		// The object is destroyed whatever the result, so failed uploads are not retried until
		// send() is called again.
		this.DeleteGameObject();
		return true;
	}
	
	private bool receiveErrorData(csNetManager.Url_Type type, string jsonStr)
	{
		this.DeleteGameObject();
		return true;
	}
}
