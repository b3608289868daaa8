// Temporary: csStory's own files (csStory.cs, csStory.2-6.cs) join the build in issue 12; until then this holds the one type of csStory that csGameManager names.
public partial class csStory
{
	public enum DoubtResult { Success, Neutral, Failed }
}
