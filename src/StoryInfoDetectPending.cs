// Temporary: issue 7 writes DetectScenarioData (with StoryInfoDetect); until then the one member the read-file popups show.
public class DetectScenarioData
{
	public string SceStageTitle { get; set; }
}
