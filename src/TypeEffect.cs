/*
 * Reveals a string on up to three labels one character per timed tick, driven by Update. SetText
 * strips inline @:N@ speed tags and @fN@ frame tags into position-keyed tables. It also records
 * where markup and emotion keys sit so they appear whole, then resets mOffset to -1. Each Update
 * applies any speed or frame entry at the current offset, jumps over markup, and advances when the
 * timer is due. At the end it raises evFinishTypeEffect once, guarded by boolDon, and keeps
 * showing the full text.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class TypeEffect : MonoBehaviour
{
	[SerializeField] private UILabel			_label;
	[SerializeField] private csUIHorizonLabel	_labelHor;
	[SerializeField] private csUIVerticalLabel	_labelVer;
	public string		mText;
	/// <summary>
	/// Index into the tag-stripped mText: -1 after SetText, mText.Length once everything is shown.
	/// </summary>
	private int			mOffset;
	private float		mNextChar;
	public int			charsPerSecond = 1;
	[SerializeField] private int				fixCharsPerSecond = 1;
	public bool			boolDon;
	private bool		_isSkip = false;
	private int			_uImgNo = -1;
	[SerializeField] private bool				_isMonologMode = false;
	private bool								_isCenteringStaticPosition;
	private string		_strArabWord;	// 表示文字アラブ語表示

	/// <summary>
	/// Keys are positions in the stripped text; each entry is applied when mOffset reaches it and
	/// then removed, so it acts once per SetText.
	/// </summary>
	private Dictionary<int, int>	mChangeSpeed = new Dictionary<int, int>();	// 文字送りスピードの変更
	private Dictionary<int, float>	mSetFrame    = new Dictionary<int, float>();// キャラアニメーションの手動操作

	/// <summary>
	/// Maps the start index of a markup or emotion key to its length, so Update can add the length
	/// to mOffset and show the tag in one step.
	/// </summary>
	private Dictionary<int, int> mSkipIndex		 = new Dictionary<int, int>();	// フォント指定スキップ

	// 文字送り完了時のデリゲート
	public delegate void FinishTypeEffect();
	public event FinishTypeEffect evFinishTypeEffect;

	// キャライメージのアニメーションデリゲート
	public delegate void SetAnimationFrame(int uImgNo, float frame);
	public event SetAnimationFrame evSetAnimationFrame;

	public bool isCenteringStaticPosition
	{
		set
		{
			_isCenteringStaticPosition = value;
		}
	}

	// =========================================================================
	//! 表示する文字列をarabパーリ混入用に変更(決め打ち)
	void Awake()
	{
		// Built once here; centering mode inserts this single character into the full text instead
		// of cutting the text.
		int 	arabCode = 0x0633;					// 適当なアラビア文字
		char 	arabChar = System.Convert.ToChar( arabCode );
		_strArabWord = arabChar.ToString();		// 同じ文字の見え方
	}

	// =========================================================================
	//! ラベルの更新
	void Update()
	{
		string str = string.Empty;
		if ( mText == null ) return;

		// 現在の文字送り速度をチェック
		setFixCharsPerSecond();

		// キャライメージにフレームを指示
		setAnimationFrame();

		// 読んだらスキップするタグがある文字はスキップ
		while ( mSkipIndex.ContainsKey(mOffset) ) {
			// Loops because one tag may end where another starts, as in "[b][u]". Example:
			// "ab[b]c" has [b] at 2 with length 3, so mOffset jumps from 2 to 5. Speed and frame
			// entries are rechecked at the landing position.
			mOffset += mSkipIndex[mOffset];

			// 現在の文字送り速度をチェック
			setFixCharsPerSecond();

			// キャライメージにフレームを指示
			setAnimationFrame();
		}


		if ( mOffset < mText.Length )
		{
			if ( mNextChar <= Time.time )
			{
				// At speed 4 the next character is due 0.25 s later; tag speeds are clamped to at
				// least 1 in SetText.
				float charInterval = 1.0f / fixCharsPerSecond;
				if(_isSkip) {
					mNextChar = Time.time;
				}else{
					mNextChar = Time.time + charInterval;
				}

				// スキップ、または送り速度が超高速なら途中表示をスキップ
				if( _isSkip || fixCharsPerSecond == 99) {
					// Skip mode or a speed of 99 puts the offset one short of the end, so the
					// increment below shows the whole text in this tick.
					mOffset = mText.Length-1;
				}

				int pickNumber;
				// Advances before picking, so the first tick after SetText (mOffset -1) shows an
				// empty string and the Nth tick shows N-1 characters.
				pickNumber = mOffset = mOffset + 1;
				if( pickNumber < 0 ) { pickNumber = 0; }	// 文字数が少ないときの対策のつもり

				if( _isCenteringStaticPosition ) {
					// The label always receives every character plus the inserted one, rather than
					// a growing prefix.
					str = mText.Insert( pickNumber, _strArabWord );		// アラブ語の文字列化
				}else{
					str = mText.Substring( 0,  pickNumber );
				}
				setLabelText( str );
			}
			else
			{
				// Between ticks the same prefix is shown again. mOffset can still be -1 before the
				// first tick, hence the clamp to 0.
				int pickNumber = mOffset;					// こっちは+1しない
				if( pickNumber < 0 ) { pickNumber = 0; }	// 文字数が少ないときの対策のつもり

				if( _isCenteringStaticPosition ) {
					str = mText.Insert( pickNumber, _strArabWord );		// アラブ語の文字列化
				}else{
					str = mText.Substring( 0,  pickNumber );
				}
				setLabelText( str );
			}
		}
		else
		{
			// 送り完了で呼び出し
			if ( !boolDon && !string.IsNullOrEmpty(mText) )
			{
				// boolDon is still false on the first finished frame and updateDon below sets it
				// true, so the event fires once per text; empty text never fires it.
				if ( evFinishTypeEffect != null )
				{
					evFinishTypeEffect();
				}
			}

			updateDon();

			setLabelText( mText );
		}
	}



	// =========================================================================
	/// <summary>
	/// ラベルの設定
	/// </summary>
	/// <param name="str">設定文字</param>
	void setLabelText(string str)
	{
		// The same text goes to whichever labels are assigned.
		if ( str == null ) str = string.Empty;

		if ( _label != null )		   _label.text = str;
		if ( _labelVer != null )	_labelVer.text = str;
		if ( _labelHor != null )	_labelHor.text = str;
	}



	// =========================================================================
	/// <summary>
	/// 現在の文字送り速度をチェック
	/// </summary>
	private void setFixCharsPerSecond() {
		int reachedPos = -1;
		foreach ( int pos in mChangeSpeed.Keys ) {
			if ( pos == mOffset ) {
				fixCharsPerSecond = mChangeSpeed[pos];
				reachedPos = pos;
				break;
			}
		}
		// Removed after the loop because a Dictionary cannot change while it is enumerated;
		// removal also stops it reapplying on later frames at this offset.
		if(reachedPos != -1) { mChangeSpeed.Remove(reachedPos); }
	}



	// =========================================================================
	/// <summary>
	/// キャライメージにフレームを指示
	/// </summary>
	private void setAnimationFrame() {
		int	pos;
		int	reachedPos = -1;

		foreach ( int key in mSetFrame.Keys ) {
			pos = key;
			if( pos == mOffset ) {
				if( evSetAnimationFrame != null ) {
					// Carries the image number given to SetText(str, uImgNo); the entry is removed
					// after the loop for the same reasons as the speed table.
					evSetAnimationFrame( _uImgNo, mSetFrame[pos] );
				}
				reachedPos = pos;
				break;
			}
		}
		if( reachedPos != -1 ) { mSetFrame.Remove( reachedPos ); }
	}


	// =========================================================================
	// キャライメージを表示する場合
	public void SetText(string str, int uImgNo) {
		_uImgNo = uImgNo;
		SetText(str);
	}


	// =========================================================================
	//! テキストの設定
	private void SetText( string str )
	{
		if(string.IsNullOrEmpty(str)) {
			str = string.Empty;
		}

		_isSkip = false;
		// Each text starts at the inspector speed, which @:N@ tags may change later.
		this.fixCharsPerSecond = this.charsPerSecond;

		if(_isMonologMode) {
			// Monolog mode shows the full text on the first tick.
			_isSkip = true;
		}

		// コマンド文字のための初期設定
		mChangeSpeed.Clear();
		mSetFrame.Clear();
		mSkipIndex.Clear();


		// Each match is cut out and the search restarts on the shorter string, so the stored
		// indices are positions in the final stripped text.
		Regex 	  regStart = new Regex("@[f:][0-9]+@");	// キャラ命令タグ
		Match 	  Math0;								// 正規表現マッチ
		string 	  Match0Value = string.Empty;
		int 	  Match0Int = 0;
		float     Match0Float = 0.0f;

		Math0 = regStart.Match(str);
		while (Math0.Success) {
			Match0Value = Math0.ToString();

			if(Match0Value.IndexOf("@:") == 0) {
				// Drops the two-character prefix and the trailing @: "@:12@" has length 5, giving
				// Substring(2, 2) = "12".
				Match0Value = Match0Value.Substring(2, Match0Value.Length - 3);
				Match0Int   = int.Parse(Match0Value);
				// A speed of 0 becomes 1, keeping the 1/speed interval finite.
				if(Match0Int <= 0) { Match0Int = 1; }
				mChangeSpeed.Add(Math0.Index, Match0Int);
				
			}else if(Match0Value.IndexOf("@f") == 0) {
				Match0Value = Match0Value.Substring(2, Match0Value.Length - 3);
				Match0Float = float.Parse(Match0Value);
				mSetFrame.Add(Math0.Index, Match0Float);
			}

			// マッチした文字列を削除
			str = str.Substring(0, Math0.Index) + str.Substring(Math0.Index + Math0.Length, str.Length - (Math0.Index + Math0.Length));
			Math0 = regStart.Match(str);
		}



		//	----------
		string 		regValue = null;
		// Emotion keys are appended and used as regex patterns exactly as given.
		List<string> regStrs = new List<string>();
		// フォント指定のタグ
		regStrs.Add(@"\[u\]");
		regStrs.Add(@"\[/u\]");
		regStrs.Add(@"\[[0-9A-F]+\]");	// フォント指定
		regStrs.Add(@"\[-\]");
		regStrs.Add(@"\[b\]");
		regStrs.Add(@"\[/b\]");

		// 絵文字タグ
		if(C.GM() != null && C.GM().StrMgr != null && C.GM().StrMgr.Emotion != null) {
			string[] emotionKeys = C.GM().StrMgr.Emotion.getEmotionKeys();
			foreach(string key in emotionKeys) {
				regStrs.Add(key);
			}
		}


		// マッチした文字をタグをスキップ対象に設定 ----------
		foreach ( string regStr in regStrs.ToArray() ) {

			regStart = new Regex(regStr);
			Math0 = regStart.Match(str);
			while ( Math0.Success ) {
				regValue = Math0.ToString();
				// Indices refer to the stripped text, the same space as mOffset; Dictionary.Add
				// throws if two patterns match at the same start.
				mSkipIndex.Add( Math0.Index, regValue.Length );
				Math0 = Math0.NextMatch();
			}
		}
		//	----------


		mOffset = -1;
		// With mOffset at -1, updateDon reports not done, so the next Update starts the reveal.
		mText = str;
		{
			updateDon();
		}
	}



	// =========================================================================
	//! アニメーション処理完了の更新
	public bool updateDon()
	{
		// mText must be non-null here.
		boolDon = ( mOffset >= mText.Length );
		return boolDon;
	}

	// =========================================================================
	/// <summary>
	/// オートスクロールより優先する	停止の処理
	/// </summary>
	public void Stop()
	{
		if( mText != null ) {
			// Takes effect on the next due tick, which jumps to the end.
			_isSkip = true;
		}
	}

	// =========================================================================
	public void Restart()
	{
		// Empty text sends the next Update straight to the finished branch, which clears the
		// labels without raising evFinishTypeEffect.
		_isSkip = false;
		mOffset = -1;
		mNextChar = 0;
		mText = string.Empty;
	}

}
