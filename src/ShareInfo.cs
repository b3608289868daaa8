using System;
using UnityEngine;


/// <summary>
/// シェア可能店舗情報クラス
/// </summary>
[Serializable]
public class ShareInfo 
{
	#region メンバ変数

	/// <summary>
	/// Twitter 状態 (shop.enableTwitter コードTW)
	/// </summary>
	[SerializeField]
	private bool _isEnableTwitter;

	/// <summary>
	/// Facebook 状態 (shop.enableFacebook コードFB)
	/// </summary>
	[SerializeField]
	private bool _isEnableFacebook;

	/// <summary>
	/// Line 状態 (shop.enableLine コードLN)
	/// </summary>
	[SerializeField]
	private bool _isEnableLine;
	#endregion

	#region パブリックプロパティ

	/// <summary>
	/// TW シェア可能状態
	/// </summary>
	/// <value><c>true</c> if this instance is enable twitter; otherwise, <c>false</c>.</value>
	public bool IsEnableTwitter {
		// This reflects only the last setFlags or clearData call. Nothing checks it against the
		// platform at read time.
		get {
			return this._isEnableTwitter;
		}
	}

	/// <summary>
	/// FB シェア可能状態
	/// </summary>
	/// <value><c>true</c> if this instance is enable facebook; otherwise, <c>false</c>.</value>
	public bool IsEnableFacebook {
		get {
			return this._isEnableFacebook;
		}
	}

	/// <summary>
	/// LN シェア可能状態
	/// </summary>
	/// <value><c>true</c> if this instance is enable line; otherwise, <c>false</c>.</value>
	public bool IsEnableLine {
		get {
			return this._isEnableLine;
		}
	}

	#endregion

	#region パブリック関数

	/// <summary>
	/// シェアフラグ3種を設定する
	/// </summary>
	/// <param name="fb">Fb.</param>
	/// <param name="tw">Tw.</param>
	/// <param name="ln">Ln.</param>
	public void setFlags(bool fb, bool tw, bool ln)
	{
		// The argument order is fb, tw, ln, which differs from the order the fields are declared
		// in.
		this._isEnableFacebook = fb;
		this._isEnableTwitter = tw;
		this._isEnableLine = ln;
	}

	/// <summary>
	/// シェア可能プラットフォームのフラグをシェア不可で初期化する
	/// </summary>
	public void clearData()
	{
		// After clearing, all three platforms report sharing as unavailable.
		this._isEnableTwitter = false;
		this._isEnableLine = false;
		this._isEnableFacebook = false;
	}

	#endregion
}
