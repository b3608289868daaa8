using UnityEngine;

/// <summary>
/// キャラ人物ファイル情報クラス
/// </summary>
public class csCharFileInfo
{

	#region メンバ変数

	/// <summary>
	/// 人物ファイルキー (C_CHAR_FILE.fileno)
	/// </summary>
	private string _key;

	/// <summary>
	///  人物キー (C_CHAR_FILE.charno)
	/// </summary>
	private int _charNo = -1;

	/// <summary>
	///  解禁ステージID (C_CHAR_FILE.unlock_stageid)
	/// </summary>
	private string _unlockStageId;

	/// <summary>
	///  情報アイコン (C_CHAR_FILE.infoicon)
	/// </summary>
	private string _infoIcon;

	/// <summary>
	///  情報ファイル (C_CHAR_FILE.infofile)
	/// </summary>
	private string _infoFile;

	/// <summary>
	///  情報表示テキスト (C_CHAR_FILE.infotext)
	/// </summary>
	private string _infoText;

	/// <summary>
	///  一覧表示優先度 (C_CHAR_FILE.infosort)
	/// </summary>
	private int _sort;

	
	/// <summary>
	/// 人物ファイルロック状態 false: 解除 true: ロック
	/// </summary>
	private bool _isLock = true;
	
	
	/// <summary>
	/// 情報画像キー
	/// </summary>
	private string _infoIconFileName;
	#endregion

	#region モデル参照 Getter
	/// <summary>
	/// 人物ファイルキーの取得
	/// </summary>
	/// <value>The key.</value>
	public string Key {
		get {
			return this._key;
		}
	}

	/// <summary>
	/// 人物IDの取得
	/// </summary>
	/// <value>The chara identifier.</value>
	public int CharNo {
		get {
			return this._charNo;
		}
	}
	
	/// <summary>
	/// 解禁ステージIDの取得
	/// </summary>
	/// <value>The unlock stage identifier.</value>
	public string UnlockStageId {
		get {
			return this._unlockStageId;
		}
	}

	/// <summary>
	/// 情報アイコンキーの取得
	/// </summary>
	/// <value>The icon.</value>
	public string InfoIcon {
		get {
			return this._infoIcon;
		}
	}

	/// <summary>
	/// 情報ファイルキーの取得
	/// </summary>
	/// <value>The info file.</value>
	public string InfoFile {
		get {
			return this._infoFile;
		}
	}

	/// <summary>
	/// 情報テキストの取得
	/// </summary>
	/// <value>The info text.</value>
	public string InfoText {
		get {
			return this._infoText;
		}
	}

	/// <summary>
	/// 優先度の取得
	/// </summary>
	/// <value>The sort.</value>
	public int Sort {
		get {
			return this._sort;
		}
	}

	/// <summary>
	/// ロック状態の取得
	/// </summary>
	/// <value>The is lock.</value>
	public bool IsLock {
		get {
			return this._isLock;
		}
	}
	
	/// <summary>
	/// This is a separate key from InfoIcon. Both are stored independently.
	/// </summary>
	public string InfoIconFileName {
		get {
			return this._infoIconFileName;
		}
	}
	#endregion

	#region コンストラクタ

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public csCharFileInfo (string key,int charNo, string unlockStageId, string infoIcon, string infoFile, string infoText, int sort, bool isLock , string infoIconFileName)
	{
		// Every field is copied exactly as given, with no parsing or validation.
		this._key = key;
		this._charNo = charNo;
		this._unlockStageId = unlockStageId;
		this._infoIcon = infoIcon;
		this._infoFile = infoFile;
		this._infoText = infoText;
		this._sort = sort;
		this._isLock = isLock;
		this._infoIconFileName = infoIconFileName;
	}

	#endregion
}
