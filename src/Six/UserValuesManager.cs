/*
 * Keeps user key and value pairs on the device in uv.bytes and queues each change for upload to
 * the server. UserValueData holds two parts: dic, the current values, and list, a
 * first-in-first-out queue of Set and Remove operations. setValue and deleteKey update dic, append
 * to list, save the file and raise evChanged. UserValuesSyncs listens for evChanged, takes the
 * head of list through getSendData and drops it with removeSendData once the server confirms. Sync
 * either pushes the pending queue or, when it is empty, replaces dic with the server's full set.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using System.Collections.Generic;

namespace Six
{
	[Serializable]
	public class UserValueData
	{
		[Serializable]
		public class UVData
		{
			[Serializable]
			public enum Type
			{
				Set,
				Remove
			}
			public Type type;
			public string key;
			public string val;

			public UVData( Type t, string k, string v )
			{
				this.type = t;
				this.key = k;
				this.val = v;
			}
		}

		/// <summary>
		/// Holds the current value of each key; a value may be null.
		/// </summary>
		public Dictionary<string, string> dic = new Dictionary<string, string>();
		/// <summary>
		/// Pending server operations in the order they were made; only the head entry is sent at a
		/// time.
		/// </summary>
		public List<UVData> list = new List<UVData>();

	}


	public class UserValuesManager
	{
		/// <summary>
		/// The path is computed once, when the class is first used.
		/// </summary>
		private static readonly string SavePath = Application.persistentDataPath + "/uv.bytes";
		
		public delegate void Changed();
		public Changed evChanged;

		public delegate void Finished();
		public Finished evFinishedSet;
		public Finished evSync;
		public Finished evDeleteAll;
		
		private static UserValuesManager _instance;
		private UserValueData _data;

		public static UserValuesManager Instance
		{
			get 
			{
				if( _instance == null ) {
					_instance = new UserValuesManager();
				}
				
				return _instance; 
			}
		}

		/// <summary>
		/// A missing file or any exception while reading leaves an empty UserValueData, so a
		/// corrupt file silently discards every stored value and every pending operation. Each
		/// construction also replaces _instance.
		/// </summary>
		public UserValuesManager()
		{
			Debug.Log(SavePath);
			this._data = null;
			if( File.Exists( UserValuesManager.SavePath ) ) {
				using( FileStream fs = new FileStream (UserValuesManager.SavePath, FileMode.Open, FileAccess.Read) ) {
					try {
						this._data = readData( fs );
					}
					catch( Exception ) {
						this._data = null;
					}
				}
			}
			// Data가 읽혀지지 않았다면.
			if( this._data == null ) {
				this._data = new UserValueData();
			}
			
			_instance = this;
		}
		
		~UserValuesManager()
		{
			if( _instance == this ) {
				_instance = null;
			}
		}
		
		private void saveFile()
		{
			using( FileStream fs = new FileStream (UserValuesManager.SavePath, FileMode.Create, FileAccess.Write) ) {
				writeData( fs, this._data );
			}
		}

		/// <summary>
		/// Format: an Int32 count of dic entries, then for each a key string and a nullable value;
		/// then an Int32 count of list entries, then for each a bool (true means Remove), a
		/// nullable key and a nullable value. For example, dic {"a": null} with an empty list is
		/// Int32 1, the length-prefixed "a", false, then Int32 0.
		/// </summary>
		private static UserValueData readData( Stream stream )
		{
			BinaryReader reader = new BinaryReader( stream );
			UserValueData data = new UserValueData();
			int dicCount = reader.ReadInt32();
			for( int inx = 0; inx < dicCount; inx++ ) {
				string key = reader.ReadString();
				data.dic[ key ] = readString( reader );
			}
			int listCount = reader.ReadInt32();
			for( int inx = 0; inx < listCount; inx++ ) {
				UserValueData.UVData.Type type = reader.ReadBoolean() ? UserValueData.UVData.Type.Remove : UserValueData.UVData.Type.Set;
				string key = readString( reader );
				string val = readString( reader );
				data.list.Add( new UserValueData.UVData( type, key, val ) );
			}
			return data;
		}

		private static void writeData( Stream stream, UserValueData data )
		{
			BinaryWriter writer = new BinaryWriter( stream );
			writer.Write( data.dic.Count );
			foreach( KeyValuePair<string, string> pair in data.dic ) {
				writer.Write( pair.Key );
				writeString( writer, pair.Value );
			}
			writer.Write( data.list.Count );
			foreach( UserValueData.UVData uvdata in data.list ) {
				writer.Write( uvdata.type == UserValueData.UVData.Type.Remove );
				writeString( writer, uvdata.key );
				writeString( writer, uvdata.val );
			}
			writer.Flush();
		}

		/// <summary>
		/// A nullable string is a bool flag followed by the string only when the flag is true, so
		/// null and "" stay distinct.
		/// </summary>
		private static string readString( BinaryReader reader )
		{
			return reader.ReadBoolean() ? reader.ReadString() : null;
		}

		private static void writeString( BinaryWriter writer, string value )
		{
			writer.Write( value != null );
			if( value != null ) {
				writer.Write( value );
			}
		}
		
		/// <summary>
		/// Returns the oldest queued operation without removing it, or null when the queue is
		/// empty.
		/// </summary>
		public UserValueData.UVData getSendData()
		{
			if( this._data.list.Count > 0 ) {
				return this._data.list[ 0 ];
			}
			return null;
		}
		
		public void removeSendData( UserValueData.UVData uvdata )
		{
			this._data.list.Remove( uvdata );
			this.saveFile();
		}

		public void setValue( string key, string value )
		{
			if( string.IsNullOrEmpty( key ) ) {
				return;
			}

			// Dic >> 
			if( this._data.dic.ContainsKey( key ) ) {
				this._data.dic[ key ] = value;
			}
			else {
				this._data.dic.Add( key, value );
			}
			// << Dic
			
			// List >>
			this._data.list.Add( new UserValueData.UVData( UserValueData.UVData.Type.Set, key, value ) );
			// << List

			this.saveFile();
			
			if( this.evChanged != null ) {
				this.evChanged();
			}
		}

		/// <summary>
		/// Updates dic in memory only: nothing is queued and the file is not saved here, so the
		/// value reaches disk only at the next saveFile. The server write goes through
		/// UserValueSender, which calls sync once it is confirmed.
		/// </summary>
		public void setValueSync( string key, string value, Finished sync ) 
		{
			if( string.IsNullOrEmpty( key ) ) {
				return;
			}
			
			// Dic >> 
			if( this._data.dic.ContainsKey( key ) ) {
				this._data.dic[ key ] = value;
			}
			else {
				this._data.dic.Add( key, value );
			}
			// << Dic
			
			// Sync write.
			UserValueSender.send( key, value, sync );
		}

		/// <summary>
		/// A Remove is queued even when the key is not in dic. The server delete is also requested
		/// directly through UserValuesSyncs, in addition to the queued entry.
		/// </summary>
		public void deleteKey( string key )
		{
			if( this._data.dic.ContainsKey( key ) ) {
				this._data.dic.Remove( key );				
			}
			
			// List >>
			this._data.list.Add( new UserValueData.UVData( UserValueData.UVData.Type.Remove, key, null ) );
			// << List
			
			this.saveFile();
			
			if( this.evChanged != null ) {
				this.evChanged();
			}
			
			UserValuesSyncs.Instance.deleteKey( key );
		}
		
		/// <summary>
		/// The local dic is cleared at once but saved only after the server confirms RemoveAll; the
		/// pending list is not cleared. If the server call fails, the file still holds the old
		/// values.
		/// </summary>
		public void deleteAll()
		{
			this._data.dic.Clear();
			UserValuesSyncs.Instance.evFinishedSync += delegate( IDictionary syncdic ) {
				this._data.dic.Clear();
				this.saveFile();
				
				if( this.evDeleteAll != null ) {
					this.evDeleteAll();
				}
			};
			UserValuesSyncs.Instance.deleteAll();
		}

		public void Sync()
		{
			// With evChanged unset, UserValuesSyncs.Instance creates the syncing object, whose
			// Awake subscribes to evChanged, and then starts draining the queue.
			if( this._data.list.Count > 0 ) {
				if( this.evChanged != null ) {
					this.evChanged();
				}
				else {
					UserValuesSyncs.Instance.evChanged();
				}
			}
			else {

				// Runs only when nothing is pending, so server values cannot overwrite local
				// changes still waiting in the queue.
				UserValuesSyncs.Instance.evFinishedSync += delegate( IDictionary syncdic ) {
					this._data.dic.Clear();

					foreach( string key in syncdic.Keys ) {
						// Each server value is cast to string before it is stored.
						this._data.dic.Add( key, (string)syncdic[ key ] );
					}

					this.saveFile();
				};
				UserValuesSyncs.Instance.getValueAll();
			}
		}
		
		public string getValue( string key )
		{
			if( string.IsNullOrEmpty( key ) ) {
				return null;
			}
			// A missing, null or empty key returns null.
			string value;
			return this._data.dic.TryGetValue( key, out value ) ? value : null;
		}
		
		public void DebugShow()
		{
			foreach( string key in this._data.dic.Keys ) {
				Debug.Log(key + " : " + this._data.dic[key]);
			}
		}
		
		
	}
}
