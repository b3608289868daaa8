/// <summary>
/// One file of the player's file list (the server's MyGetFileList): its titles, prices and
/// scenarios, and when it was last played.
/// </summary>
public class DetectFileData
{
	public string SceStageId { get; set; }
	public string StageTitle { get; set; }
	public string Thumbnail { get; set; }
	public string Status { get; set; }
	public string Price { get; set; }
	// The file's sale; empty or "-1" when it is free or bought.
	public string CoinId { get; set; }
	public string EndPrice { get; set; }
	// The ending's sale; empty or "-1" when it is free or bought.
	public string EndCoinId { get; set; }
	public string LastPlayDate { get; set; }
	public string NextType { get; set; }
	public DetectScenarioData[] ScenarioList { get; set; }
}
