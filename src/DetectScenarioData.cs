/// <summary>
/// One scenario of a file in the file list: its order, kind and titles, whether it is locked ("1")
/// and how far the player is with it (e.g. "U" unread).
/// </summary>
public class DetectScenarioData
{
	public int Sort { get; set; }
	public string IsLock { get; set; }
	public DetectScenarioType Type { get; set; }
	public string SceMasterId { get; set; }
	public string SceStageTitle { get; set; }
	public string SceStatus { get; set; }
}
