using System;
using UnityEngine;

/// <summary>
/// ガチャチケット獲得情報クラス 
/// </summary>
public class csGachaMissionInfo
{
	
	#region ENUM

	/// <summary>
	/// ガチャ獲得券の状態種別
	/// </summary>
	public enum StatusTypes 
	{
		R,			//	常設有効 (常設抽選の対象)
		Z,			//	期間限定 (期間設定のタイミング時だけ抽選の対象とする)
		C,			//	常時無効 
	};
	
	/// <summary>
	/// ガチャ獲得券 ミッションの種類
	/// </summary>
	public enum GachaMissionType 
	{
		SeasonSScompleted,		//  シーズン本編ステージ 完全クリアしたステージ数
		FriendInvited,			//  友人招待数
		SeasonRead,				//  シーズン本編 表示した本数
		TutorialCompleted,		//  チュートリアル完了
		SSRead,					//  SSステージ 表示した本数
		DoubtPerfect,			//  推理100%完了
		LoginContinue,			//  連続ログイン日数
		LoginTotal,				//  累計ログイン日数
		SNSShare,				//  SNSシェア
		None					//  不明
	};
	
	
	public enum CellTypes 
	{
		NotClear,		// "Cell01"、未クリア
		Clear,			// "Cell00"、クリア済み
		Received,		// "Cell01"、受け取り済み
	};


	#endregion

	#region Propaty メンバ

	/// <summary>
	/// ガチャ獲得券 ミッションID  (H_GACHA_TICKET_MISSION.missionId)
	/// </summary>
	private string _missionId;
	/// <summary>
	/// ガチャ獲得券 タイトル  (H_GACHA_TICKET_MISSION.title)
	/// </summary>
	private string _title;
	/// <summary>
	/// ガチャ獲得券 ミッション概要  (H_GACHA_TICKET_MISSION.content)
	/// </summary>
	private string _content;
	/// <summary>
	/// ガチャ獲得券 状態区分  (H_GACHA_TICKET_MISSION.status)
	/// </summary>
	private StatusTypes _status = StatusTypes.Z;
	/// <summary>
	/// ガチャ獲得券 ミッション種別  (H_GACHA_TICKET_MISSION.mission_type)
	/// </summary>
	private GachaMissionType _missionType = GachaMissionType.None;
	/// <summary>
	/// ガチャ獲得券 ミッションでチェックする詳細  (H_GACHA_TICKET_MISSION.mission_detail)
	/// </summary>
	private string _missionDetail;
	/// <summary>
	/// ガチャ獲得券 ミッションクリア時の報酬  (H_GACHA_TICKET_MISSION.reward_cnt)
	/// </summary>
	private string _rewardCnt;
	/// <summary>
	/// ガチャ獲得券 優先度  (H_GACHA_TICKET_MISSION.sort)
	/// </summary>
	private int _sort;
	/// <summary>
	/// ガチャ獲得券 ミッションクリアステータス (M_GACHA_TICKET_MISSION.clear_status)
	/// </summary>
	private bool _clearStatus;
	/// <summary>
	/// ガチャ獲得券 報酬受取ステータス 一覧表示用  (M_GACHA_TICKET_MISSION.is_read)
	/// </summary>
	private bool _isReceived;
	/// <summary>
	/// MyPageScreenのミッションセルタイプ
	/// </summary>
	private CellTypes _cellType;
	#endregion
	
	#region モデル参照 Getter/Setter

	/// <summary>
	/// ガチャ獲得券 ミッションIDを取得する
	/// </summary>
	/// <value>The mission identifier.</value>
	public string MissionId {
		get {
			return this._missionId;
		}
	}
	/// <summary>
	/// ガチャ獲得券 タイトルを取得する
	/// </summary>
	/// <value>The title.</value>
	public string Title {
		get {
			return this._title;
		}
	}
	/// <summary>
	/// ガチャ獲得券 ミッション概要を取得する
	/// </summary>
	/// <value>The content.</value>
	public string Content {
		get {
			return this._content;
		}
	}
	/// <summary>
	/// ガチャ獲得券 状態区分を取得する
	/// </summary>
	public StatusTypes Status {
		get {
			return this._status;
		}
	}
	/// <summary>
	/// ガチャ獲得券 ミッション種別を取得する
	/// </summary>
	public GachaMissionType MissionType {
		get {
			return this._missionType;
		}
	}
	/// <summary>
	/// ガチャ獲得券 ミッションでチェックする詳細を取得する
	/// </summary>
	/// <value>The status.</value>
	public string MissionDetail {
		get {
			return this._missionDetail;
		}
	}
	/// <summary>
	/// ガチャ獲得券 報酬ガチャポイントを取得する
	/// </summary>
	public string RewardCnt {
		get {
			return this._rewardCnt;
		}
	}

	/// <summary>
	/// ガチャ獲得券 ソートIDを取得する
	/// </summary>
	/// <value>The sort.</value>
	public int Sort {
		get {
			return this._sort;
		}
	}
	/// <summary>
	/// ミッションクリアステータスを取得する
	/// </summary>
	/// <value>The clear status.</value>
	public bool ClearStatus {
		get {
			return this._clearStatus;
		}
	}
	/// <summary>
	/// 報酬受取ステータスを取得する
	/// </summary>
	/// <value>The is received.</value>
	public bool IsReceived {
		get {
			return this._isReceived;
		}
	}
	/// <summary>
	/// MyPageScreenのミッションセルタイプを返す
	/// </summary>
	/// <value>The type of the cell.</value>
	public CellTypes CellType {
		get {
			return this._cellType;
		}
	}
	#endregion

        /// <summary>
	/// MyPageScreenのミッションセルタイプに対応する名前を返す
	/// </summary>
	/// <returns>MyPageScreenのミッションセルタイプ</returns>
	public string CellTypeName()
	{	
		// NotClear and Received both return "Cell01". Only Clear returns "Cell00".
		switch(this._cellType) {
		case CellTypes.NotClear:
				return "Cell01";
		case CellTypes.Clear:
				return "Cell00";
		case CellTypes.Received:
				return "Cell01";
		// This branch is reached only if _cellType holds a value outside the three named members.
		default:
				return string.Empty;
		}
	}
	#region 内部関数

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="missionId"> ガチャ獲得券 ミッションID (H_GACHA_TICKET_MISSION.missionId) </param>
	/// <param name="title"> ガチャ獲得券 タイトル (H_GACHA_TICKET_MISSION.title) </param>
	/// <param name="content"> ガチャ獲得券 ミッション概要 (H_GACHA_TICKET_MISSION.content) </param>
	/// <param name="status"> ガチャ獲得券 状態区分 (H_GACHA_TICKET_MISSION.status) </param>
	/// <param name="missionType"> ガチャ獲得券 ミッション種別 (H_GACHA_TICKET_MISSION.mission_type) </param>
	/// <param name="missionDetail"> ガチャ獲得券 ミッションでチェックする詳細 (H_GACHA_TICKET_MISSION.mission_detail) </param>
	/// <param name="rewardCnt"> ガチャ獲得券 報酬ガチャポイント (H_GACHA_TICKET_MISSION.reward_cnt) </param>
	/// <param name="sort"> ガチャ獲得券 優先度 (H_GACHA_TICKET_MISSION.sort) </param>
	/// <param name="clearStatus"> ミッションクリアステータス (M_GACHA_TICKET_MISSION.clear_status) </param>
	/// <param name="isReceived"> 報酬受取ステータス (M_GACHA_TICKET_MISSION.is_read) </param>
	public csGachaMissionInfo (string missionId, string title, string content, string status, string missionType, string missionDetail, string rewardCnt, string sort , string clearStatus , string isReceived)
	{
		this._missionId = missionId;
		this._title = title;
		this._content = content;
	
		
		// "R" = 常時有効、"Z" = 期間限定、"C" = 常時無効
		if (status.Equals ("R")) {
			this._status = StatusTypes.R;
		} else if (status.Equals("Z")) {
			this._status = StatusTypes.Z;
		} else if (status.Equals("C")) {
			this._status = StatusTypes.C;
		}
		
		// Names must match exactly, including case. Unmatched names keep GachaMissionType.None.
		if(missionType.Equals("SeasonSScompleted"))
		{
			this._missionType = GachaMissionType.SeasonSScompleted;
		}
		else if(missionType.Equals("FriendInvited"))
		{
			this._missionType = GachaMissionType.FriendInvited;
		}
		else if(missionType.Equals("SeasonRead"))
		{
			this._missionType = GachaMissionType.SeasonRead;
		}
		else if(missionType.Equals("TutorialCompleted"))
		{
			this._missionType = GachaMissionType.TutorialCompleted;
		}
		else if(missionType.Equals("SSRead"))
		{
			this._missionType = GachaMissionType.SSRead;
		}
		else if(missionType.Equals("DoubtPerfect"))
		{
			this._missionType = GachaMissionType.DoubtPerfect;
		}
		else if(missionType.Equals("LoginContinue"))
		{
			this._missionType = GachaMissionType.LoginContinue;
		}
		else if(missionType.Equals("LoginTotal"))
		{
			this._missionType = GachaMissionType.LoginTotal;
		}
		else if(missionType.Equals("SNSShare"))
		{
			this._missionType = GachaMissionType.SNSShare;
		}

		this._missionDetail = missionDetail;
		// Unlike sort, the reward is kept as a raw string.
		this._rewardCnt = rewardCnt;
		// The sort value is parsed from a string. The result for an unparsable string depends on
		// csAssistFunc.ToInt.
		this._sort = csAssistFunc.ToInt (sort);
		// Only an exact "Y" counts as cleared.
		this._clearStatus = clearStatus.Equals("Y");



		// Only an exact "Y" counts as received.
		this._isReceived = isReceived.Equals("Y");
		

		// Received is reached only when the mission is also cleared. A row marked received but not
		// cleared shows as NotClear.
		this._cellType = CellTypes.NotClear;
		if (_clearStatus) {
			this._cellType = CellTypes.Clear;
			if(_isReceived){
				this._cellType = CellTypes.Received;
			}
		}
		

		
	}


	#endregion
}
