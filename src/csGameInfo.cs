using UnityEngine;

/// <summary>
/// The player's state for the session: who they are, their status, items, login bonus, the story
/// being played, and their settings. It sits on the game manager's object.
/// </summary>
public class csGameInfo : MonoBehaviour
{
	private UserInfo _userInfo = new UserInfo();
	private StatusInfo _statusInfo = new StatusInfo();
	private LoginbonusInfo _loginbonusInfo = new LoginbonusInfo();
	private ItemInfo _itemInfo = NewItemInfo();
	private StoryInfo _currentStoryInfo = NewStoryInfo();

	public UserInfo UserInfo { get { return _userInfo; } }
	public StatusInfo StatusInfo { get { return _statusInfo; } }
	public LoginbonusInfo LoginbonusInfo { get { return _loginbonusInfo; } }
	public ItemInfo ItemInfo { get { return _itemInfo; } }
	public StoryInfo CurrentStoryInfo { get { return _currentStoryInfo; } }

	// How many more reward movies the player may watch (the server's moviereward_view_limit).
	public int MovieRewardLimitCount { get; set; }

	// The scenario the debug buttons last started.
	public string _debugLastPlayIdx;

	#region Settings
	public float Bgm { get; set; }
	public float Se { get; set; }
	public bool Vibe { get; set; }
	public bool PlaySpeed { get; set; }
	public bool AutoPlay { get; set; }
	public bool SkipON { get; set; }
	// HP is spent on a scenario without asking each time.
	public bool AutoUseTicket { get; set; }
	// Pushes are on until the player turns them off.
	public bool Push { get; set; } = true;
	#endregion

	// The item and story records are of the kind the variant plays.
	private static ItemInfo NewItemInfo()
	{
		if (C.kPROJECT == C.PROJECT.THIEF)
			return new ItemInfoThief();
		if (C.kPROJECT == C.PROJECT.MONEY)
			return new ItemInfo();
		return new ItemInfoDetect();
	}

	private static StoryInfo NewStoryInfo()
	{
		if (C.kPROJECT == C.PROJECT.THIEF)
			return new StoryInfoThief();
		if (C.kPROJECT == C.PROJECT.MONEY)
			return new StoryInfoMoney();
		return new StoryInfoDetect();
	}

	public T getItemInfo<T>() where T : ItemInfo
	{
		return _itemInfo as T;
	}

	public T getCurrentStoryInfo<T>() where T : StoryInfo
	{
		return _currentStoryInfo as T;
	}

	// Forgets the player (logout): the settings stay.
	public void ClearGameInfo()
	{
		_userInfo = new UserInfo();
		_statusInfo = new StatusInfo();
		_loginbonusInfo = new LoginbonusInfo();
		_itemInfo = NewItemInfo();
		_currentStoryInfo = NewStoryInfo();
	}
}
