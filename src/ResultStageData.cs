/// <summary>
/// A stage the result opens for the player: its first scenario's id and its thumbnail.
/// </summary>
public class ResultStageData
{
	public string SceMasterId { get; private set; }
	public string Thumbnail { get; private set; }

	public ResultStageData(string sceMasterId, string thumbnail)
	{
		SceMasterId = sceMasterId;
		Thumbnail = thumbnail;
	}
}
