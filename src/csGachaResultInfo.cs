using UnityEngine;

/// <summary>
/// ガチャ抽選候補表示情報クラス
/// </summary>
public class csGachaResultInfo
{
	#region メンバ変数

	/// <summary>
	/// 候補1～10の番号 (H_TAROT.tarot_id)
	/// </summary>
	private string _tarotId;
	/// <summary>
	/// セリフ (H_TAROT.text)
	/// </summary>
	private string _text;
	/// <summary>
	/// 抽選結果獲得ガチャポイント (H_TAROT.coin)
	/// </summary>
	private int _coin;

	#endregion

	#region モデル参照 Getter
	/// <summary>
	/// 候補1～10の番号の取得
	/// </summary>
	/// <value>The tarot id.</value>
	public string TarotId {
		get {
			return this._tarotId;
		}
	}

	/// <summary>
	/// 候補番号を数値で取得する
	/// </summary>
	/// <value>The target index.</value>
	public int TargetIndex {
		get {
			// The id string is parsed again on each read.
			return csAssistFunc.ToInt(this._tarotId);
		}
	}
	
	/// <summary>
	/// カードに表示する番号数字
	/// </summary>
	/// <value>The card number.</value>
	public int CardNumber {
		get {
			// The displayed number is the point value plus one. For example, a coin of 0 shows as
			// card 1, and a coin of 9 shows as 10.
			return this._coin + 1;
		}
	}
	
	/// <summary>
	/// セリフの取得
	/// </summary>
	/// <value>The text.</value>
	public string Text {
		get {
			return this._text;
		}
	}

	/// <summary>
	/// 獲得ガチャポイントの取得
	/// </summary>
	/// <value>The coin.</value>
	public int Coin {
		get {
			return this._coin;
		}
	}
	
	/// <summary>
	/// 当選フラッシュ演出を入れるか否か
	/// </summary>
	public bool ShowEffect {
		get;
		set;
	}
	#endregion
	
	#region コンストラクタ

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="tarotId"> 候補1～10の番号 (H_TAROT.tarot_id) </param>
	/// <param name="text"> セリフ (H_TAROT.text) </param>
	/// <param name="coin"> 抽選結果獲得ガチャポイント (H_TAROT.coin) </param>
	public csGachaResultInfo (string tarotId, string text, int coin)
	{
		this._tarotId = tarotId;
		this._text = text;
		this._coin = coin;
		
		// The flash effect starts off for every result and must be set explicitly.
		ShowEffect = false;		
	}
	#endregion
}
