using System;
using UnityEngine;

/// <summary>
/// ホームバナー情報クラス
/// </summary>
public class csBannerInfo 
{
		
	#region ENUM

	/// <summary>
	/// OSの列挙
	/// </summary>
	public enum OS
	{
		ALL = 0,			//  全ユーザー
		IOS = 1,		// 	iOSユーザー
		ANDROID = 2,		//	Androidユーザー
	};

	/// <summary>
	/// バナーの種別の列挙
	/// </summary>
	public enum Type
	{
		Nothing = 0,		//	バナーなし (non-exsistence)
		Link = 1,		//	外部リンク (out-link)
		Item = 2,		//	特定ページ「ガチャチケット購入画面」 (gachaTicketShop)
		Page = 3,		//	特定ページ「購入画面表示」 (point_shop)
		JumpFile = 4,		//	外部リンク「csvファイルを再ダウンロード」 (csvDownload)
		JumpNKT = 5,
	};

	#endregion
	
	
	#region Propaty メンバ

	/// <summary>
	/// バナーID (H_BANNER.banner_id)
	/// </summary>
	private string _bannerId;
	/// <summary>
	/// バナー表示可能状態 (H_BANNER.status)
	/// </summary>
	private bool _isEnable;
	/// <summary>
	/// バナー表示用画像の名前 (H_BANNER.image_name)
	/// </summary>
	private string _imageName;
	/// <summary>
	/// バナー表示対象のOS (H_BANNER.os)
	/// </summary>
	private OS _os;
	/// <summary>
	/// バナー種別 (H_BANNER.banner_type)
	/// </summary>
	private Type _bannerType;
	/// <summary>
	/// バナーの飛び先 (H_BANNER.content)
	/// </summary>
	private string _content;
	/// <summary>
	/// バナーの飛び先2 (H_BANNER.content2)
	/// </summary>
	private string _content2;
	/// <summary>
	/// 開始日 (Kirigiri用のバナー表示期間 開始時刻)
	/// </summary>
	private string _startDate;
	/// <summary>
	/// 終了日 (Kirigiri用のバナー表示期間 終了時刻)
	/// </summary>
	private string _endDate;
	
	#endregion

#region モデル参照 Getter/Setter
	/// <summary>
	/// バナーIdを取得する
	/// </summary>
	/// <value>The banner identifier.</value>
	public string BannerId {
		get {
			return this._bannerId;
		}
	}
	/// <summary>
	/// バナー表示可能フラグを取得する
	/// </summary>
	/// <value><c>true</c> if this instance is enable; otherwise, <c>false</c>.</value>
	public bool IsEnable {
		get {
			return this._isEnable;
		}
	}
	/// <summary>
	/// バナーの画像ファイル名を取得する
	/// </summary>
	/// <value>The name of the image.</value>
	public string ImageName {
		get {
			return this._imageName;
		}
	}
	/// <summary>
	/// バナーを表示するプラットフォーム
	/// </summary>
	/// <value>The O os type.</value>
	public OS OSType {
		get {
			return this._os;
		}
	}
	/// <summary>
	/// バナーの種別を取得する
	/// </summary>
	/// <value>The type of the banner.</value>
	public Type BannerType {
		get {
			return this._bannerType;
		}
	}
	/// <summary>
	/// バナーのコンテンツを取得する
	/// </summary>
	/// <value>The content.</value>
	public string Content {
		get {
			return this._content;
		}
	}
	
	/// <summary>
	/// バナーのコンテンツ2を取得する
	/// </summary>
	/// <value>The content.</value>
	public string Content2 {
		get {
			return this._content2;
		}
	}
	
	/// <summary>
	/// Kirigiri用のバナー表示期間 開始時刻 取得
	/// </summary>
	public string StrStartDate {
		get {
			return this._startDate;
		}
	}
	
	/// <summary>
	/// Kirigiri用のバナー表示期間 終了時刻 取得
	/// </summary>
	public string StrEndDate {
		get {
			return this._endDate;
		}
	}
	#endregion
	#region 公開関数

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="bannerId"> バナーID (H_BANNER.banner_id) </param>
	/// <param name="status"> バナー表示可能状態 (H_BANNER.status) </param>
	/// <param name="imageName"> バナー表示用画像の名前 (H_BANNER.image_name) </param>
	/// <param name="os"> バナー表示対象のOS (H_BANNER.os) </param>
	/// <param name="bannerType"> バナー種別 (H_BANNER.banner_type) </param>
	/// <param name="content"> バナーの飛び先 (H_BANNER.content) </param>
	public csBannerInfo (string bannerId, string status, string imageName, string os, string bannerType, string content , string startDate , string endDate )
	{
		// This overload leaves _content2 null.
		Init (bannerId, status, imageName, os, bannerType, content , startDate , endDate );
	}
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="bannerId"> バナーID (H_BANNER.banner_id) </param>
	/// <param name="status"> バナー表示可能状態 (H_BANNER.status) </param>
	/// <param name="imageName"> バナー表示用画像の名前 (H_BANNER.image_name) </param>
	/// <param name="os"> バナー表示対象のOS (H_BANNER.os) </param>
	/// <param name="bannerType"> バナー種別 (H_BANNER.banner_type) </param>
	/// <param name="content"> バナーの飛び先 (H_BANNER.content) </param>
	/// <param name="content2"> バナーの飛び先2 (H_BANNER.content2) </param>	
	public csBannerInfo (string bannerId, string status, string imageName, string os, string bannerType, string content , string content2, string startDate , string endDate)
	{
		// Init does not set _content2, so it is assigned separately after Init runs.
		Init (bannerId, status, imageName, os, bannerType, content , startDate , endDate );
		this._content2 = content2;
	}
	#endregion
	#region 内部関数

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="bannerId"> バナーID (H_BANNER.banner_id) </param>
	/// <param name="status"> バナー表示可能状態 (H_BANNER.status) </param>
	/// <param name="imageName"> バナー表示用画像の名前 (H_BANNER.image_name) </param>
	/// <param name="os"> バナー表示対象のOS (H_BANNER.os) </param>
	/// <param name="bannerType"> バナー種別 (H_BANNER.banner_type) </param>
	/// <param name="content"> バナーの飛び先 (H_BANNER.content) </param>
	private void Init (string bannerId, string status, string imageName, string os, string bannerType, string content , string startDate , string endDate )
	{
		this._bannerId = bannerId;
		// Only the exact string "R" enables the banner. Any other value, including a lowercase
		// "r", disables it.
		this._isEnable = status.Equals ("R");// "R" = Released
		this._imageName = imageName;
		// "1" = iOS, "2" = android, default = all
		this._os = os.Equals ("1") ? OS.IOS : os.Equals ("2") ? OS.ANDROID : OS.ALL;
		
		// The string is parsed to an int before the switch maps it to a Type.
		int nBannerType = csAssistFunc.ToInt (bannerType);		//  文字列をint型に変換 "csAssistFunc.ToInt"
		
		// A value outside 0 to 5 matches no case, so the field keeps its default of Type.Nothing
		// (0).
		switch (nBannerType) {
		case 0: this._bannerType = Type.Nothing;
				break;
		case 1: this._bannerType = Type.Link;
				break;
		case 2: this._bannerType = Type.Item;
				break;
		case 3: this._bannerType = Type.Page;
				break;
		case 4: this._bannerType = Type.JumpFile;
				break;
		case 5: this._bannerType = Type.JumpNKT;
				break;
		
		}
		
		// Content and both dates are stored as raw strings. No date parsing happens here.
		this._content = content;
		this._startDate = startDate;
		this._endDate = endDate;
		
	}
	#endregion
}
