/// <summary>
/// What the ReadyStory scene is given: for MONEY the story about to be played, for DETECT the scene
/// group picked.
/// </summary>
public class csReadyStorySwapData : csSceneSwapData
{
	/// <summary>
	/// The MONEY variant's story data. setData fills every field except IsReadyType, which
	/// setReadyType sets separately, so the two calls can come in either order.
	/// </summary>
	public class Money
	{
		public string SceMasterId { get; private set; }
		public int NeedHPTicket { get; private set; }
		public string StageTitle { get; private set; }
		public string StageSubTitle { get; private set; }
		public string SceneSubTitle { get; private set; }
		public string SceneThumbnail { get; private set; }
		public string SceneThumbnailUrl { get; private set; }
		public int SceneThumbnailVer { get; private set; }
		public bool IsReadyType { get; private set; }

		/// <summary>
		/// SceneThumbnail is the file name the ready page loads under THUMB/, and the URL and
		/// version are stored alongside it.
		/// </summary>
		public void setData(string sceMasterId, int needHPTicket, string stageTitle, string stageSubTitle, string sceneSubTitle, string sceneThumbnail, string sceneThumbnailUrl, int sceneThumbnailVer)
		{
			SceMasterId = sceMasterId;
			NeedHPTicket = needHPTicket;
			StageTitle = stageTitle;
			StageSubTitle = stageSubTitle;
			SceneSubTitle = sceneSubTitle;
			SceneThumbnail = sceneThumbnail;
			SceneThumbnailUrl = sceneThumbnailUrl;
			SceneThumbnailVer = sceneThumbnailVer;
		}

		public void setReadyType(bool isReadyType)
		{
			IsReadyType = isReadyType;
		}
	}

	/// <summary>
	/// The DETECT variant's picked scene group: its id and its title.
	/// </summary>
	public class Detect
	{
		public string GroupId { get; private set; }
		public string Title { get; private set; }

		public void setData(string groupId, string title)
		{
			GroupId = groupId;
			Title = title;
		}
	}

	public Money MoneyData { get; private set; }
	public Detect DetectData { get; private set; }

	/// <summary>
	/// Both parts are created here and start empty, so MoneyData and DetectData are not null, and a
	/// caller fills only the one its variant uses.
	/// </summary>
	public csReadyStorySwapData(csGameManager.SceneState prevScene, byte initType, byte prevInitType)
		: base(prevScene, initType, prevInitType)
	{
		MoneyData = new Money();
		DetectData = new Detect();
	}
}
