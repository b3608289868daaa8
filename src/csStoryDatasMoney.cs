/// <summary>
/// The story data of the MONEY variant: whether the scenario ends its route.
/// </summary>
public class csStoryDatasMoney : csStoryDatas
{
	public enum EndType { NONE, END }

	// A scenario the server gives an end type (ed_type) ends its route.
	public EndType SceEndType
	{
		get { return string.IsNullOrEmpty(EndTypeStr) ? EndType.NONE : EndType.END; }
	}
}
