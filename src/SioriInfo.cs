using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 栞情報クラス
/// </summary>
[Serializable]
public class SioriInfo 
{
	#region 内部クラス

	/// <summary>
	/// データクラス
	/// </summary>
	[Serializable]
	public class SioriData 
	{
		#region メンバ変数

		/// <summary>
		/// 栞番号 (SioriListScreenで使用)
		/// </summary>
		[SerializeField]
		private string _no;

		/// <summary>
		/// シーンマスターID (SCE_SCENE.scene_masterID)
		/// </summary>
		[SerializeField]
		private string _sceneMasterId;

		/// <summary>
		/// 登録シーン名
		/// </summary>
		[SerializeField]
		private string _title;

		/// <summary>
		/// シーンID
		/// </summary>
		[SerializeField]
		private string _idx;

		/// <summary>
		/// 情報登録日
		/// </summary>
		[SerializeField]
		private string _registDate;

		#endregion
		
		#region パブリックプロパティ

		/// <summary>
		/// 栞ナンバーを取得する
		/// </summary>
		/// <value>The no.</value>
		public string No {
			get {
				return this._no;
			}
		}

		/// <summary>
		/// シーンマスターIDを取得する
		/// </summary>
		/// <value>The scene master identifier.</value>
		public string SceneMasterId {
			get {
				return this._sceneMasterId;
			}
		}

		/// <summary>
		/// 登録シーン名を取得する
		/// </summary>
		/// <value>The title.</value>
		public string Title {
			get {
				return this._title;
			}
		}

		/// <summary>
		/// シーンIDを取得する
		/// </summary>
		/// <value>The idx.</value>
		public string Idx {
			get {
				return this._idx;
			}
		}

		/// <summary>
		/// 情報登録日を取得する
		/// </summary>
		/// <value>The regist date.</value>
		public string RegistDate {
			get {
				return this._registDate;
			}
		}
		#endregion
		
		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public SioriData (string no, string sceneMasterId, string title, string idx, string registDate)
		{
			// All values are stored as given strings. The registration date is not parsed.
			this._no = no;
			this._sceneMasterId = sceneMasterId;
			this._title = title;
			this._idx = idx;
			this._registDate = registDate;
		}
		#endregion		

		#region パブリック関数
		/// <summary>
		/// デバッグログを表示する
		/// </summary>	
		public void showDebugLog()
		{
		}
		#endregion
	}
	#endregion

	#region メンバ変数
	/// <summary>
	/// 栞データリスト
	/// </summary>
	[SerializeField]
	private List<SioriData> _list = new List<SioriData>();

	#endregion

	#region パブリックプロパティ
	/// <summary>
	/// 栞一覧
	/// </summary>
	/// <value>The data list.</value>
	public List<SioriData> DataList {
		// This returns the live list, so changes made by callers affect the stored bookmarks
		// directly.
		get {
			return this._list;
		}
	}
	#endregion
	
	#region パブリック関数

	/// <summary>
	/// デフォルトコンストラクタ
	/// </summary>
	public SioriInfo()
	{
	}
	
	/// <summary>
	/// 栞情報を初期化する
	/// </summary>
	public void clearData()
	{
		// Clearing empties the existing list instance, so references obtained from DataList see it
		// empty.
		this._list.Clear();
	}
	
	/// <summary>
	/// 栞情報の追加
	/// </summary>
	/// <param name="data">Data.</param>
	public void addData(SioriData data)
	{
		// Entries are appended without any duplicate check on No or SceneMasterId.
		this._list.Add(data);
	}
	#endregion
}
