/// <summary>
/// A suspect of a Detect scenario: the character, how they relate to the case, and where the story
/// goes on when the player points at them.
/// </summary>
public class SuspectData
{
	public string SuspectId { get; private set; }
	public string CharNo { get; private set; }
	public string Relationship { get; private set; }
	public string Pt { get; private set; }
	public string Hint { get; private set; }
	public string Link { get; private set; }
	public string PlayCnt { get; private set; }

	public SuspectData(string suspectId, string charNo, string relationship, string pt, string hint, string link, string playCnt)
	{
		SuspectId = suspectId;
		CharNo = charNo;
		Relationship = relationship;
		Pt = pt;
		Hint = hint;
		Link = link;
		PlayCnt = playCnt;
	}
}
