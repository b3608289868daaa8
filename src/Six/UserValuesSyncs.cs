/*
 * Drains the pending queue of UserValuesManager to the server one operation at a time and delivers
 * server-wide reads and deletes back as dictionaries. _sendData holds the operation in flight;
 * while it is set, evChanged does nothing. A confirmed Set or RemoveKey removes that entry from
 * the queue, clears _sendData and one second later looks at the new head. A rejected or failed Set
 * or RemoveKey clears _sendData without removing the entry, so the same head is sent again one
 * second later. GetAll and RemoveAll results go to evFinishedSync, and failures of those two reach
 * no handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Six
{


	public class UserValuesSyncs : MonoBehaviour
	{
		public delegate void FinishedSync( IDictionary dic );
		public FinishedSync evFinishedSync;

		private static UserValuesSyncs _instance;
		
		public static UserValuesSyncs Instance {
			get {

				// AddComponent runs Awake before it returns, so Awake sees _instance still null on
				// this path.
				if( _instance == null ) {
					GameObject go = new GameObject("UserValuesSyncs");
					_instance = go.AddComponent<UserValuesSyncs>();
				}
				return _instance;
			}
		}


		private UserValueData.UVData _sendData;


		
		private void Awake()
		{
			if( _instance != null ) {
				Destroy( this );
			}
			// Subscribing here lets every setValue or deleteKey in the manager start a send.
			UserValuesManager.Instance.evChanged += this.evChanged;
			DontDestroyOnLoad( this.gameObject );
		}

		private void OnDestroy()
		{
			if( this.Equals ( _instance ) ) {
				_instance = null;
			}
			UserValuesManager.Instance.evChanged -= this.evChanged;
		}

		/// <summary>
		/// For example, with a queue of [Set a, Remove b], Set a is sent; once it is confirmed it
		/// is removed, and one second later Remove b becomes the head and is sent. Once the queue
		/// is empty, getSendData returns null and sendSendData returns without sending.
		/// </summary>
		public void evChanged()
		{
			if( this._sendData == null ) {
				this._sendData = UserValuesManager.Instance.getSendData();
				
				this.sendSendData();
			}
		}
		
		
		private void sendSendData()
		{
			if( this._sendData == null ) {
				return;
			}
			
			if( this._sendData.type == UserValueData.UVData.Type.Set ) {
				this.sendKeyAndValue( this._sendData.key, this._sendData.val );
			}
			else if( this._sendData.type == UserValueData.UVData.Type.Remove ) {
				this.deleteKey( this._sendData.key );
			}
		}

		// UserValue PUT.
		public void sendKeyAndValue( string key, string value )
		{			
			string[] uriStr = {
				"key", key,
				"value", value
			};
			C.GM().NetMgr.SendBackgroundPacket( uriStr, 
			                         csNetManager.Url_Type.UserValueSet, 
			                         this.gameObject, 
			                         receiveData,
			                         receiveErrorData );			
		}
		
		// UserValue to DICTIONARY.
		public void getValueAll()
		{
			string[] uriStr = {};
			C.GM().NetMgr.SendBackgroundPacket( uriStr, 
			                         csNetManager.Url_Type.UserValueGetAll, 
			                         this.gameObject, 
			                         receiveData,
			                         receiveErrorData );
		}
		
		public void deleteKey( string key )
		{
			string[] uriStr = {
				"key", key
			};

			C.GM().NetMgr.SendBackgroundPacket( uriStr, 
			                         csNetManager.Url_Type.UserValueRemoveKey, 
			                         this.gameObject, 
			                         receiveData,
			                         receiveErrorData );
		}
		
		public void deleteAll()
		{
			string[] uriStr = {};
			
			C.GM().NetMgr.SendBackgroundPacket( uriStr, 
			                         csNetManager.Url_Type.UserValueRemoveAll, 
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
					UserValuesManager.Instance.removeSendData( this._sendData );
					this._sendData = null;
					this.StartCoroutine( this.delayEvChange() );
					break;
				case csNetManager.Url_Type.UserValueRemoveKey:
					UserValuesManager.Instance.removeSendData( this._sendData );
					this._sendData = null;
					this.StartCoroutine( this.delayEvChange() );
					break;
				case csNetManager.Url_Type.UserValueRemoveAll:
					Dictionary<string, string> dic = new Dictionary<string, string>();
					if( this.evFinishedSync != null ) {
						this.evFinishedSync( dic );
					}
					break;
				case csNetManager.Url_Type.UserValueGetAll:
					int cnt = jsoUtil.jsoIntRead( json, "res_data", "value_cnt" );
					Dictionary<string, string> syncdic = new Dictionary<string, string>();
					for( int inx = 0; inx < cnt; inx++ ) {
						// If the response repeats a key, Dictionary.Add throws and evFinishedSync
						// is not called.
						string key = jsoUtil.jsoStringRead( json, "res_data", "values", inx, "key" );
						string val = jsoUtil.jsoStringRead( json, "res_data", "values", inx, "value" );
						syncdic.Add( key, val );
					}
					if( this.evFinishedSync != null ) {
						this.evFinishedSync( syncdic );
					}
					break;
				}
			}
			else if( type == csNetManager.Url_Type.UserValueSet || type == csNetManager.Url_Type.UserValueRemoveKey ) {
				this._sendData = null;
				this.StartCoroutine( this.delayEvChange() );
			}
			
			return true;
		}
		
		private bool receiveErrorData( csNetManager.Url_Type type, string jsonStr )
		{
			// False is returned on every path; Set and RemoveKey failures still schedule a retry.
			if( type == csNetManager.Url_Type.UserValueGetAll || type == csNetManager.Url_Type.UserValueRemoveAll ) {
				return false;
			}
			this._sendData = null;
			this.StartCoroutine( this.delayEvChange() );
			return false;
		}

		private IEnumerator delayEvChange()
		{
			yield return new WaitForSeconds(1f);
			this.evChanged();
		}
	}
}
