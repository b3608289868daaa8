/*
 * Holds one doubt-part question: the question text, messages for a good and bad outcome, a combo
 * count, consumed HP, this question's number within a total, the correct door and a hint flag. The
 * constructor clamps the numbering to at least 1 and maps letter codes to DoorKind and to the hint
 * flag. Hint is the only value that can change afterward.
 */
using System;
using UnityEngine;

public class csDoubtPartInfo
{
	private string _doubtId;

	public string DoubtId {
		get {
			return _doubtId;
		}
	}
	
	private string _question;

	public string Question {
		get {
			return _question;
		}
	}
	
	private string _goodMessage;

	public string GoodMessage {
		get {
			return _goodMessage;
		}
	}
	
	private string _badMessage;

	public string BadMessage {
		get {
			return _badMessage;
		}
	}
	
	private int _comboCount;

	public int ComboCount {
		get {
			// A negative stored count reads as 0, so -3 gives 0 while 5 stays 5.
			return Mathf.Max (_comboCount, 0);
		}
	}
	
	private int _consumedHp;

	public int ConsumedHp {
		get {
			return _consumedHp;
		}
	}
	
	/// <summary>
	/// 評定の総数
	/// </summary>
	private int _totalNumber = 1;

	public int TotalNumber {
		get {
			return _totalNumber;
		}
	}

	/// <summary>
	/// 現在の推理の評定番号
	/// </summary>
	private int _currentNumber = 1;

	public int CurrentNumber {
		get {
			return _currentNumber;
		}
	}

	public enum DoorKind {
		None,
		Left,
		Right		
	};
	
	private DoorKind _answer;

	public DoorKind Answer {
		get {
			return _answer;
		}
	}
	
	private bool _hint;

	public bool Hint {
		get {
			return _hint;
		}
		set {
			_hint = value;
		}
	}
	
	public csDoubtPartInfo (string doubtId, string question, string goodMessage, string badMessage,
		int comboCount, int consumedHp, int totalNumber, int currentNumber , string answer , string hint)
	{
		this._doubtId = doubtId;
		this._question = question;
		this._goodMessage = goodMessage;
		this._badMessage = badMessage;
		this._comboCount = comboCount;
		this._consumedHp = consumedHp;
		// Any value below 1 becomes 1. For example, totalNumber 0 and currentNumber -2 yield
		// question 1 of 1. CurrentNumber is not capped at TotalNumber.
		this._totalNumber = totalNumber >= 1 ? totalNumber : 1;
		this._currentNumber = currentNumber >= 1 ? currentNumber : 1;
		// Only "T" maps to Left and only "D" maps to Right. Any other code, including an empty
		// string or null, falls to the default and gives None.
		switch (answer) {
		case "T":
			_answer = DoorKind.Left;
			break;
		case "D":
            _answer = DoorKind.Right;
			break;
		default:
			_answer = DoorKind.None;
			break;			
		}
		// Equals is called on hint, so hint must be non-null.
		this._hint = hint.Equals ("Y"); // "Y" = true, default = false
	}
}
