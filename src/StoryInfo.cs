/// <summary>
/// The scenario the player is at: its master id, the titles of its route, stage and scene, its
/// thumbnail, and the HP tickets it costs.
/// </summary>
public class StoryInfo
{
	private string _sceMasterId;

	public string SceMasterId { get { return _sceMasterId; } }

	public void setSceneMasterId(string sceMasterId)
	{
		_sceMasterId = sceMasterId;
	}

	public string RouteTitle { get; set; }
	public string RouteSubTitle { get; set; }
	public string StageTitle { get; set; }
	public string StageSubTitle { get; set; }
	public string SceneTitle { get; set; }
	public string SceneSubTitle { get; set; }

	public string SceneThumbnail { get; set; }
	public string SceneThumbnailUrl { get; set; }
	public int SceneThumbnailVer { get; set; }

	public int NeedHPTicket { get; set; }
}
