/*
 * Uploads one device token as a PushAddUser background request, destroying its own GameObject once
 * the server confirms and retrying every five seconds until it does. The token must be set with
 * setToken before Start runs, which holds when setToken is called right after AddComponent in the
 * same frame.
 */
using UnityEngine;
using System.Collections;

public class RemotePushAddUser : MonoBehaviour
{
	private string token;

	private void Start()
	{
		this.sendAppUser();
	}

	public void setToken( string token )
	{
		this.token = token;
	}

	
	private IEnumerator delayRetry()
	{
		yield return new WaitForSeconds(5f);
		this.sendAppUser();
	}
	
	/// <summary>
	/// Sends "token_id" and the stored token as key and value pairs in one flat array.
	/// </summary>
	private void sendAppUser()
	{
		string[] uriStr = {
			"token_id", this.token
		};
		
		
		C.GM().NetMgr.SendBackgroundPacket(
		                         uriStr,
		                         csNetManager.Url_Type.PushAddUser,
		                         this.gameObject,
		                         receiveData,
		                         receiveErrorData
		                     );
	}
	
	private bool receiveData(csNetManager.Url_Type type, string jsonStr)
	{
		// An empty response returns false and schedules no retry, so the object stays alive
		// without sending again.
		if( jsonStr == null || jsonStr.Equals( string.Empty ) ) {
			return false;
		}
		JSONObject json = new JSONObject( jsonStr );
		if( jsoUtil.jsoResultCheck( json ) ) {
			switch( type ) {
			case csNetManager.Url_Type.PushAddUser:
				Destroy( this.gameObject );
				break;
			case csNetManager.Url_Type.Error:
				this.StartCoroutine(this.delayRetry());
				break;
			}
		}
		else {
			// A rejected result retries the same token after five seconds, with no limit on
			// attempts.
			this.StartCoroutine(this.delayRetry());
		}
		
		return true;
	}
	
	private bool receiveErrorData(csNetManager.Url_Type type, string jsonStr)
	{
		this.StartCoroutine(this.delayRetry());
		return true;
	}
}
