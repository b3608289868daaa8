/// <summary>
/// The current story of the MONEY variant, which has no story map: the scenario status, and the
/// first scene of the story as the server sends it with the user's status.
/// </summary>
public class StoryInfoMoney : StoryInfoDetect
{
	private string _noMapStatus;
	private StoryInfo _startScene = new StoryInfo();

	public void setNoMapStatusData(string status)
	{
		_noMapStatus = status;
	}

	public void setStartSceneData(string sceMasterId, string routeTitle, string routeSubTitle, string stageTitle, string stageSubTitle,
		string sceneTitle, string sceneSubTitle, string sceneThumbnail, string sceneThumbnailUrl, int sceneThumbnailVer, int needHPTicket)
	{
		_startScene.setSceneMasterId(sceMasterId);
		_startScene.RouteTitle = routeTitle;
		_startScene.RouteSubTitle = routeSubTitle;
		_startScene.StageTitle = stageTitle;
		_startScene.StageSubTitle = stageSubTitle;
		_startScene.SceneTitle = sceneTitle;
		_startScene.SceneSubTitle = sceneSubTitle;
		_startScene.SceneThumbnail = sceneThumbnail;
		_startScene.SceneThumbnailUrl = sceneThumbnailUrl;
		_startScene.SceneThumbnailVer = sceneThumbnailVer;
		_startScene.NeedHPTicket = needHPTicket;
	}
}
