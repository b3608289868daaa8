using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// キャラ人物プロフィール情報クラス
/// </summary>
public class csCharProfileInfo
{
	
	#region Private 変数

	/// <summary>
	///  人物キー (C_CHAR_PROFILE.charno)
	/// </summary>
	private int _charNo;

	/// <summary>
	///  解禁ステージID (C_CHAR_PROFILE.unlock_stageid)
	/// </summary>
	private string _unlockStageId;

	/// <summary>
	///  サムネイル画像 (C_CHAR_PROFILE.thumbnail)
	/// </summary>
	private string _thumbnail;

	/// <summary>
	///  画像ファイル (C_CHAR_PROFILE.image)
	/// </summary>
	private string _image;

	/// <summary>
	/// The _image name.
	/// </summary>
	private string _imageName;

	/// <summary>
	/// 背景画像
	/// </summary>
	private string _imageBackground;
	
	/// <summary>
	///  名前 (C_CHAR_PROFILE.name)
	/// </summary>
	private string _name;

	/// <summary>
	///  名前・姓 (C_CHAR_PROFILE.name_last)
	/// </summary>
	private string _nameLast;

	/// <summary>
	///  名前・名 (C_CHAR_PROFILE.name_first)
	/// </summary>	
	private string _nameFirst;

	/// <summary>
	///  かな (C_CHAR_PROFILE.furigana)
	/// </summary>	
	private string _furigana;

	/// <summary>
	///  かな・姓
	/// </summary>	
	private string _furiganaLast;

	/// <summary>
	///  かな・名
	/// </summary>	
	private string _furiganaFirst;

	/// <summary>
	/// 一覧表示ネーム (C_CHAR_PROFILE.listname)
	/// </summary>
	private string _listname;

	/// <summary>
	///  コードネーム (C_CHAR_PROFILE.codename)
	/// </summary>
	private string _codename;

	/// <summary>
	///  星座 (C_CHAR_PROFILE.constellations)
	/// </summary>	
	private string _constellations;

	/// <summary>
	///  血液型 (C_CHAR_PROFILE.blood_type)
	/// </summary>	
	private string _bloodType;

	/// <summary>
	///  私怨スキル名 (C_CHAR_PROFILE.skill)
	/// </summary>	
	private string _skill;

	/// <summary>
	///  プロフィール (C_CHAR_PROFILE.profile)
	/// </summary>	
	private string _profile;

	/// <summary>
	///  優先度 (C_CHAR_PROFILE.sort)
	/// </summary>	
	private int _sort;

	
	/// <summary>
	/// 私怨データ
	/// </summary>
	private List<ThiefSideMasterData> _sideMasterDataList;
	#endregion

	#region プロパティ

	/// <summary>
	/// 人物IDの取得
	/// </summary>
	/// <value>The chara identifier.</value>
	public int CharNo {
		get{ return this._charNo; }
	}
	
	/// <summary>
	/// 解禁ステージIDの取得
	/// </summary>
	/// <value>The unlock stage identifier.</value>
	public string UnlockStageId {
		get { return this._unlockStageId; }
	}

	/// <summary>
	/// サムネイル画像キーの取得
	/// </summary>
	/// <value>The thumbnail.</value>
	public string Thumbnail {
		get { return this._thumbnail; }
	}

	/// <summary>
	/// 画像キーの取得
	/// </summary>
	/// <value>The image.</value>
	public string Image {
		get { return this._image; }
	}

	public string ImageName {
		get {
			return this._imageName;
		}
	}

	/// <summary>
	/// 背景画像の取得
	/// </summary>
	public string ImageBackground {
		get {
			return this._imageBackground;
		}
	}
	
	/// <summary>
	/// 名前の取得
	/// </summary>
	/// <value>The name.</value>
	public string Name {
		get { return this._name; }
	}

	/// <summary>
	/// 姓の取得
	/// </summary>
	/// <value>The name last.</value>
	public string NameLast {
		get { return this._nameLast; }
	}

	/// <summary>
	/// 名の取得
	/// </summary>
	/// <value>The name first.</value>
	public string NameFirst {
		get { return this._nameFirst; }
	}

	/// <summary>
	/// かなの取得
	/// </summary>
	/// <value>The furigana.</value>
	public string Furigana {
		get { return this._furigana; }
	}
	
	/// <summary>
	/// かな姓の取得
	/// </summary>
	/// <value>The furigana.</value>
	public string FuriganaLast {
		get { return this._furiganaLast; }
	}
	
	/// <summary>
	/// かな名の取得
	/// </summary>
	/// <value>The furigana.</value>
	public string FuriganaFirst {
		get { return this._furiganaFirst; }
	}
	
	/// <summary>
	/// 一覧表示用名前の取得
	/// </summary>
	public string Listname {
		get{ return this._listname; }
	}
	
	/// <summary>
	/// コードネームの取得
	/// </summary>
	/// <value>The codename.</value>
	public string Codename {
		get { return this._codename; }
	}

	/// <summary>
	/// 星座の取得
	/// </summary>
	/// <value>The constellations.</value>
	public string Constellations {
		get { return this._constellations; }
	}

	/// <summary>
	/// 血液型の取得
	/// </summary>
	/// <value>The blood type.</value>
	public string BloodType {
		get { return this._bloodType; }
	}

	/// <summary>
	/// 私怨スキル名の取得
	/// </summary>
	/// <value>The skill.</value>
	public string Skill {
		get { return this._skill; }
	}

	/// <summary>
	/// プロフィールの取得
	/// </summary>
	/// <value>The profile.</value>
	public string Profile {
		get { return this._profile; }
	}

	/// <summary>
	/// 優先度の取得
	/// </summary>
	/// <value>The sort.</value>
	public int Sort {
		get { return this._sort; }
	}

	/// <summary>
	/// The list is loaded lazily on first access and then cached. If the lookup returns null,
	/// nothing is cached, so the lookup is retried on every access.
	/// </summary>
	public List<ThiefSideMasterData> SideMasterDataList {
		get {
			if (this._sideMasterDataList == null) {
				// Lookup is by _charNo, so an instance built with the short constructor can still
				// resolve its list.
				this._sideMasterDataList = C.GM().StrMgr.SceStage.getThiefSideListAtCharNo(this._charNo);
			}
			
			return this._sideMasterDataList;
		}
	}
	
	/// <summary>
	/// 現在の私怨データにセーブ済みのデータ（sideStatusList)をマージする
	/// </summary>
	   /// <param name="sideStatusList"></param>
	   /// <returns></returns>
	public List<ThiefSideMasterData> MergeSideStatuses(List<ThiefSideMasterData> sideStatusList) {
		// This is the cached list itself, not a copy. The merge therefore changes the entries that
		// later SideMasterDataList reads will return.
		List<ThiefSideMasterData> resultData = this.SideMasterDataList;
		// A null sideStatusList leaves the data untouched and returns the cached list as is.
		if(sideStatusList != null){
			foreach(ThiefSideMasterData data in resultData){
				// Entries are matched by StageId. If several saved entries share a StageId, only
				// the first one found is merged.
				ThiefSideMasterData savedStatus = sideStatusList.Find( (ThiefSideMasterData x) => {
					return x.StageId.Equals(data.StageId);
				});
				
				// Master entries with no saved counterpart keep their master values.
				if(savedStatus != null){
					data.mergeSideStatus(savedStatus);
				}
			}
		}
		
		return resultData;
	}
#endregion

	#region コンストラクタ

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public csCharProfileInfo (int charNo, string unlockStageid, string thumbnail, string image, string imageName,  string imageBackground, string nameLast, string nameFirst, 
		string furiganaLast, string furiganaFirst,  string listname,  string codename,  string constellations, string bloodType, string skill, string profile, int sort)
	{
		// This constructor leaves _name and _furigana unset (null). Name and Furigana therefore
		// return null for instances built here.
		this._charNo = charNo;
		this._unlockStageId = unlockStageid;
		this._thumbnail = thumbnail;
		this._image = image;
		this._imageName = imageName;
		this._imageBackground = imageBackground;
		this._nameLast = nameLast;
		this._nameFirst = nameFirst;
		this._furiganaLast = furiganaLast;
		this._furiganaFirst = furiganaFirst;
		this._listname = listname;
		this._codename = codename;
		this._constellations = constellations;
		this._bloodType = bloodType;
		this._skill = skill;
		this._profile = profile;
		this._sort = sort;
					
		
	}
	
	// 私怨専用コンストラクタ
	public csCharProfileInfo (int charNo, string thumbnail, string name, string profile)
	{
		// The short constructor sets only these four fields. The other strings stay null, and
		// _sort stays 0.
		this._charNo = charNo;
		this._thumbnail = thumbnail;
		this._name = name;
		this._profile = profile;
	}
	
	#endregion
}
