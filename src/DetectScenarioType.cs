/// <summary>
/// What a scenario is to its file (case): the request that opens it, the investigations, the
/// reinvestigation, the two endings and the another story told beside it.
/// </summary>
public enum DetectScenarioType
{
	Normal,
	Request,
	Investigate,
	SecondInvestigate,
	Reinvestigate,
	Ending,
	AnotherEnding,
	AnotherStory,
}
