/*
 * Draws a string in OnGUI into a fixed Rect, showing one more character each 1/charsPerSecond
 * seconds. SetRect and SetFontSize supply the drawing state. SetText restarts at offset 0 and
 * clears boolDon, and Stop jumps to the full text.
 */
using UnityEngine;
using System.Text;

public class TypeEffect_backup : MonoBehaviour
{
	public string	     	mText;
	private int			  	mFontSize;
	private int			  	mOffset;
	private float		  	mNextChar;
	public int				charsPerSecond = 1;
	public bool				boolDon;
	private Rect		   	mRec;

	// =========================================================================
	//! 表示文字列の処理
	private void OnGUI()
	{
		StringBuilder str = new StringBuilder (""); 
		if ( mText == null ) return;

		GUI.skin.label.fontSize = mFontSize;

		if ( mOffset < mText.Length )
		{
			if ( mNextChar <= Time.time )
			{
				float charInterval = 1.0f / this.charsPerSecond;
				mNextChar = Time.time + charInterval;
				
				// Since SetText sets mOffset to 0, the first due tick already shows one character.
				str.Append(mText.Substring(0, mOffset = mOffset + 1));
				
				GUI.Label(mRec, str.ToString());
			}
			else
			{
				str.Append(mText.Substring(0, mOffset));
				GUI.Label(mRec, str.ToString());
			}
		}
		else
		{
			// boolDon stays true until the next SetText; Restart does not reset it.
			this.boolDon = true;

			str.Append(this.mText);
			GUI.Label(mRec, str.ToString());
		}
	}
	
	// =========================================================================
	public void SetRect(Rect rec)
	{
		mRec = rec;
	}
	
	// =========================================================================
	public void SetFontSize(int fontSize)
	{
		mFontSize = fontSize;
	}
	
	// =========================================================================
	//! テキストの設定
	public void SetText(string str)
	{
		boolDon = false;
		mOffset = 0;
		mText = str;
	}

	// =========================================================================
	//! 全文表示させる
	public void Stop()
	{
		if( mText != null ) {
			mOffset = mText.Length;
		}
	}

	// =========================================================================
	public void Restart()
	{
		mOffset = 0;
		mNextChar = 0;
		mText = string.Empty;
	}
}
