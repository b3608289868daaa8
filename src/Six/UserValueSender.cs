/*
 * Writes one key and value to the server straight away as a UserValueSet request, outside the
 * pending queue that UserValuesSyncs drains. Each send() makes its own GameObject, named with a
 * fresh GUID so concurrent sends never share a name. Start sends the value; a confirmed result
 * invokes the callback and destroys the object, while a rejected result or a transport error sends
 * again after one second, with no limit on attempts. An empty or null key creates nothing, so its
 * callback never fires.
 */
using UnityEngine;
using System.Collections;

namespace Six
{
	public class UserValueSender : MonoBehaviour
	{
		private string _key;
		private string _value;
		private UserValuesManager.Finished _evFinished;

		public static void send( string key, string value, UserValuesManager.Finished ev )
		{
			if( string.IsNullOrEmpty( key ) ) {
				return;
			}

			System.Guid guid = System.Guid.NewGuid();
			string gname = guid.ToString();

			GameObject go = new GameObject("UserValueSender_" + gname);
			UserValueSender sender = go.AddComponent<UserValueSender>();
			sender.setKeyAndValue( key, value, ev );
		}


		private void Start()
		{
			this.sendValue();
		}

		public void setKeyAndValue( string k, string v, UserValuesManager.Finished ev )
		{
			this._key = k;
			this._value = v;
			// A null value is sent as an empty string, so the server cannot tell null apart from
			// "".
			if( this._value == null ) {
				this._value = string.Empty;
			}
			this._evFinished = ev;
		}


		private void DeleteGameObject()
		{
			DestroyObject( this.gameObject );
		}

		private IEnumerator delaySend()
		{
			yield return new WaitForSeconds(1f);
			this.sendValue();
		}
		
		private void sendValue()
		{
			string[] uriStr = {
				"key", this._key,
				"value", this._value
			};
			// Unlike the queue sends in UserValuesSyncs, this one uses SendPacket, not
			// SendBackgroundPacket.
			C.GM().NetMgr.SendPacket( uriStr, 
			                         csNetManager.Url_Type.UserValueSet, 
			                         this.gameObject, 
			                         receiveData,
			                         receiveErrorData );			
		}
		
		
		private bool receiveData( csNetManager.Url_Type type, string jsonStr )
		{
			if( jsonStr == null || jsonStr.Equals( string.Empty ) ) {
				return false;
			}
			
			JSONObject json = new JSONObject( jsonStr );

			if( jsoUtil.jsoResultCheck( json ) ) {
				switch( type ) {
				case csNetManager.Url_Type.UserValueSet:

					if( this._evFinished != null ) {
						this._evFinished();
					}
					this.DeleteGameObject();
					break;
				}
			}
			else {
				this.StartCoroutine( this.delaySend() );
			}
			
			return true;
		}
		
		private bool receiveErrorData( csNetManager.Url_Type type, string jsonStr )
		{
			this.StartCoroutine( this.delaySend() );
			return true;
		}
	}
}
