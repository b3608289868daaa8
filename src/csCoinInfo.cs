using System;
using UnityEngine;

/// <summary>
/// 購入ページ商品情報クラス
/// </summary>
public class csCoinInfo
{

	#region ENUM Types

	/// <summary>
	/// 購入ページ種別
	/// </summary>
	public enum CoinType
	{
		None = 0,		//	不明
		C = 1,			//	ガチャ券 (Cチャーム)
		Coin = 2,		//	コイン
		K = 3,			//	回復券 (Kチケット)
		DoorKey = 4,	//	扉解錠キー
		P = 5,			//	パッケージ
		Package = 6,	//	パッケージ	
		N = 7,			//	回復券 (Nチケット)
		NonConsumable = 8,	//	消費不可
	};

	/// <summary>
	/// NR常時表示店、NS通常店、期間限定特別店、期間限定通常店列挙
	/// </summary>
	public enum CoinIdentityKind
	{
		NR,		//	常時表示店
		NS,		//	通常店
		FL,		//	期間限定特別店
		DL		//	期間限定通常店
	};

	#endregion;

	#region Private 変数

	/// <summary>
	/// 商品ID (H_COIN.coin_id)
	/// </summary>
	private string _coinId = string.Empty;

	/// <summary>
	/// 商品名 (H_COIN.name)
	/// </summary>
	private string _name = string.Empty;

	/// <summary>
	/// 価格 (H_COIN.price)
	/// </summary>
	private string _price = string.Empty;

	/// <summary>
	/// 商品説明 (H_COIN.contents)
	/// </summary>
	private string _contents = string.Empty;

	/// <summary>
	/// Apple AppStore or Google Play filing商品ID (H_COIN.paymentid)
	/// </summary>
	private string _paymentId = string.Empty;

	/// <summary>
	/// おまけ解禁フラグ (H_COIN.discount_flag)
	/// </summary>
	private bool _discountFlag = false;

	/// <summary>
	/// おまけ個数 (H_COIN.unlock)
	/// </summary>
	private int _coinCnt = 0;

	/// <summary>
	/// 消耗品 or 非消耗品
	/// </summary>
	private bool _isConsumable = true;

	/// <summary>
	/// NR 常時表示店、NS 通常店、期限限定特別店、期限限定通常店
	/// </summary>
	private CoinIdentityKind _identity = CoinIdentityKind.NR;

	/// <summary>
	/// 商品画像ファイルパス
	/// </summary>
	private string _thumbnail = null;

	/// <summary>
	/// 販売種別 (H_COIN.type)
	/// </summary>
	private CoinType _type = CoinType.None;

	/// <summary>
	/// 1アカウント（端末 + ユーザーID）あたりの購入可能回数
	/// </summary>
	private int _maxPurchase;

	#endregion

	#region モデル参照 Getter/Setter

	/// <summary>
	/// 商品IDの取得
	/// </summary>
	/// <value>The coinId.</value>
	public int CoinId {
		// The stored string is parsed again on every read.
		get {
			return csAssistFunc.ToInt (this._coinId);
		}
	}

	/// <summary>
	/// 商品名の取得
	/// </summary>
	/// <value>The name.</value>
	public string Name {
		get {
			return this._name;
		}
	}

	/// <summary>
	/// 価格の取得
	/// </summary>
	/// <value>The price.</value>
	public int Price {
		get {
			return csAssistFunc.ToInt (this._price);
		}
	}

	/// <summary>
	/// 商品説明の取得
	/// </summary>
	/// <value>The contents.</value>
	public string Contents {
		get {
			return this._contents;
		}
	}

	/// <summary>
	/// paymentIDの取得
	/// </summary>
	/// <value>The payment identifier.</value>
	public string PaymentId
	{
		get
		{
			return this._paymentId;
		}
	}

	/// <summary>
	/// おまけ解禁フラグの取得
	/// </summary>
	/// <value>The 解禁フラグ</value>
	public bool DiscountFlag
	{
		get
		{
			return this._discountFlag;
		}
	}

	/// <summary>
	/// おまけ個数の取得
	/// </summary>
	/// <value>The coin count.</value>
	public int CoinCnt
	{
		get
		{
			return this._coinCnt;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this <see cref="csCoinInfo"/> is consumable.
	/// </summary>
	/// <value><c>true</c> if is consumable; otherwise, <c>false</c>.</value>
	public bool IsConsumable
	{
		get
		{
			return this._isConsumable;
		}
	}

	/// <summary>
	/// Gets the type.
	/// </summary>
	/// <value>The CoinType.</value>
	public CoinType Type
	{
		get
		{
			return this._type;
		}
	}

	/// <summary>
	/// 常時表示店,通常店,期間限定特別店,期間限定通常店を取得
	/// </summary>
	/// <value>The CoinIdentityKind.</value>
	public CoinIdentityKind Identity
	{
		get
		{
			return this._identity;
		}
	}

	/// <summary>
	/// 商品画像ファイルパスを取得/サムネイル
	/// </summary>
	/// <value>The thumbnail.</value>
	public string Thumbnail
	{
		get
		{
			return this._thumbnail;
		}
	}
	
	/// <summary>
	/// 購入可能回数の取得
	/// </summary>
	public int MaxPurchase {
		get {
			// A limit of 0 or less, including an empty or unparsable string, means no limit. For
			// example, "0" gives int.MaxValue.
			return this._maxPurchase > 0 ? this._maxPurchase : int.MaxValue;
		}
	}
	
	#endregion
	
	#region コンストラクタ

	/// <summary>
	/// 初期値を代入するコンストラクタ
	/// </summary>
	public csCoinInfo()
	{
		this._coinId = string.Empty;
		this._name = string.Empty;
		this._price = string.Empty;
		this._contents = string.Empty;
		this._paymentId = string.Empty;
		this._discountFlag = false;
		this._coinCnt = 0;
		this._isConsumable = true;
		this._identity = CoinIdentityKind.NR;
		this._thumbnail = null;
		this._type = CoinType.None;
	}

	/// <summary>
	///　コンストラクタ
	/// </summary>
	/// <param name="coinId">商品ID (H_SHOP.coin_id)</param>
	/// <param name="name">商品名 (H_SHOP.name)</param>
	/// <param name="price">価格 (H_SHOP.price)</param>
	/// <param name="contents">商品説明 (H_SHOP.contents)</param>
	/// <param name="paymentId">paymentID (H_SHOP.paymentid)</param>
	/// <param name="discountFlag">おまけ解禁フラグ (H_SHOP.discount_flag)</param>
	/// <param name="coinCnt">おまけ個数 (H_SHOP.unlock)</param>
	/// <param name="type">販売種別 (H_SHOP.type)</param>
	/// <param name="identity">NR 常時表示店、NS 通常店、期限限定特別店、期限限定通常店 (H_SHOP.identity)</param>
	/// <param name="thumbnail">商品画像ファイルパス (H_SHOP.thumbnail)</param>
	/// <param name="maxPurcharse">1アカウント（端末 + ユーザーID）あたりの購入可能回数 (H_SHOP.max_purchase)</param>
	public csCoinInfo(string coinId, string name, string price, string contents, string paymentId, bool discountFlag,
		int coinCnt, string type, string identity, string thumbnail, string maxPurcharse)
	{
		this._coinId = coinId;
		this._name = name;
		this._price = price;
		this._contents = contents;
		this._paymentId = paymentId;
		this._discountFlag = discountFlag;
		this._coinCnt = coinCnt;
		// Only the type codes "C", "K" and "P" count as consumable. Every other code is
		// non-consumable.
		this._isConsumable = type.Equals("C") ||  type.Equals("K") || type.Equals("P");// "C" = coin, "K" = other purchase, "P" = package
		// An identity that matches none of the four codes keeps the default NR.
		if (identity.Equals("NR"))
		{
			this._identity = CoinIdentityKind.NR;
		}
		else if (identity.Equals("NS"))
		{
			this._identity = CoinIdentityKind.NS;
		}
		else if (identity.Equals("FL"))
		{
			this._identity = CoinIdentityKind.FL;
		}
		else if (identity.Equals("DL"))
		{
			this._identity = CoinIdentityKind.DL;
		}
		this._thumbnail = thumbnail;
		// The misspelled parameter maxPurcharse carries the per-account purchase limit.
		this._maxPurchase = csAssistFunc.ToInt (maxPurcharse);
		
		// 種別名を解析し、次の種別へずらす
		try {
			// The type code is parsed as a CoinType member name and then shifted up by one. For
			// example, "C" parses to 1 and is stored as 2 (Coin), and "N" (7) becomes 8
			// (NonConsumable). A numeric string parses as its value, so "3" becomes 4.
			this._type = (CoinType) System.Enum.Parse (typeof(CoinType), type);
			// "NonConsumable" (8) is shifted to 9, which has no named member.
			this._type += 1;
		} catch (System.ArgumentException) {
			// A name that is not a CoinType member falls back to None without any shift.
			this._type = CoinType.None;
		}
		
		
	}
	#endregion
}
