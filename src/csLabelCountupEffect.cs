/*
 * Animates a UILabel from one number to another. Play stores the start value and the difference
 * and names evUpdate and evEnd as the update and completion callbacks of an iTweenManager tween
 * from 0 to 1. With a duration of 0 or less it applies the end value and calls evEnd at once.
 * evUpdate interpolates the current value, UpdateLabel formats it by DispType and the optional
 * template, and evEnd raises evFinishCountup.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

public class csLabelCountupEffect : MonoBehaviour
{
	// 数字をカウントアップさせるだけのアニメです

	// =========================================================================
	// 型の指定
	//   INT    = 0 ---> 整数での出力					12345
	//   FLOAT  = 1 ---> 小数点以下一桁での出力			12345.6
	//   DOUBLE = 2 ---> 小数点以下二桁での出力			12345.67
	public enum DispType
	{
		INT    = 0,
		FLOAT  = 1,
		DOUBLE = 2,
	}

	// 閾値到達時の処理
	public delegate void FinishCountup();
	public event FinishCountup evFinishCountup;

	private const string kITWEEN_ANINAME = "csLabelCountupEffect";	// iTween呼び出しコマンド用の文字

	[SerializeField] private			UILabel			_label;				// カウントアップさせるラベル
	[SerializeField] private			DispType		_dispType			= DispType.INT;
	[SerializeField] private			string			_format;			// フォーマット
	[SerializeField] private			float			_duration			= 1.0f;
	[SerializeField] private			iTween.EaseType	_easeType			= iTween.EaseType.linear;
	[SerializeField] private			iTween.LoopType	_loopType			= iTween.LoopType.none;
	
	private								float			_toValue;				// カウントアップの到達値
	private								float			_fromValue;				// カウントアップの起点値
	/// <summary>
	/// Negative when counting down, so the same formula serves both directions.
	/// </summary>
	private								float			_diffValue;				// 到達値と起点値の差分
	private								float			_currentValue;			// カウントアップの現在値

	// =========================================================================
	//! 表示タイプ指定.
	public DispType DisplayType {
		set {
			this._dispType = value;
		}
		
		get {
			return this._dispType;
		}
	}


	// =========================================================================
	//! 表示タイプ指定によるフォーマットの取得.
	public string DisplayTypeFormat {
		get {
			// Custom format strings round, so INT shows 12345.6 as "12346".
			if     (_dispType == DispType.INT   ) return "0";
			else if(_dispType == DispType.FLOAT ) return "0.0";
			else if(_dispType == DispType.DOUBLE) return "0.00";
			else                                  return "0";
		}
	}


	public float Duration
	{
		get
		{
			return this._duration;
		}
		set
		{
			this._duration = value;
		}
	}

	// =========================================================================
	public string Format {
		get {
			return this._format;
		}
		set {
			this._format = value;
		}
	}


	// =========================================================================
	public iTween.EaseType EaseType {
		get {
			return this._easeType;
		}
		set {
			this._easeType = value;
		}
	}

	// =========================================================================
	public iTween.LoopType LoopType {
		get {
			return this._loopType;
		}
		set {
			this._loopType = value;
		}
	}

	// =========================================================================
	//! ラベルが未設定なら取得する.
	private void Awake()
	{
		// If no UILabel is found here either, UpdateLabel does nothing.
		if( this._label == null ) this._label = this.gameObject.GetComponent<UILabel>();
	}

	// =========================================================================
	//! Destroy時イベントの削除.
	private void OnDestroy()
	{
		// Drops subscribers so none are kept by a destroyed component.
		this.evFinishCountup = null;
	}

	// =========================================================================
	//! ラベルの更新.
	private void UpdateLabel()
	{
		if( _label != null ) {
			string valueText = this._currentValue.ToString(this.DisplayTypeFormat);
			if (string.IsNullOrEmpty(_format)) {
				this._label.text = valueText;
			} else {
				// Every "@d" is replaced with the number, so "x@d" with 12 gives "x12"; a template
				// without "@d" is shown unchanged.
				this._label.text = _format.Replace("@d", valueText);
			}
		}
	}

	// =========================================================================
	public void Play( float from, float to )
	{
		Play( from, to, this._duration, this._easeType, this._loopType );
	}
	
	// =========================================================================
	/// <summary>
	/// 再生.
	/// </summary>
	/// <param name="from">カウントアップのスタートポイント</param>
	/// <param name="to">カウントアップのエンドポイント</param>
	public void Play( float from, float to, float duration, iTween.EaseType easeType, iTween.LoopType loopType )
	{
		// 変数の初期化
		this._toValue      = to; 
		this._fromValue    = from;
		this._currentValue = this._fromValue;
		// From 100 to 40 gives -60, so a tween value of 0.5 lands on 70.
		this._diffValue    = to - from;


		if (duration <= 0f) {
			// 再生時間が無い...(そのまま到達値を設定して終了させる)
			evUpdate ( 1 );
			// With no positive duration, evUpdate(1) shows the end value and the finish event
			// fires within this call.
			evEnd();
		}
		else {
			// ハッシュ設定で動かす
			iTweenManager.PlayWithHashTable(kITWEEN_ANINAME, 0, 1, duration, 0, "evUpdate", easeType.ToString(), loopType, this.gameObject, "evEnd", this.gameObject);
		}
		
	}
	
	// =========================================================================
	//! 停止させる.
	public void Stop()
	{
		// Stops only the tween named kITWEEN_ANINAME on this GameObject.
		iTween.StopByName( this.gameObject, kITWEEN_ANINAME );
	}
	
	// =========================================================================
	//! 一時停止させる.
	public void Pause()
	{
		// Unlike Stop, Pause and Resume pass no GameObject or tween name.
		iTweenManager.Pause();
	}

	// =========================================================================
	//! 再開させる.
	public void Resume()
	{
		iTweenManager.Resume();
	}

	
	// =========================================================================
	//! カウントアップ実行.
	private void evUpdate(float v)
	{
		// From 10 to 50 with v 0.25: 10 + 40 × 0.25 = 20.
		this._currentValue = this._fromValue + this._diffValue * v;
		
		this.UpdateLabel();
	}

	
	// =========================================================================
	//! カウントアップ終了.
	private void evEnd() 
	{
		if( evFinishCountup != null ) {
			evFinishCountup();
		}
	}

}
