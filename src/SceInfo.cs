using System;
using UnityEngine;

/// <summary>
/// シーン情報クラス
/// </summary>
[Serializable]
public class SceInfo
{
	#region メンバ変数

	/// <summary>
	/// シーンマスターID (SCE_SCENE.scene_masterID)
	/// </summary>
	[SerializeField]
	private string _sceneMasterId = string.Empty;
	#endregion

	#region パブリックプロパティ

	/// <summary>
	/// シーンマスターID
	/// </summary>
	/// <value>The scene master identifier.</value>
	public string SceneMasterId {
		get {
			return this._sceneMasterId;
		}

		// The private setter means only this class changes the id. External code can only
		// construct or reset it.
		private set {
			this._sceneMasterId = value;
		}
	}
	#endregion

	#region パブリック関数
	/// <summary>
	/// デフォルトコンストラクタ
	/// </summary>
	public SceInfo()
	{
		this._sceneMasterId = string.Empty;
	}
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="sceneMasterId">デフォルトシーンマスターID</param>
	public SceInfo( string sceneMasterId )
	{
		this._sceneMasterId = sceneMasterId;
	}
	
	/// <summary>
	/// シーン情報をリセットする
	/// </summary>
	public void resetSceneInfo()
	{
		// Reset clears the id to an empty string, not null, so the result matches the default
		// constructor.
		this._sceneMasterId = string.Empty;
	}
	#endregion
}
