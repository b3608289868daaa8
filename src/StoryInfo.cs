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
	public bool IsNeedHPTicket { get { return NeedHPTicket > 0; } }

	// The parts of the id the scenario belongs to: its season ("01" of "01_02_03_04_05") and its
	// season, route and stage ("01_02_03"), which the server also takes to give the stage's next scenario.
	public string SeasonId { get { return idHead("00"); } }
	public string SeasonRouteStageNo { get { return idHead("00_00_00"); } }

	private string idHead(string form)
	{
		return _sceMasterId != null && _sceMasterId.Length > form.Length ? _sceMasterId.Substring(0, form.Length) : _sceMasterId;
	}
}
