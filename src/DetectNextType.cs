/// <summary>
/// What a file opens next, as the server's "next_type" says: nothing yet, the suspects'
/// reinvestigation or the search for the liar.
/// </summary>
public enum DetectNextType
{
	None,
	Suspect,
	Liar,
}
