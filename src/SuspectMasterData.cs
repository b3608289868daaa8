/// <summary>
/// A suspect's limits from the suspect master: how many times they may be named and where the
/// decision leads.
/// </summary>
public class SuspectMasterData
{
	public string SuspectId { get; private set; }
	public string Limit { get; private set; }
	public string LinkDicision { get; private set; }

	public SuspectMasterData(string suspectId, string limit, string linkDicision)
	{
		SuspectId = suspectId;
		Limit = limit;
		LinkDicision = linkDicision;
	}
}
